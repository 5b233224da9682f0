/*
 * Cycles a flame particle effect: after StartDelay it plays, then offDelay and onDelay restart
 * each other to turn it off for OnDelay and on for OffDealy seconds. The collider turns on half a
 * second after each ignition and off at each stop.
 */
using UnityEngine;
using System.Collections;

public class FireControl : MonoBehaviour {

	public float StartDelay;
	public float OffDealy;
	public float OnDelay;

	// Use this for initialization
	void Start () {
		gameObject.collider.enabled = false;
		StartCoroutine (startDelay ());
	}

	IEnumerator startDelay() {
		yield return new WaitForSeconds (StartDelay);
		particleSystem.Play ();
		particleSystem.startSpeed = 20;
		particleSystem.startLifetime = .5f;
		StartCoroutine (offDelay ());
		StartCoroutine (ColliderDelay ());
	}


	IEnumerator offDelay() {
		yield return new WaitForSeconds (OffDealy);
		particleSystem.Stop ();
		StartCoroutine (onDelay ());
		gameObject.collider.enabled = false;
	}

	IEnumerator onDelay() {
		yield return new WaitForSeconds (OnDelay);
		particleSystem.Play ();
		StartCoroutine (offDelay ());
		StartCoroutine (ColliderDelay ());
	}

	IEnumerator ColliderDelay() {
		yield return new WaitForSeconds (.5f);
		gameObject.collider.enabled = true;
	}
}
