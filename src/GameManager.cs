using UnityEngine;

/// <summary>
/// The player's choices and the game's flags, shared by the scenes. Instance is made on first use
/// and lives across scene loads.
/// </summary>
public class GameManager {
	static GameManager instance;

	public static GameManager Instance {
		get {
			if (instance == null) {
				instance = new GameManager ();
			}
			return instance;
		}
	}

	// A new player's choice: the first level, in timed mode.
	public int currentLevel = 1;
	public int selectedMode = 2;
	public int carColorNumber;
	public int currentCamera;
	public int numBoxes;
	public bool countingStatus;
	public bool pauseStatus;
	public bool gameoverStatus;
	public bool startTimer;
	public bool isTheifCaught;
	public bool isGameWin;
	// Sand level: the progress bar grows by life and the level marker moves by vanMove for each
	// delivery.
	public float beforelife;
	public float beforevan;
	public float life = 20f;
	public float vanMove = 1f;

	/// <summary>
	/// The object's scale grows to (x, y, z) in time seconds and back, repeating; called again, the
	/// running pulse goes on.
	/// </summary>
	public void ZoomInOutModifier (GameObject obj, float time, float x, float y, float z) {
		iTween.ScaleTo (obj, iTween.Hash ("scale", new Vector3 (x, y, z), "time", time, "looptype", "pingPong"));
	}
}
