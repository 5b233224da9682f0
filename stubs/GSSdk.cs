// Stand-in for the ad and analytics SDK: it shows no ad and sends nothing; each call writes one
// line through Debug.Log saying what was asked.
using UnityEngine;

public class GSSdk {
	public static readonly GSSdk Instance = new GSSdk ();

	public void ShowSequence (int sequence) {
		Debug.Log ("GSSdk: show ad sequence " + sequence);
	}

	public void LogScreen (string screen) {
		Debug.Log ("GSSdk: log screen " + screen);
	}

	public void HideBanner () {
		Debug.Log ("GSSdk: hide banner");
	}
}
