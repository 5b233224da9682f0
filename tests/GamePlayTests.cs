/*
 * Plays the game scene, scene 2, from end to end. It covers level setup, the HUD and level banner,
 * the countdown to game over, pause and resume, catching and delivering the thief to win, boxes
 * that restart the countdown, the help screen, and the dashboard and dialog buttons. The state
 * that Scene.Load sets (mode, level, colour and prefs) is read back through GameManager.Instance,
 * PlayerPrefs and the captured Log. CatchAndDeliver is the shared route to a win, and the test for
 * it times the steps in between.
 */
using UnityEngine;
using Xunit;

public class GamePlayTests : Scene {
	static Controller Control { get { return Get<Controller> ("Controller"); } }

	static bool Playing (string sound) {
		return Get<AudioSource> (sound).isPlaying;
	}

	static Vector3 At (string name) {
		return Obj (name).transform.localPosition;
	}

	// The thief caught in CurrentLevel, then brought to Police: the win dialog is up 3.5 s later.
	static void CatchAndDeliver () {
		// Placing the player at z 60 makes the catch and z -60 the delivery. The 0.1 s between
		// them lets the catch take effect before the player is moved away.
		Do ("place Player 0 0 60", "wait 0.1", "place Player 0 0 -60", "wait 3.5");
	}

	[Fact]
	public void LevelSetupMovesTheFinishAndPaintsTheCar () {
		// Level 3 and colour 4 are expected to move FinishPeak to x 139.9 and give that RGBA to
		// the wing reflection's material.
		Load (2, level: 3, color: 4);
		Assert.Equal (139.9f, At ("FinishPeak").x, 3);
		Assert.Contains ("_MainColor=RGBA(113, 201, 41, 255)", Get<Renderer> ("CarWingReflection").material.ToString ());
		Assert.Contains ("log screen FinalScene/GamePlay", Log);
		Assert.Contains ("hide banner", Log);
	}

	[Fact]
	public void TimedStartPlacesTheHudAndShowsTheLevelBanner () {
		// The default mode is 2. Camera0 is on and the dialog box is parked at x -8. The LevelPre2
		// banner is at 0 by 0.6 s and back at -8 by 2.6 s.
		Load (2, level: 2);
		Assert.True (Get<Camera> ("Camera0").enabled);
		Assert.False (Get<Camera> ("Camera1").enabled);
		Assert.Equal (-8f, At ("DialogBox").x, 3);
		Assert.NotEqual (1f, Obj ("Pin").transform.localScale.x);
		Assert.False (Obj ("Hurdles").activeSelf);
		Assert.True (Obj ("Level2").activeSelf);
		Do ("wait 0.5");
		Assert.Equal (0f, At ("LevelPre2").x, 3);
		Do ("wait 2");
		Assert.Equal (-8f, At ("LevelPre2").x, 3);
	}

	[Theory]
	[InlineData (1, 2, false)]
	[InlineData (2, 4, true)]
	public void PracticeModeHidesTheLevelAndHurdlesShowFromLevelFour (int mode, int level, bool levelShown) {
		// Load takes scene, mode and level by position. In row (1, 2, false), practice mode 1 at
		// level 2 hides Level2 and leaves its banner at -8. In row (2, 4, true), timed level 4
		// shows both. Both rows expect Hurdles to be active.
		Load (2, mode, level);
		Assert.True (Obj ("Hurdles").activeSelf);
		Assert.Equal (levelShown, Obj ("Level" + level).activeSelf);
		Do ("wait 0.5");
		Assert.Equal (levelShown ? 0f : -8f, At ("LevelPre" + level).x);
	}

	[Fact]
	public void CountdownEndsInGameOverAndTheFuelSoundStartsOnce () {
		Load (2);
		// Counting Load's 0.1 s, the fuel sound is off at 149.6 s and on by 150.6 s. It is stopped
		// by hand to show it does not start again, and GameOverSound starts between 178.6 s and
		// 180.1 s.
		Do ("wait 149.5");
		Assert.False (Playing ("FuelSound"));
		Do ("wait 1");
		Assert.True (Playing ("FuelSound"));
		Get<AudioSource> ("FuelSound").Stop ();
		Do ("wait 28");
		Assert.False (Playing ("FuelSound"));
		Assert.False (Playing ("GameOverSound"));
		Do ("wait 1.5");
		Assert.True (Playing ("GameOverSound"));
		Assert.Contains ("show ad sequence 1", Log);
		Assert.True (Obj ("GameOverText").activeSelf);
		Assert.False (Obj ("WinText").activeSelf || Obj ("PauseText").activeSelf || Obj ("ResumeBtn").activeSelf || Obj ("NextButton").activeSelf);
		Assert.Equal (0f, At ("DialogBox").x, 3);
		// After game over, time is frozen and a BreakDown press leaves the flag unset.
		Assert.Equal (0f, Time.timeScale);
		Do ("press Controller BreakDown");
		Assert.False (Control.isBreakEnabled);
	}

