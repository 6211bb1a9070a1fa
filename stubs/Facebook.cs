// Stand-in for the Facebook SDK for Unity (Facebook.Unity), plain: FB.Init marks it initialized.
using UnityEngine;

namespace Facebook.Unity {
	public static class FB {
		public static bool IsInitialized;

		public static void Init () {
			IsInitialized = true;
			Debug.Log ("Facebook: initialized");
		}
	}
}
