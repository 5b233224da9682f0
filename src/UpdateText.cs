/*
 * Each frame writes the attached rigidbody's speed, times 3 and rounded up, into the SpeedText
 * text mesh.
 */
using UnityEngine;
 
public class UpdateText: MonoBehaviour {

    private GameObject speedTextObj;
    private tk2dTextMesh speedText;
    private tk2dTextMesh timerText;
    private GameObject leftSilencer;
    private GameObject rightSilencer;
    private bool firstTime;


	void Start () {        
        firstTime = true;
        speedTextObj = GameObject.Find("SpeedText");
        speedText = speedTextObj.GetComponent<tk2dTextMesh>();
	}
	void Update () {
        // For example, 4.2 becomes 12.6, which is shown as 13.
        speedText.text = Mathf.Ceil(rigidbody.velocity.magnitude * 3).ToString();
	}

}
