/*
 * Drives the car scene, scene 2, with mouse, touch, tilt and message commands, and checks the
 * wheel colliders' motor, brake and steer values, the gear lever animation, the brake lights and
 * the idle sound. Each test goes through Scene.Load, which resets the prefs, input and game state,
 * and then feeds command strings to Do. Drive also picks the platform and dismisses the help
 * screen, because the pedals give no torque while it is up. Wheel and Idle look their objects up
 * by name on every call, so after a reload they see the new scene's objects.
 */
using UnityEngine;
using Xunit;

public class CarTests : Scene {
	static WheelCollider Wheel (string corner) {
		return Get<WheelCollider> ("Wheel" + corner);
	}

	static AudioSource Idle { get { return Get<AudioSource> ("Player"); } }

	// The scene on a platform, with the help screen gone so that the pedals answer.
	void Drive (RuntimePlatform platform) {
		// This is set before Load because Load does not reset the platform, so a test that skips
		// Drive keeps whatever platform the last test set.
		Application.platform = platform;
		Load (2);
		Do ("wait 2", "press Controller hideHelpScreen");
	}

	[Fact]
	public void MousePedalsDriveBrakeAndShiftGear () {
		Drive (RuntimePlatform.WindowsEditor);
		// A press at x 3 is the gas. Without four-wheel drive only the rear wheels get the 39 of
		// torque, and the fronts stay at 0.
		Do ("mouse 3 0 down", "wait 0.1");
		Assert.Equal (39f, Wheel ("RL").motorTorque);
		Assert.Equal (39f, Wheel ("RR").motorTorque);
		Assert.Equal (0f, Wheel ("FL").motorTorque);
		// The drag to 20,20 ends the press off the pedal, and the rear torque must still fall back
		// to 0.
		Do ("mouse 20 20", "mouse 20 20 up");
		Assert.Equal (0f, Wheel ("RL").motorTorque);
		// Holding x -3 is the brake. It puts 90 on all four wheels and leaves no motor torque.
		Do ("mouse -3 0 down");
		foreach (string corner in new[] { "FL", "FR", "RL", "RR" }) {
			Assert.Equal (90f, Wheel (corner).brakeTorque);
		}
		Assert.Equal (0f, Wheel ("RR").motorTorque);
		// A tap on the lever at y 2 shifts down. After that the gas gives -39, so the torque's
		// sign flips, and braking stays off.
		Do ("mouse -3 0 up", "mouse 0 2 down", "mouse 0 2 up");
		Assert.Equal ("GearDownAnimation", Get<Animation> ("Gearlevel").lastPlayed);
		Do ("mouse 3 0 down");
		Assert.Equal (-39f, Wheel ("RL").motorTorque);
		Assert.Equal (0f, Wheel ("FL").brakeTorque);
		Do ("mouse 3 0 up", "mouse 0 2 down");
		Assert.Equal ("GearUpAnimation", Get<Animation> ("Gearlevel").lastPlayed);
		Assert.Equal (0f, Wheel ("RL").motorTorque);
	}

	[Fact]
	public void FourWheelDriveDrivesTheFrontTooAndBrakingCutsIt () {
		Drive (RuntimePlatform.Android);
		// Load zeroes the pref, so the pref is set afterwards and the scene is replayed. The
		// replay brings the help screen back, so it has to be dismissed a second time.
		Do ("pref fourwheeldrive 1", "press Controller replayBtn", "wait 0.1", "press Controller hideHelpScreen", "touch 3 0 began", "wait 1.5");
		Assert.Equal (39f, Wheel ("FL").motorTorque);
		Assert.Equal (39f, Wheel ("FR").motorTorque);
		// The brake touch comes while the gas touch is still held, and it still cuts the front
		// motor torque to 0.
		Do ("touch -3 0 began");
		Assert.Equal (90f, Wheel ("FL").brakeTorque);
		Assert.Equal (0f, Wheel ("FL").motorTorque);
	}

