/*
 * Routes AppLovin ad event strings to the gameOne component on mainGame. Each event runs through a
 * chain of tests, and the first one that fits tells the game about a failed load, a closed video
 * or an approved reward. Every event is then logged.
 */
using System;
using System.Linq;
using UnityEngine;

public class ApplovinListener : MonoBehaviour {

    /// <summary>
    /// Every branch that notifies the game looks up gameOne on this object again for each event.
    /// </summary>
    [SerializeField]
    private GameObject mainGame;

    void onAppLovinEventReceived(string ev) {
        Debug.Log(
            "\n\nonAppLovinEventReceived\n\n");
        // Only the first matching test runs, in this order. Contains tests match any event holding
        // that text, while the failure tests need the exact string.
        if (ev.Contains("DISPLAYEDINTER"))
        {
            // An interstitial ad was shown.
        }
        else if (ev.Contains("HIDDENINTER"))
        {
            // An interstitial ad was closed. Preload the next one.
            AppLovin.PreloadInterstitial();
        }
        else if (ev.Contains("LOADEDINTER"))
        {

        }
        else if (String.Equals(ev, "LOADINTERFAILED"))
        {
            // An interstitial ad failed to load.
            mainGame.GetComponent<gameOne>().applovinInterFailed();
            Debug.Log("\n\n Applovin FAILED\n\n");
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {

            mainGame.GetComponent<gameOne>().applovinVideoClosed();
        }
        else if (String.Equals(ev, "LOADBANNERFAILED"))
        {
            // Banner ad failed to load.
            mainGame.GetComponent<gameOne>().applovinBannerFailed();
        }
        else if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            Debug.Log("rewardApproved");
            mainGame.GetComponent<gameOne>().rewardApproved();
        }
        else if (String.Equals(ev, "LOADREWARDEDFAILED"))
        {
            Debug.Log("rewardFailed");
            // A rewarded video failed to load.
            mainGame.GetComponent<gameOne>().applovinVideoFailed();
        }
        else if (String.Equals(ev, "VIDEOSTOPPED") || ev.Contains("DISPLAYEDREWARDED"))
        {
            // Handled the same way as HIDDENREWARDED, so the game gets applovinVideoClosed for
            // these events too.
            mainGame.GetComponent<gameOne>().applovinVideoClosed();
        }
       

        // Logged whether or not any branch matched.
        Debug.Log(ev);

    }
}
