/*
 * Runs one driving level. It resets the shared GameManager flags, finds the scene's UI objects,
 * and reads input messages into the pedal and gear flags, refusing them while paused or after game
 * over. In mode 2 it counts down a lap timer, warns with a fuel sound under 30 seconds and ends
 * the game when it runs out. Each frame it checks whether both wheels sit inside the
 * "CurrentLevel" bounds (catching the thief) and then inside the "Police" bounds (winning). The
 * pause, win and game-over cases share one sliding dialog, which freezes time through
 * stopEnvironment when it arrives.
 */
using UnityEngine;
using System.Collections;

public class Controller: MonoBehaviour
{
	/// <summary>
	/// Pedal flags are set and cleared by the press and release handlers below, and only while
	/// isGamePaused returns false.
	/// </summary>
	public bool isAccelEnabled;

	public bool isBreakEnabled;

	/// <summary>
	/// Starts true; DriveForward flips it and moves the "Nob" knob to match.
	/// </summary>
	public bool isDriveEnabled;

	/// <summary>
	/// Latches once the countdown drops under 30 seconds, so the fuel warning sound starts only
	/// once per run.
	/// </summary>
	private bool isFuelReserve;

	public GameObject[] cameraArray;

	public GameObject dashBoard;
	private GameObject dialogBox;
	private GameObject gameOverText;
	private GameObject winText;
	private GameObject pauseText;
	private GameObject nextLevelBtn;
	private GameObject resumeBtnObj;
	private GameObject gameStop;

	public GameObject frontWheel;
	public GameObject rareWheel;

	private GameObject helpDialog1;
	private GameObject helpScreen;
	private GameObject level;


	/// <summary>
	/// initialTime is the level time when the countdown (re)started; timerTime holds the seconds
	/// left, derived each frame from it and lapTime.
	/// </summary>
	private float initialTime;
	private float timerTime;
	private float lapTime;
	private float seconds;
	private float fraction;
	private string gameStatus;

	void Start ()
	{
		// Time.timeScale and AudioListener.pause persist across scene loads, so they are reset
		// here in case the dialog froze them before a replay or next-level reload.
		Time.timeScale = 1;
		isAccelEnabled = false;
		isBreakEnabled = false;
		isDriveEnabled = true;
		AudioListener.pause = false;
		GameManager.Instance.currentCamera = 1;
		GameManager.Instance.countingStatus = false;
		GameManager.Instance.pauseStatus = false;
		GameManager.Instance.gameoverStatus = false;
		GameManager.Instance.startTimer = false;
		GameManager.Instance.isTheifCaught = false;
		// Must follow the clearing of the pause and game-over flags, since SetCurrentCamera does
		// nothing while isGamePaused is true; currentCamera goes from 1 to 2, which is even, so
		// camera 0 is used.
		SetCurrentCamera ();
		GameManager.Instance.numBoxes = 0;

		dashBoard = GameObject.Find ("DashBoard");
		dialogBox = GameObject.Find ("DialogBox");
		gameOverText = GameObject.Find ("GameOverText");
		resumeBtnObj = GameObject.Find ("ResumeBtn");
		winText = GameObject.Find ("WinText");
		pauseText = GameObject.Find ("PauseText");
		frontWheel = GameObject.Find ("WheelFR");
		rareWheel = GameObject.Find ("WheelRL");
		helpDialog1 = GameObject.Find ("HelpDialog1");
		nextLevelBtn = GameObject.Find ("NextButton");
		helpScreen = GameObject.Find ("HelpScreen");
		level = GameObject.Find ("Level");
		// The level indicator stays hidden until the thief is caught in CheckTaskCompletion.
		level.SetActive (false);

		lapTime = 180f;
		// Starting at 30 keeps the game-over check in Update (which needs under 1) from firing
		// before the countdown is first computed; outside mode 2 it is never recomputed, so the
		// timer never ends the game.
		timerTime = 30f;
		isFuelReserve = false;
		dashBoard.transform.localPosition = new Vector3 (-8f, 0f, 6f);
		dialogBox.transform.localPosition = new Vector3 (-8f, 0f, 6f);

		levelMapIndicator();

		//hides the current level indicator in practice mode
		if (GameManager.Instance.selectedMode == 1) {
			Debug.Log("If condition");
			GameObject.Find ("Level" + GameManager.Instance.currentLevel).SetActive(false);

		} else {
			StartCoroutine(showNotification(GameObject.Find ("LevelPre" + GameManager.Instance.currentLevel)));
			//disables the hurdles below level 4
			if(GameManager.Instance.currentLevel < 4) {
				GameObject.Find ("Hurdles").SetActive(false);
			}
		}
		GameManager.Instance.startTimer = true;
		initialTime = Time.timeSinceLevelLoad;
		GameManager.Instance.countingStatus = true;
	}