	[Fact]
	public void PauseFreezesAndResumeRunsAgain () {
		Load (2);
		Do ("press Controller pauseButton", "wait 0.6");
		Assert.Equal (0f, Time.timeScale);
		Assert.True (Obj ("PauseText").activeSelf && Obj ("ResumeBtn").activeSelf);
		Assert.False (Obj ("WinText").activeSelf || Obj ("GameOverText").activeSelf || Obj ("NextButton").activeSelf);
		// While paused, AccelDown and SetCurrentCamera change nothing, and the listener stays
		// paused.
		Do ("press Controller AccelDown", "press Controller SetCurrentCamera", "wait 1.1");
		Assert.False (Control.isAccelEnabled);
		Assert.True (Get<Camera> ("Camera0").enabled);
		Assert.True (AudioListener.pause);
		// Resume restores timeScale at once. The dialog box is still near -8 at 0.2 s and fully
		// back by 2.2 s, when the audio has been unpaused.
		Do ("press Controller resumeBtn");
		Assert.Equal (1f, Time.timeScale);
		Do ("wait 0.2");
		Assert.True (At ("DialogBox").x < -7f);
		Do ("wait 2");
		Assert.False (AudioListener.pause);
		Assert.Equal (-8f, At ("DialogBox").x, 3);
		Assert.True (Obj ("WinText").activeSelf && Obj ("GameOverText").activeSelf && Obj ("NextButton").activeSelf);
	}

	[Fact]
	public void CatchAndDeliverWinsTheLevel () {
		Load (2, level: 2);
		// The catch swaps Level2 for Level and brings Busted to x 0. The delivery brings Complete
		// to x 0. 3 s later currentLevel has gone from 2 to 3 and trackcounter from 0 to 1.
		Do ("place Player 0 0 60", "wait 0.1");
		Assert.True (Obj ("Level").activeSelf);
		Assert.False (Obj ("Level2").activeSelf);
		Do ("wait 0.5");
		Assert.Equal (0f, At ("Busted").x, 3);
		Do ("place Player 0 0 -60", "wait 0.6");
		Assert.Equal (0f, At ("Complete").x, 3);
		Do ("wait 3");
		Assert.Equal (3, GameManager.Instance.currentLevel);
		Assert.Equal (1, PlayerPrefs.GetInt ("trackcounter"));
		Assert.True (Playing ("WinSound"));
		Assert.True (Obj ("WinText").activeSelf && Obj ("NextButton").activeSelf);
		Assert.False (Obj ("GameOverText").activeSelf);
		Assert.Contains ("show ad sequence 1", Log);
		// Assert.Single with a predicate needs exactly one piece of the log, cut at each GameWin,
		// to hold the ad line. So the ad shows on only one side of the win.
		Assert.Single (Log.Split ("GameWin"), part => part.Contains ("show ad sequence 1"));
	}

	[Theory]
	[InlineData (5, 2, 3, true)]
	[InlineData (6, 6, 6, false)]
	[InlineData (1, 5, 5, true)]
	public void WinRaisesTrackcounterOnlyBeyondItAndHidesNextAfterTheLast (int level, int before, int after, bool next) {
		// Load zeroes trackcounter, so it is set afterwards. Level 5 beyond a counter of 2 raises
		// it to 3. Level 6 at 6 leaves it at 6 and hides Next. Level 1 under 5 leaves it at 5.
		Load (2, level: level);
		PlayerPrefs.SetInt ("trackcounter", before);
		CatchAndDeliver ();
		Assert.Equal (after, PlayerPrefs.GetInt ("trackcounter"));
		Assert.Equal (next, Obj ("NextButton").activeSelf);
	}

