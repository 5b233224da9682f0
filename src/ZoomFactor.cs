/*
 * Each frame calls GameManager.ZoomInOutModifier on this object with fixed arguments.
 */
using UnityEngine;
 
public class ZoomFactor: MonoBehaviour {

	void Start () {
	}

	void Update () {
        GameManager.Instance.ZoomInOutModifier(gameObject, 0.5f, 2, 2,2);
	}
}