	[Fact]
	public void TouchPedalsHoldGasRaisePitchAndLightTheBrakes () {
		Drive (RuntimePlatform.Android);
		Do ("touch 3 0 began", "wait 1.5");
		Assert.Equal (39f, Wheel ("RL").motorTorque);
		// After 1.5 s of gas the idle pitch is expected at 1.41, to two decimals. Within 0.3 s of
		// release it must drop below 1.3.
		Assert.Equal (1.41f, Idle.pitch, 2);
		Do ("touch 3 0 ended", "wait 0.3");
		Assert.Equal (0f, Wheel ("RL").motorTorque);
		Assert.True (Idle.pitch < 1.3f);
		Do ("touch -3 0 began");
		// The brake lights are on only while the brake touch is held.
		Assert.True (Obj ("BrakeLights").activeSelf);
		Assert.Equal (90f, Wheel ("FR").brakeTorque);
		Do ("touch -3 0 ended");
		Assert.False (Obj ("BrakeLights").activeSelf);
		Do ("touch 0 2 began", "touch 0 2 ended");
		Assert.Equal ("GearDownAnimation", Get<Animation> ("Gearlevel").lastPlayed);
	}

	[Fact]
	public void SteerOrTiltTurnsTheFrontWheelsAndDisks () {
		Drive (RuntimePlatform.WindowsEditor);
		// At 60 rpm the rear wheel makes one turn a second, which is 360 degrees a second, so 0.1
		// s gives the 36 degrees about x checked below.
		Get<CarController> ("Player").steer = 12;
		Wheel ("RL").rpm = 60;
		Do ("tilt 0.5", "wait 0.1");
		Assert.Equal (12f, Wheel ("FR").steerAngle);
		Assert.Equal (12f, Obj ("DiskFR").transform.localEulerAngles.y, 3);
		Assert.Equal (36f, Obj ("TyreRL").transform.localEulerAngles.x, 3);
		// With steering pref 1 the front angle reads 10 instead of the 12 put into steer.
		Do ("pref steering 1", "wait 0.1");
		Assert.Equal (10f, Wheel ("FL").steerAngle);
		Assert.Equal (10f, Obj ("DiskFL").transform.localEulerAngles.y, 3);
	}

	[Fact]
	public void MessagesShowThePedalsHoldTheBrakesAndStopInput () {
		Drive (RuntimePlatform.WindowsEditor);
		Do ("press Player isGameStarted false");
		Assert.False (Obj ("Gas").activeSelf || Obj ("Break").activeSelf || Obj ("Gearlevel").activeSelf || Obj ("Gear_Base").activeSelf);
		// While paused, a gas press brings 900 of brake on every wheel, ten times the normal 90,
		// and no motor torque.
		Do ("press Player isGameStarted true", "press Player Pause true", "mouse 3 0 down");
		foreach (string corner in new[] { "FL", "FR", "RL", "RR" }) {
			Assert.Equal (900f, Wheel (corner).brakeTorque);
		}
		Assert.Equal (0f, Wheel ("RL").motorTorque);
		Do ("mouse 3 0 up", "press Player Pause false", "press Player SetGameOverWithCrash true", "mouse 3 0 down");
		Assert.Equal (0f, Wheel ("RL").motorTorque);
		Do ("press Player stopAllSounds");
		Assert.False (Idle.isPlaying);
	}

	[Fact]
	public void IdleSoundLoopsFromTwoSecondsAfterLoad () {
		// There is no Drive here, so the platform is left from the last test. Load has already
		// waited 0.1 s, so the clip is set and looping but silent at 1.9 s, and it is playing by
		// 2.1 s.
		Load (2);
		Do ("wait 1.8");
		Assert.Equal ("Car Idle", Idle.clip.name);
		Assert.True (Idle.loop);
		Assert.False (Idle.isPlaying);
		Do ("wait 0.2");
		Assert.True (Idle.isPlaying);
	}
}
