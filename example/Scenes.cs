// Builds the objects that the game's two scenes hold, as Unity's scene loader would (the scenes themselves are
// not written): every public field of gameOne and doubleOrNothing gets an object named after the field.
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes {
	public static gameOne game;

	// Builds the main scene and runs its first frame (Awake, Start).
	public static void start () {
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		SceneManager.register ("main", buildMain);
		SceneManager.register ("doubleOrNothing", buildDoubleOrNothing);
		SceneManager.LoadScene ("main");
		PlayerLoop.frame ();
	}

	// The card scene while it is loaded, else null.
	public static doubleOrNothing card () {
		GameObject cardScene = GameObject.Find ("doubleOrNothing");
		return cardScene == null ? null : cardScene.GetComponent<doubleOrNothing> ();
	}

	static void buildMain () {
		game = fill (new GameObject ("gameOne").AddComponent<gameOne> ());
		// Each reel's win image lies inside its animation set.
		game.winAnim1.transform.parent = game.animationSet1.transform;
		game.winAnim2.transform.parent = game.animationSet2.transform;
		game.winAnim3.transform.parent = game.animationSet3.transform;
		// Hidden until the game shows them; the wheel waits above the reels.
		game.spinWheelGame.SetActive (false);
		game.spinWheelGame.transform.localPosition = new Vector3 (0, 437, 0);
		game.spinWheelPop.SetActive (false);
		game.videoTimer.SetActive (false);
		game.DONButton.gameObject.SetActive (false);

		ApplovinListener listener = new GameObject ("ApplovinListener").AddComponent<ApplovinListener> ();
		typeof (ApplovinListener).GetField ("mainGame", BindingFlags.Instance | BindingFlags.NonPublic).SetValue (listener, game.gameObject);
	}

	static void buildDoubleOrNothing () {
		fill (new GameObject ("doubleOrNothing").AddComponent<doubleOrNothing> ());
	}

	static T fill<T> (T script) where T : MonoBehaviour {
		foreach (FieldInfo field in typeof (T).GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
			if (field.FieldType == typeof (GameObject)) {
				field.SetValue (script, new GameObject (field.Name));
			} else if (field.FieldType == typeof (Sprite)) {
				field.SetValue (script, new Sprite { name = field.Name });
			} else if (typeof (Component).IsAssignableFrom (field.FieldType)) {
				field.SetValue (script, new GameObject (field.Name).AddComponent (field.FieldType));
			}
		}
		return script;
	}
}