	[Fact]
	public void ThreeBoxesRestartTheCountdown () {
		Load (2);
		// The first box, at x 20, is taken after 100 s. The third one resets numBoxes, and
		// HelpDialog2 moves from 0.93 to 2.6.
		Do ("wait 100", "place Player 20 0 20", "wait 0.1");
		Assert.False (Obj ("Box1").activeSelf);
		Assert.Equal (1, GameManager.Instance.numBoxes);
		Assert.True (Playing ("BoxSound"));
		Do ("place Player 25 0 20", "wait 0.1", "place Player 30 0 20", "wait 0.6");
		Assert.Equal (0, GameManager.Instance.numBoxes);
		Assert.Equal (0.93f, At ("HelpDialog2").y, 3);
		Do ("wait 2");
		Assert.Equal (2.6f, At ("HelpDialog2").y, 3);
		Do ("wait 100");
		// GameOverSound is still off at 202.9 s, past the 180.1 s of an untouched countdown, and
		// on by 282.9 s.
		Assert.False (Playing ("GameOverSound"));
		Do ("wait 80");
		Assert.True (Playing ("GameOverSound"));
	}

	[Fact]
	public void HelpScreenStartsTheCar () {
		Application.platform = RuntimePlatform.WindowsEditor;
		Load (2);
		// Before hideHelpScreen the gas gives no torque at all.
		Do ("mouse 3 0 down", "wait 0.1");
		Assert.Equal (0f, Get<WheelCollider> ("WheelRL").motorTorque);
		Do ("mouse 3 0 up", "press Controller hideHelpScreen", "mouse 3 0 down", "wait 1.5");
		Assert.Equal (39f, Get<WheelCollider> ("WheelRL").motorTorque);
		Assert.Equal (-8.7f, At ("HelpScreen").x, 3);
		Assert.Equal (0.93f, At ("HelpDialog1").y, 3);
		Do ("wait 2");
		Assert.Equal (2.6f, At ("HelpDialog1").y, 3);
		Assert.True (Obj ("Boxes").activeSelf);
		// Load can run again within one test, because it resets state and restarts the scene. Mode
		// 1 leaves the boxes hidden.
		Load (2, mode: 1);
		Do ("press Controller hideHelpScreen", "wait 1.5");
		Assert.False (Obj ("Boxes").activeSelf);
		Assert.Equal (2.6f, At ("HelpDialog1").y, 3);
	}

	[Fact]
	public void DashboardButtonsSetTheFlagsAndSwapTheCamera () {
		Load (2);
		Do ("press Controller AccelDown", "press Controller BreakDown");
		Assert.True (Control.isAccelEnabled && Control.isBreakEnabled);
		Do ("press Controller AccelUp", "press Controller BreakUp");
		Assert.False (Control.isAccelEnabled || Control.isBreakEnabled);
		// Each DriveForward press moves the Nob knob, first to -0.53 and then to 0.28, and
		// isDriveEnabled stays false.
		Do ("press Controller DriveForward", "wait 0.6");
		Assert.False (Control.isDriveEnabled);
		Assert.Equal (-.53f, At ("Nob").y, 3);
		Do ("press Controller DriveForward", "wait 0.6");
		Assert.Equal (.28f, At ("Nob").y, 3);
		Do ("press Controller DriveBack");
		Assert.False (Control.isDriveEnabled);
		// The camera swap also slides DashBoard to x 0.
		Do ("press Controller SetCurrentCamera");
		Assert.True (Get<Camera> ("Camera1").enabled);
		Assert.False (Get<Camera> ("Camera0").enabled);
		Assert.Equal (0f, At ("DashBoard").x, 3);
	}

	[Fact]
	public void DialogButtonsLeaveReplayOrGoOn () {
		Load (2, level: 2);
		CatchAndDeliver ();
		// Replay keeps level 2 and scene 2. Next moves on to level 3 with its finish position. The
		// main menu button loads scene 0.
		Do ("press Controller replayBtn", "wait 0.1");
		Assert.Equal (2, GameManager.Instance.currentLevel);
		Assert.Equal (2, Application.loadedLevel);
		CatchAndDeliver ();
		Do ("press Controller NextBtn", "wait 0.1");
		Assert.Equal (3, GameManager.Instance.currentLevel);
		Assert.Equal (139.9f, At ("FinishPeak").x, 3);
		Do ("press Controller mainMenuBtn", "wait 0.1");
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void ReplayAfterGameOverBeginsWithTheThiefFree () {
		Load (2);
		// 181.1 s is past game over with the thief caught. After the replay, driving to the police
		// alone must not win.
		Do ("place Player 0 0 60", "wait 181", "press Controller replayBtn", "wait 0.1", "place Player 0 0 -60", "wait 4");
		Assert.True (Obj ("Level1").activeSelf);
		Assert.False (Playing ("WinSound"));
	}
}