	void Update ()
	{
		// countingStatus is false after game over or a win, so this branch cannot fire twice.
		if (timerTime < 1 && GameManager.Instance.countingStatus) {
			gameOver ();
			GameObject.Find ("FuelSound").audio.Stop();
		} else if (GameManager.Instance.startTimer && !GameManager.Instance.pauseStatus && GameManager.Instance.selectedMode == 2) {
			// Remaining time is the distance from elapsed time to lapTime: with initialTime 0, at
			// 150 s it gives 30, at 175 s it gives 5.
			timerTime = Mathf.Abs (Time.timeSinceLevelLoad - initialTime - lapTime);
			fraction = (timerTime * 1000) % 100;
			seconds = timerTime % 600;

			if (timerTime < 30f && !isFuelReserve) {
				isFuelReserve = true;
				GameObject.Find ("FuelSound").audio.Play ();
			}
		}
		// A new check is started every frame; once the win sequence clears countingStatus, later
		// checks fall through both branches.
		StartCoroutine (CheckTaskCompletion ());
	}

	IEnumerator hideHelpScreen ()
	{
		// Slides the help screen away, lets the car start and unpauses. Practice mode starts the
		// timer and removes the boxes; the other mode shows HelpDialog1 for two seconds.
		animateDialog (helpScreen, new Vector3 (-8.7f, 0f, 2f));
		((CarController)FindObjectOfType (typeof(CarController))).isGameStarted (true);

		GameManager.Instance.pauseStatus = false;

		if (GameManager.Instance.selectedMode == 1) {
			GameManager.Instance.startTimer = true;
			GameObject.Find ("Boxes").SetActive (false);
		} else {
			yield return new WaitForSeconds (1f);
			animateDialog (helpDialog1, new Vector3 (0f, 0.93f, 6f));
			yield return new WaitForSeconds (2f);
			animateDialog (helpDialog1, new Vector3 (0f, 2.6f, 6f));
		}
	}

	void pauseButton ()
	{
		if (!isGamePaused ()) {
			// pauseStatus is false here, so the toggle sets it to true, as pauseGame does again.
			GameManager.Instance.pauseStatus = !GameManager.Instance.pauseStatus;
			pauseGame ();
		}
	}

	void AccelDown ()
	{
		if (!isGamePaused ()) {
			isAccelEnabled = true;
		}
	}

	void AccelUp ()
	{
		if (!isGamePaused ()) {
			isAccelEnabled = false;
		}
	}

	void BreakDown ()
	{
		if (!isGamePaused ()) {
			isBreakEnabled = true;
		}
	}

	void BreakUp ()
	{
		if (!isGamePaused ()) {
			isBreakEnabled = false;
		}
	}

	void DriveForward ()
	{
		if (!isGamePaused ()) {
			// Each press switches between drive and reverse, and the knob eases to the upper or
			// lower local position.
			isDriveEnabled = !isDriveEnabled;
			if (isDriveEnabled) {
				iTween.MoveTo (GameObject.Find ("Nob"), iTween.Hash (
					"position", new Vector3 (3.38f, .28f, 6.916002f),
					"islocal", true,
					"easeType", iTween.EaseType.easeOutBack,
					"time", .5f));
			} else {
				iTween.MoveTo (GameObject.Find ("Nob"), iTween.Hash (
					"position", new Vector3 (3.38f, -.53f, 6.916002f),
					"islocal", true,
					"easeType", iTween.EaseType.easeOutBack,
					"time", .5f));
			}
		}
	}

	void SetCurrentCamera ()
	{
		if (!isGamePaused ()) {
			// Each call advances the counter, and its parity picks the camera: even enables camera
			// 0 with the dashboard at x -8, odd enables camera 1 with it at x 0.
			GameManager.Instance.currentCamera++;
			if (GameManager.Instance.currentCamera % 2 == 0) {
				cameraArray [0].camera.enabled = true;
				cameraArray [1].camera.enabled = false;
				dashBoard.transform.localPosition = new Vector3 (-8f, 0f, 6f);
			} else if (GameManager.Instance.currentCamera % 2 == 1) {
				cameraArray [0].camera.enabled = false;
				cameraArray [1].camera.enabled = true;
				dashBoard.transform.localPosition = new Vector3 (0f, 0f, 6f);
			}
		}
	}

