/*
 * Runs a one-pick red-or-black card gamble on manager.doubleBonus. Start shows the stake and its
 * double, and hides the card. takeCard draws a random card and flips it into view. checkWin sets
 * manager.doubleBonusWon a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class doubleOrNothing : MonoBehaviour {
    
    public Image openCard;

    public Sprite c;
    public Sprite s;
    public Sprite d;
    public Sprite h;

    public Text initVal, endVal;

    /// <summary>
    /// takeCard counts indexes 0 and 1 as black and 2 and 3 as red, so the order set in Start
    /// decides each colour's sprites.
    /// </summary>
    Sprite[] allCard = new Sprite[4];

    // Set by the first pick: the gamble is one pick.
    bool picked;

    // Use this for initialization
    void Start () {

        allCard[0] = c;
        allCard[1] = s;
        allCard[2] = d;
        allCard[3] = h;

        // An X scale of zero hides the card until takeCard tweens it open.
        openCard.transform.localScale = new Vector3(0f, 0.7f, 0.7f);

        initVal.text = manager.doubleBonus + string.Empty;
        endVal.text = (manager.doubleBonus*2f) + string.Empty;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void takeCard(string btnName)
    {
        if (picked)
            return;
        picked = true;

        string userSelected = string.Empty;

        // Any button name except "redBtn" counts as black.
        if (btnName == "redBtn")
            userSelected = "red";
        else
            userSelected = "black";

        // The integer overload excludes 4, so the result is 0 to 3.
        int result = Random.Range(0, 4);

        string userGot = string.Empty;

        if(result<2)
            userGot = "black";
        else
            userGot = "red";

        openCard.sprite = allCard[result];
        openCard.transform.DOScaleX(0.7f, 0.3f);
        StartCoroutine(checkWin(userSelected, userGot));
    }

    IEnumerator checkWin(string userSelect, string userGot)
    {
        yield return new WaitForSeconds(1f);

        if(userSelect == userGot)
        {
            // For example, a doubleBonus of 50 gives 100 on a match.
            manager.doubleBonusWon = manager.doubleBonus * 2f;
        }
        else
        {
            manager.doubleBonusWon = 0f;
        }
    }

    
}
