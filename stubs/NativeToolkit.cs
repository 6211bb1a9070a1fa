// Stand-in for the NativeToolkit device plug-in, plain: notifications print and are kept; RateApp prints the
// dialog and keeps its callback until the host answers it (answer).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NativeToolkit {
	static List<string> notifications = new List<string> ();
	static Action<string> rateCallback;

	public static void ClearAllLocalNotifications () {
		notifications.Clear ();
		Debug.Log ("Notifications: all cleared");
	}

	public static void ScheduleLocalNotification (string title, string message, int id, int delayInMinutes, string sound, bool vibrate, string smallIcon, string largeIcon) {
		notifications.Add (title);
		Debug.Log ("Notifications: " + id + " in " + delayInMinutes + " minutes, \"" + title + "\": " + message + " (" + notifications.Count + " scheduled)");
	}

	public static void RateApp (string title, string message, string positiveBtnText, string neutralBtnText, string negativeBtnText, string appleId, Action<string> callback) {
		rateCallback = callback;
		Debug.Log ("Dialog: " + title + ": " + message + " [" + positiveBtnText + "] [" + neutralBtnText + "] [" + negativeBtnText + "]");
	}

	// The host answers the open dialog.
	public static void answer (string result) {
		Action<string> callback = rateCallback;
		rateCallback = null;
		if (callback == null) {
			Debug.Log ("Dialog: none is open");
		} else {
			callback (result);
		}
	}
}