	void DriveBack ()
	{
		isDriveEnabled = false;
	}

	void gameOver ()
	{
		GameManager.Instance.startTimer = false;
		GameManager.Instance.gameoverStatus = true;
		GameManager.Instance.countingStatus = false;
		gameStatus = "gameover";

		GameObject.Find ("GameOverSound").audio.Play();
		GameObject.Find ("Main_Object").AddComponent("FinalSceneAds");
		showDialog ();
	}

	void gameWin ()
	{
		Debug.Log ("GameWin");
		gameStatus = "win";
		GameObject.Find ("WinSound").audio.Play ();
		GameManager.Instance.currentLevel++;
		int trackCounter = PlayerPrefs.GetInt ("trackcounter", 0);
		// The saved track counter is capped at 6 and rises by one only when the newly reached
		// level exceeds it; with counter 2, winning level 2 makes it 3, while replaying level 1
		// leaves it unchanged.
		if(trackCounter < 6 && GameManager.Instance.currentLevel > trackCounter) {
			trackCounter ++;
			PlayerPrefs.SetInt("trackcounter", trackCounter);
		}
		GameObject.Find ("Main_Object").AddComponent("FinalSceneAds");
		showDialog ();
	}

	void pauseGame ()
	{
		GameManager.Instance.pauseStatus = true;
		gameStatus = "pause";
		showDialog ();
	}

	void showDialog ()
	{
		// Hides the texts and buttons that do not belong to the current state; resetFinalDialog
		// turns them back on after a resume.
		if (gameStatus == "gameover") {
			winText.SetActive (false);
			pauseText.SetActive (false);
			resumeBtnObj.SetActive (false);
			nextLevelBtn.SetActive (false);
		} else if (gameStatus == "win") {
			gameOverText.SetActive (false);
			pauseText.SetActive (false);
			resumeBtnObj.SetActive (false);
			// currentLevel was already raised by gameWin, so 7 means the last level, 6, was won.
			if(GameManager.Instance.currentLevel == 7){
				nextLevelBtn.SetActive (false);
			}
		} else if (gameStatus == "pause") {
			winText.SetActive (false);
			gameOverText.SetActive (false);
			nextLevelBtn.SetActive (false);
		}
		// When the slide finishes, iTween calls stopEnvironment on this object, which freezes
		// time.
		iTween.MoveTo (dialogBox, iTween.Hash ("position", new Vector3 (0f, dialogBox.transform.position.y, dialogBox.transform.position.z), "easeType", iTween.EaseType.easeOutBack, "time", .5f, "onComplete", "stopEnvironment", "oncompletetarget", this.gameObject));
	}

	void resumeBtn ()
	{
		GameManager.Instance.pauseStatus = false;
		Time.timeScale = 1f;
		AudioListener.pause = false;
		// Slides the dialog back off screen and then restores the hidden dialog parts through
		// resetFinalDialog.
		iTween.MoveTo (dialogBox, iTween.Hash ("position", new Vector3 (-8f, dialogBox.transform.position.y, dialogBox.transform.position.z), "easeType", iTween.EaseType.easeOutBack, "islocal", true, "time", .5f, "onComplete", "resetFinalDialog", "oncompletetarget", this.gameObject));
	}

	void mainMenuBtn ()
	{
		Application.LoadLevel (0);
	}

	void replayBtn ()
	{
		if (gameStatus == "win") {
			// gameWin already advanced currentLevel, so it is stepped back to reload the same
			// level.
			GameManager.Instance.currentLevel--;
		}
		Application.LoadLevel (Application.loadedLevel);
	}

	void NextBtn () {
		// Reloading the same scene shows the next level because gameWin already raised
		// currentLevel.
		Application.LoadLevel (Application.loadedLevel);
	}

	void resetFinalDialog ()
	{
		winText.SetActive (true);
		gameOverText.SetActive (true);
		pauseText.SetActive (true);
		nextLevelBtn.SetActive (true);
	}

