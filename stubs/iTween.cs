// Replacement for the iTween plug-in, written from its callers: Hash, MoveTo and ScaleTo with the
// arguments that the scripts pass. A tween is a component of its object and runs on scaled time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeOutBack, spring }

	public string type;
	public Vector3 from, to;
	public float time, elapsed;
	public EaseType easeType;
	public bool isLocal, pingPong;
	Hashtable args;

	// Keys go in lower case, so that "easeType" and "easetype" are one key.
	public static Hashtable Hash (params object[] args) {
		Hashtable hash = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args[i] is string) {
				hash[((string)args[i]).ToLower ()] = args[i + 1];
			}
		}
		return hash;
	}

	public static void MoveTo (GameObject target, Hashtable args) {
		Launch (target, "move", args);
	}

	public static void ScaleTo (GameObject target, Hashtable args) {
		Launch (target, "scale", args);
	}

	// An editor gizmo: nothing is drawn here.
	public static void DrawPath (Transform[] path) {
	}

	// A running tween of the same kind goes on when every argument is the same, so per-frame
	// calls do not restart it; any other call replaces it.
	static void Launch (GameObject target, string type, Hashtable args) {
		iTween running = (iTween)target.components.Find (c => c is iTween && ((iTween)c).type == type);
		if (running != null) {
			if (Same (running.args, args)) {
				return;
			}
			target.components.Remove (running);
		}
		iTween tween = target.AddComponent<iTween> ();
		tween.type = type;
		tween.args = args;
		tween.isLocal = args["islocal"] is bool && (bool)args["islocal"];
		tween.time = args["time"] == null ? 1f : Convert.ToSingle (args["time"]);
		tween.pingPong = "pingpong".Equals (("" + args["looptype"]).ToLower ());
		EaseType ease;
		if (args["easetype"] is EaseType) {
			tween.easeType = (EaseType)args["easetype"];
		} else if (Enum.TryParse ("" + args["easetype"], out ease)) {
			tween.easeType = ease;
		}
		tween.from = type == "scale" ? target.transform.localScale : tween.isLocal ? target.transform.localPosition : target.transform.position;
		tween.to = (Vector3)args[type == "scale" ? "scale" : "position"];
	}

	static bool Same (Hashtable a, Hashtable b) {
		if (a.Count != b.Count) {
			return false;
		}
		foreach (DictionaryEntry entry in a) {
			if (!b.ContainsKey (entry.Key) || !Equals (entry.Value, b[entry.Key])) {
				return false;
			}
		}
		return true;
	}

	void Update () {
		elapsed += Time.deltaTime;
		float t = Math.Min (elapsed / time, 1f);
		Vector3 value = from + (to - from) * Ease (t);
		if (type == "scale") {
			transform.localScale = value;
		} else if (isLocal) {
			transform.localPosition = value;
		} else {
			transform.position = value;
		}
		if (t < 1f) {
			return;
		}
		if (pingPong) {
			to = from;
			from = value;
			elapsed = 0;
			return;
		}
		gameObject.components.Remove (this);
		if (args["oncomplete"] != null) {
			GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
			target.SendMessage ((string)args["oncomplete"]);
		}
	}

	float Ease (float t) {
		if (easeType == EaseType.easeOutBack) {
			t -= 1;
			return t * t * (2.70158f * t + 1.70158f) + 1;
		}
		if (easeType == EaseType.spring) {
			return 1 - (float)(Math.Cos (t * Math.PI * 2.5) * (1 - t) * (1 - t));
		}
		return t;
	}
}
