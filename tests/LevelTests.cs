/*
 * Checks the moving parts of the levels. These are the traffic car's waypoint route and its stop
 * for the player, the looping hurdle, pendulum and fire, each rotate mode, the speedometer, the
 * zoom pulse, the billboard texture, and the sand bucket level of scene 4. Tests move objects with
 * place, turn and push commands. Bucket tilts the bucket, places it and waits 0.1 s, so the scene
 * reacts before the next check.
 */
using UnityEngine;
using Xunit;

public class LevelTests : Scene {
	static waypoints Route { get { return Get<waypoints> ("TrafficCar"); } }

	static void Bucket (float tilt, float x) {
		Do ("turn Bucket " + tilt + " 0 0", "place Bucket " + x + " 0 0", "wait 0.1");
	}

	[Fact]
	public void TrafficCarDrivesItsRouteAndWrapsAndOnlyTheCurrentTargetCounts () {
		Load (2);
		Obj ("Target3").SetActive (true);
		// Target3 is switched on near the route, yet the car keeps waypoint 0 at speed 10 at 2.1
		// s. By 3.1 s it is on waypoint 1, with Target1 off and Target2 on. By 9.6 s it has
		// wrapped back to 0.
		Do ("place Target3 -40 0 15", "wait 2");
		Assert.Equal (0, Route.waypoint);
		Assert.Equal (10f, Get<Rigidbody> ("TrafficCar").velocity.magnitude, 3);
		Assert.NotEqual (0f, Obj ("TrafficWheelFront").transform.localEulerAngles.x);
		Do ("place Target3 -70 0 0", "wait 1");
		Assert.Equal (1, Route.waypoint);
		Assert.False (Obj ("Target1").activeSelf);
		Assert.True (Obj ("Target2").activeSelf);
		float heading = Obj ("TrafficCar").transform.localEulerAngles.y;
		Assert.InRange (heading, 271f, 355f);
		Do ("wait 6.5");
		Assert.Equal (0, Route.waypoint);
		Assert.True (Obj ("Target1").activeSelf);
	}

	[Fact]
	public void TrafficCarStopsWhileThePlayerIsInItsWayAndGoesOn () {
		Load (2);
		// A player at -40 0 6 holds the car's z still for 1 s and logs the collision. With the
		// player at the origin, the car gains more than 4 units of z in 0.5 s.
		Do ("place Player -40 0 6", "wait 0.5");
		Vector3 stopped = Obj ("TrafficCar").transform.position;
		Do ("wait 1");
		Assert.Equal (stopped.z, Obj ("TrafficCar").transform.position.z);
		Assert.Contains ("Car_2 collides", Log);
		Do ("place Player 0 0 0", "wait 0.5");
		Assert.True (Obj ("TrafficCar").transform.position.z > stopped.z + 4);
	}

	[Fact]
	public void HurdleLoopsBetweenItsPointsAndThePendulumSwings () {
		Load (2, level: 4);
		Do ("wait 2");
		// The hurdle is expected low at 2.1 s, high at 4.1 s and low again at 6.1 s.
		Assert.InRange (Obj ("Hurdle").transform.localPosition.y, 0f, 0.3f);
		Do ("wait 2");
		Assert.InRange (Obj ("Hurdle").transform.localPosition.y, 3.7f, 4f);
		Do ("wait 2");
		Assert.InRange (Obj ("Hurdle").transform.localPosition.y, 0f, 0.3f);
		float swing = Obj ("Pendulum").transform.localEulerAngles.x;
		Do ("wait 1");
		Assert.NotEqual (swing, Obj ("Pendulum").transform.localEulerAngles.x);
	}

	[Theory]
	[InlineData (Rotate.None, 0, 0, 0)]
	[InlineData (Rotate.Up, 0, 2.5f, 0)]
	[InlineData (Rotate.Down, 0, 357.5f, 0)]
	[InlineData (Rotate.Left, 357.5f, 0, 0)]
	[InlineData (Rotate.Right, 2.5f, 0, 0)]
	[InlineData (Rotate.x, 4, 30, 0, "0 30 0")]
	[InlineData (Rotate.y, 0, 4, 0)]
	[InlineData (Rotate.z, 30, 30, 4, "30 30 0")]
	public void EachRotateModeTurnsTheHurdleAsWritten (Rotate mode, float x, float y, float z, string from = "0 0 0") {
		// Each row gives the mode, the expected x, y and z, and an optional start angle. One
		// 0.0333 s frame turns by 2.5. A negative turn reads as 357.5, because localEulerAngles
		// are kept between 0 and 360. The x, y and z modes add 4 to their axis, and the start
		// angles show the other axes stay put.
		Load (2, level: 4);
		Get<HurderlsManager> ("Hurdle").isRotate = mode;
		Do ("turn Hurdle " + from, "wait 0.0333");
		Vector3 turned = Obj ("Hurdle").transform.localEulerAngles;
		Assert.Equal (x, turned.x, 2);
		Assert.Equal (y, turned.y, 2);
		Assert.Equal (z, turned.z, 2);
	}