	IEnumerator CheckTaskCompletion ()
	{
		// A stage counts as reached only when both the front and rear wheel positions lie inside
		// the target collider's world-space bounds.
		Vector3 frontWheelV = frontWheel.transform.position;
		Vector3 rareWheelV = rareWheel.transform.position;
		if (!GameManager.Instance.isTheifCaught && GameManager.Instance.countingStatus) {
			if (GameObject.Find ("CurrentLevel").collider.bounds.Contains (frontWheelV)) {
				if (GameObject.Find ("CurrentLevel").collider.bounds.Contains (rareWheelV)) {
					StartCoroutine(showNotification(GameObject.Find("Busted")));
					GameManager.Instance.isTheifCaught = true;
					level.SetActive(true);
					GameObject.Find ("Level" + GameManager.Instance.currentLevel).SetActive (false);
					levelMapIndicator ();
				}
			}
		} else if (GameManager.Instance.isTheifCaught && GameManager.Instance.countingStatus) {
			if (GameObject.Find ("Police").collider.bounds.Contains (frontWheelV)) {
				if (GameObject.Find ("Police").collider.bounds.Contains (rareWheelV)) {
					GameManager.Instance.isTheifCaught = false;
					GameManager.Instance.startTimer = false;
					GameManager.Instance.gameoverStatus = true;
					// These flags are cleared before the first yield so that checks started on
					// later frames stop matching while this sequence waits out its three seconds.
					GameManager.Instance.countingStatus = false;
					iTween.MoveTo (GameObject.Find ("Complete"), iTween.Hash (
						"position", new Vector3 (0, 0f, 6f),
						"islocal", true,
						"easeType", iTween.EaseType.easeOutBack,
						"time", .5f));
					yield return new WaitForSeconds (2f);
					iTween.MoveTo (GameObject.Find ("Complete"), iTween.Hash (
						"position", new Vector3 (-10f, 0f, 6f), 
						"islocal", true,
						"easeType", iTween.EaseType.spring,
						"time", .1f,
						"onComplete", "gameWin123",
						"oncompletetarget", this.gameObject));
					yield return new WaitForSeconds (1f);
					gameWin ();
				}
			}
		}
	}

	public bool isGamePaused ()
	{
		// True while paused or after the game ends; the input handlers and camera switch use it as
		// their guard.
		if (GameManager.Instance.pauseStatus || GameManager.Instance.gameoverStatus) {
			return true;
		} else {
			return false;
		}
	}

	IEnumerator loadBoxes (int num)
	{
		Debug.Log ("Box number " + num);
		// Each call hides Box<num> and counts it; the third resets the count, shows HelpDialog2
		// for two seconds, then restarts the countdown from the current time.
		GameObject.Find ("Box" + num).SetActive (false);
		GameManager.Instance.numBoxes++;
		GameObject.Find ("BoxSound").audio.Play ();
		if (GameManager.Instance.numBoxes == 3) {
			GameManager.Instance.numBoxes = 0;
			animateDialog (GameObject.Find ("HelpDialog2"), new Vector3 (0f, 0.93f, 6f));
			yield return new WaitForSeconds (2f);
			animateDialog (GameObject.Find ("HelpDialog2"), new Vector3 (0f, 2.6f, 6f));
			GameManager.Instance.startTimer = true;
			initialTime = Time.timeSinceLevelLoad;
			GameManager.Instance.countingStatus = true;
		}
	}

	IEnumerator showNotification (GameObject gameObj)
	{
		// Slides the object to the centre, holds it two seconds, then slides it back to x -8.
		animateDialog(gameObj, new Vector3 (0f, 0f, 6f));
		yield return new WaitForSeconds (2f);
		animateDialog(gameObj, new Vector3 (-8f, 0f, 6f));
	}

	void animateDialog (GameObject gameObj, Vector3 points)
	{
		// Every dialog move uses the same half-second easeOutBack tween in local coordinates.
		iTween.MoveTo (gameObj, iTween.Hash (
			"position", points,
			"islocal", true,
			"easeType", iTween.EaseType.easeOutBack,
			"time", .5f));
	}

	IEnumerator stopEnvironment ()
	{
		Debug.Log ("Stop Environment called!");
		// Freezes physics and scaled time, including WaitForSeconds, so the audio waits one second
		// of real time; a resume before then leaves it running.
		Time.timeScale = 0f;
		float pauseAudioAt = Time.realtimeSinceStartup + 1f;
		while (Time.realtimeSinceStartup < pauseAudioAt) {
			yield return null;
		}
		AudioListener.pause = Time.timeScale == 0f;
	}

	void resumeEnvironment ()	{
		Time.timeScale = 1f;
	}

	void levelMapIndicator() {
		//zoom in out modifier
		GameManager.Instance.ZoomInOutModifier(GameObject.Find ("Pin"), 0.5f, 40f, 1f, 40f);
	}
}
