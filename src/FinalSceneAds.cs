using UnityEngine;

/// <summary>
/// Added by name at game over and win; shows the ad sequence with index 1 once, when it starts.
/// </summary>
public class FinalSceneAds : MonoBehaviour {

	void Start () {
		GSSdk.Instance.ShowSequence(1);
	}
}