	[Fact]
	public void FireBurnsInCyclesWithTheColliderHalfASecondLate () {
		Load (2, level: 4);
		ParticleSystem flames = Get<ParticleSystem> ("Fire");
		Collider hazard = Get<Collider> ("Fire");
		// Counting Load's 0.1 s, the flames start by 1.2 s and the collider follows by 1.7 s. Both
		// are off by 4.2 s, and the same pattern comes back at 6.2 s and 6.7 s.
		Assert.False (flames.isPlaying || hazard.enabled);
		Do ("wait 1.1");
		Assert.True (flames.isPlaying);
		Assert.False (hazard.enabled);
		Do ("wait 0.5");
		Assert.True (hazard.enabled);
		Do ("wait 2.5");
		Assert.False (flames.isPlaying || hazard.enabled);
		Do ("wait 2");
		Assert.True (flames.isPlaying);
		Assert.False (hazard.enabled);
		Do ("wait 0.5");
		Assert.True (hazard.enabled);
	}

	[Fact]
	public void SpeedometerShowsTheSpeedTimesThreeRoundedUp () {
		Load (2);
		// A push of 4.1 times three is 12.3, which rounds up to 13.
		Do ("push Player 4.1 0 0", "wait 0.1");
		Assert.Equal ("13", Get<tk2dTextMesh> ("SpeedText").text);
	}

	[Fact]
	public void ZoomPulseGrowsToTwoAndBack () {
		Load (2);
		// The pulse is between 1.85 and 2 at 0.5 s, and back between 1 and 1.15 at 1 s.
		Do ("wait 0.4");
		Assert.InRange (Obj ("ZoomPulse").transform.localScale.x, 1.85f, 2f);
		Do ("wait 0.5");
		Assert.InRange (Obj ("ZoomPulse").transform.localScale.y, 1f, 1.15f);
	}

	[Fact]
	public void TextureIsSwappedAndTheFreeAdShownOnce () {
		Load (2);
		Do ("wait 1");
		Assert.Equal ("NewPoster", Get<Renderer> ("Billboard").material.mainTexture.name);
		// Exactly one log line may hold the free ad's call.
		Assert.Single (Log.Split ('\n'), line => line == "GSSdk: show ad sequence 0");
	}

	[Fact]
	public void DeliveringEverySandMarkerWinsTheLevel () {
		// Each round fills the bucket at x 10 tilted -30 and empties it at x -10, which shows the
		// next Sand marker. After three rounds the bar width is 62 and LevelSprite x is 2, and the
		// win follows 1 s later.
		Load (4);
		Do ("wait 1.5");
		Assert.False (Obj ("Sand1").activeSelf);
		for (int i = 1; i <= 3; i++) {
			Bucket (-30, 10);
			Assert.True (Obj ("HolderSandBrown").activeSelf);
			Bucket (-30, -10);
			Assert.False (Obj ("HolderSandBrown").activeSelf);
			Assert.True (Obj ("Sand" + i).activeSelf);
		}
		Assert.Equal (62f, Get<tk2dSlicedSprite> ("UpperBarProgress").dimensions.x);
		Assert.Equal (2f, Obj ("LevelSprite").transform.localPosition.x);
		Assert.False (GameManager.Instance.isGameWin);
		Do ("wait 1");
		Assert.True (GameManager.Instance.isGameWin);
	}

	[Fact]
	public void SandLoadsOnlyBetweenMinusSeventyAndTenAndUnloadsOnlyBelowMinusFiveWithALoad () {
		Load (4);
		Do ("wait 1.5");
		// An empty bucket tipped at -10 shows no sand. Tilts of 20 and -80 at x 10 do not fill it,
		// while -30 does. A tilt of 0 at x -10 keeps the load, and -10 unloads it into Sand1 only.
		Bucket (-5, -10);
		Assert.False (Obj ("Sand1").activeSelf);
		Bucket (20, 10);
		Bucket (-80, 10);
		Assert.False (Obj ("HolderSandBrown").activeSelf);
		Bucket (-30, 10);
		Bucket (0, -10);
		Assert.True (Obj ("HolderSandBrown").activeSelf);
		Bucket (-10, -10);
		Assert.True (Obj ("Sand1").activeSelf);
		Assert.False (Obj ("Sand2").activeSelf);
	}

	[Fact]
	public void SandLevelWithNoMarkerIsWonAtOnce () {
		// With no marker left to fill, the level is won within 2.6 s.
		Load (4);
		foreach (string marker in new[] { "Sand1", "Sand2", "Sand3" }) {
			Obj (marker).SetActive (false);
		}
		Do ("wait 2.5");
		Assert.True (GameManager.Instance.isGameWin);
	}
}
