using UnityEngine;

/// <summary>
/// Shows the ad sequence with index 0 once, when this scene starts.
/// </summary>
public class FreeAds : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GSSdk.Instance.ShowSequence(0);   
	}
	
	// Update is called once per frame
	void Update () {

    
	}
}
