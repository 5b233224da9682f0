using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Loads an example scene as a user's run would, with the state it rests on set first, and drives
// it with the example's commands; Debug.Log lines are kept in Log.
public abstract class Scene {
	readonly StringWriter log = new StringWriter ();

	protected string Log { get { return log.ToString (); } }

	protected void Load (int scene, int mode = 2, int level = 1, int color = 0) {
		Console.SetOut (log);
		Time.timeScale = 1;
		GameManager.Instance.selectedMode = mode;
		GameManager.Instance.currentLevel = level;
		GameManager.Instance.carColorNumber = color;
		GameManager.Instance.isGameWin = false;
		foreach (string pref in new[] { "steering", "fourwheeldrive", "trackcounter" }) {
			PlayerPrefs.SetInt (pref, 0);
		}
		Input.mouseHeld = false;
		Input.touches.Clear ();
		Input.acceleration = Vector3.zero;
		Host.Start (scene);
		Do ("wait 0.1");
	}

	protected static void Do (params string[] commands) {
		foreach (string command in commands) {
			Host.Run (command);
		}
	}

	protected static GameObject Obj (string name) {
		return Engine.Objects.Find (g => g.name == name);
	}

	protected static T Get<T> (string name) where T : Component {
		return Obj (name).GetComponent<T> ();
	}
}
