// The example host: does the host's part and no more. It builds scenes 2, 3 and 4 in code with the
// objects that the scripts look up by name or take in public fields, runs frames of 1/30 s and
// reads commands from standard input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds each scene in code through builders registered with Engine. It turns each input line into
/// a change of input, object or game state, or into frames run at a fixed step.
/// </summary>
public static class Host {
	/// <summary>
	/// Frame length in seconds. The wait command turns seconds into frames by multiplying by 30, so
	/// the two must change together.
	/// </summary>
	const float Step = 1f / 30;

	public static void Main (string[] args) {
		// The scene number comes from the first argument, else 3. A non-numeric argument throws
		// here, outside the per-line catch, and ends the program.
		Start (args.Length > 0 ? int.Parse (args[0]) : 3);
		string line;
		// Reading stops at end of input. A failing command, such as one with too few words, prints
		// its exception message and the loop goes on to the next line.
		while ((line = Console.ReadLine ()) != null) {
			try {
				Run (line);
			} catch (Exception e) {
				Console.WriteLine (e.Message);
			}
		}
	}

	public static void Start (int scene) {
		// The builders must be registered before Load, which looks the number up in Engine.Scenes;
		// a number with no builder loads an empty scene.
		Engine.Scenes[2] = GamePlay;
		Engine.Scenes[3] = CarPaint;
		Engine.Scenes[4] = SandLevel;
		Engine.Load (scene);
	}

	public static void Run (string line) {
		// Runs of spaces count as one separator, so a blank or all-space line does nothing.
		string[] w = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) {
			return;
		}
		switch (w[0]) {
		case "wait":
			// Seconds are rounded to whole frames: wait 0.5 gives 15 frames, while wait 0.01
			// rounds to 0 and runs none.
			for (int frames = (int)Math.Round (Number (w[1]) * 30); frames > 0; frames--) {
				Engine.Frame (Step);
			}
			break;
		case "press":
			// Only an active object takes a press. The message goes out at once with no frame run,
			// and its optional argument is typed by Value.
			Named (w[1], true).SendMessage (w[2], w.Length > 3 ? Value (w[3]) : null);
			break;
		case "mouse":
			// A fourth word of down presses the button, and any other fourth word releases it;
			// without one, the held state stays as it was. The end of the frame run below clears
			// mouseDown and mouseUp, so each lasts one frame.
			Input.mousePosition = new Vector3 (Number (w[1]), Number (w[2]), 0);
			if (w.Length > 3) {
				Input.mouseHeld = Input.mouseDown = w[3] == "down";
				Input.mouseUp = !Input.mouseHeld;
			}
			Engine.Frame (Step);
			break;
		case "touch":
			Vector2 point = new Vector2 (Number (w[1]), Number (w[2]));
			// A touch is matched by its exact position, so ending one needs the coordinates it
			// began at. The word began always adds a new touch. Any other third word ends the
			// matching touch, which the end of the frame removes, or does nothing if none matches.
			int finger = Input.touches.FindIndex (t => t.position.x == point.x && t.position.y == point.y);
			if (w[3] == "began") {
				Input.touches.Add (new Touch { position = point, phase = TouchPhase.Began });
			} else if (finger >= 0) {
				Input.touches[finger] = new Touch { position = point, phase = TouchPhase.Ended };
			}
			Engine.Frame (Step);
			break;
		case "key":
			// The word is a KeyCode name or its number, and the key counts as held for this one
			// frame only.
			Input.keys.Add ((KeyCode)Enum.Parse (typeof (KeyCode), w[1]));
			Engine.Frame (Step);
			break;
		case "tilt":
			// Only x is set and no frame runs; the value stays until the next tilt.
			Input.acceleration = new Vector3 (Number (w[1]), 0, 0);
			break;
		case "place":
			// place, turn and push also find hidden objects and take x, y and z from the third to
			// fifth words. push on an object with no Rigidbody fails with a null reference,
			// reported like any other failing command.
			Named (w[1]).transform.position = Vector (w);
			break;
		case "turn":
			Named (w[1]).transform.localEulerAngles = Vector (w);
			break;
		case "push":
			Named (w[1]).rigidbody.velocity = Vector (w);
			break;
		case "mode":
			// mode and level write straight into the shared GameManager, so scripts see them the
			// next time they read those fields.
			GameManager.Instance.selectedMode = int.Parse (w[1]);
			break;
		case "level":
			GameManager.Instance.currentLevel = int.Parse (w[1]);
			break;
		case "pref":
			PlayerPrefs.SetInt (w[1], int.Parse (w[2]));
			break;
		case "platform":
			// The number is cast without a check, so it need not be one of the named platforms; 11
			// gives Android.
			Application.platform = (RuntimePlatform)int.Parse (w[1]);
			break;
		case "show":
			// GameManager is not a GameObject, so it has its own case, and an object named
			// GameManager can't be shown through this command.
			if (w[1] == "GameManager") {
				Console.WriteLine ("GameManager: " + Fields (GameManager.Instance));
			} else {
				Show (Named (w[1]));
			}
			break;
		default:
			Console.WriteLine ("unknown command " + w[0]);
			break;
		}
	}

	static float Number (string text) {
		// Invariant culture keeps 0.5 parsing as one half whatever the machine's locale.
		return float.Parse (text, CultureInfo.InvariantCulture);
	}

	static Vector3 Vector (string[] w) {
		return new Vector3 (Number (w[2]), Number (w[3]), Number (w[4]));
	}

	static object Value (string text) {
		int whole;
		float number;
		bool flag;
		// Tried in the order int, float, bool, then text: 3 becomes an int, 2.5 a float, true a
		// bool, and anything else stays a string. Engine.Call later converts the value to the
		// receiving parameter's type where the two differ.
		if (int.TryParse (text, out whole)) {
			return whole;
		}
		if (float.TryParse (text, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) {
			return number;
		}
		return bool.TryParse (text, out flag) ? (object)flag : text;
	}

	// The object of that name, hidden ones too unless active is asked for.
	static GameObject Named (string name, bool active = false) {
		// Among objects that share a name, the first created wins, since Engine.Objects keeps
		// creation order.
		GameObject found = Engine.Objects.FirstOrDefault (g => g.name == name && (g.activeInHierarchy || !active));
		if (found == null) {
			throw new ArgumentException ("no " + (active ? "active " : "") + "object " + name);
		}
		return found;
	}

	static void Show (GameObject g) {
		Console.WriteLine (g.name + ": activeSelf " + g.activeSelf + ", activeInHierarchy " + g.activeInHierarchy + ", tag " + g.tag);
		foreach (Component c in g.GetComponents (typeof (Component))) {
			Console.WriteLine ("  " + c.GetType ().Name + ": " + Fields (c));
		}
	}

	static string Fields (object o) {
		Type type = o.GetType ();
		// Fields include inherited ones such as enabled, but properties are limited to the type's
		// own, which leaves out Component's gameObject, transform and name. A property getter that
		// throws makes the whole show command fail.
		var fields = type.GetFields (BindingFlags.Public | BindingFlags.Instance).Select (f => f.Name + " " + Text (f.GetValue (o)));
		var properties = type.GetProperties (BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Select (p => p.Name + " " + Text (p.GetValue (o)));
		return string.Join (", ", fields.Concat (properties));
	}

	static string Text (object value) {
		if (value is Array) {
			// Arrays print their items in brackets, each by this same rule, so cameraArray shows
			// as [Camera0 Camera1], because a component prints as its object's name.
			return "[" + string.Join (" ", ((Array)value).Cast<object> ().Select (Text)) + "]";
		}
		return value == null ? "null" : value.ToString ();
	}

	static GameObject Make (string name, Transform parent, float x, float y, float z) {
		// The GameObject constructor adds the object to Engine.Objects, so it belongs to the scene
		// being loaded. The parent is set first so that the position is local to it.
		GameObject g = new GameObject (name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3 (x, y, z);
		return g;
	}

	static GameObject Box (GameObject g, float x, float y, float z, bool trigger) {
		// The size is the full extent, centred on the object's position, so a 2 by 2 by 2 box
		// reaches 1 each way.
		Collider box = g.AddComponent<Collider> ();
		box.size = new Vector3 (x, y, z);
		box.isTrigger = trigger;
		return g;
	}

	static GameObject View (string name, float x, float y, float z) {
		GameObject g = Make (name, null, x, y, z);
		g.AddComponent<Camera> ();
		return g;
	}

	static GameObject Painted (string name, Transform parent, string material) {
		GameObject g = Make (name, parent, 0, 0, 0);
		g.AddComponent<Renderer> ().materials = new[] { new Material (material) };
		return g;
	}

	// Game play. Controller comes first, since its Start hides objects that others then skip.
	static void GamePlay () {
		Controller controller = Make ("Controller", null, 0, 0, 0).AddComponent<Controller> ();
		controller.cameraArray = new[] { View ("Camera0", 0, 5, -10), View ("Camera1", 0, 20, 0) };
		Main_Object main = Make ("Main_Object", null, 0, 0, 0).AddComponent<Main_Object> ();
		Make ("FinishPeak", null, 0, 3, -17);

		// The player car faces +z; wheels[0..1] are the front, [2..3] the rear.
		GameObject player = Box (Make ("Player", null, 0, 0, 0), 2, 1, 4, false);
		player.AddComponent<Rigidbody> ().mass = 1000;
		CarController car = player.AddComponent<CarController> ();
		player.AddComponent<UpdateText> ();
		string[] corners = { "FL", "FR", "RL", "RR" };
		car.wheels = new Transform[4];
		car.tyre = new Transform[4];
		for (int i = 0; i < 4; i++) {
			// Even indexes go left (x -1) and odd ones right, and the first two go to the front (z
			// 1.5). For example, i = 3 is RR and sits at (1, 0, -1.5).
			car.wheels[i] = Make ("Wheel" + corners[i], player.transform, i % 2 == 0 ? -1 : 1, 0, i < 2 ? 1.5f : -1.5f).transform;
			car.wheels[i].gameObject.AddComponent<WheelCollider> ();
			car.tyre[i] = Make ("Tyre" + corners[i], car.wheels[i], 0, 0, 0).transform;
		}
		car.frdisks = new[] { Make ("DiskFL", car.wheels[0], 0, 0, 0).transform, Make ("DiskFR", car.wheels[1], 0, 0, 0).transform };
		car.lights = Make ("BrakeLights", player.transform, 0, 0.5f, -2);
		main.CarBody = Painted ("CarBody", player.transform, "Body");
		main.CarBodyReflection = Painted ("CarBodyReflection", player.transform, "BodyReflection");
		main.CarWing = Painted ("CarWing", player.transform, "Wing");
		main.CarWingReflection = Painted ("CarWingReflection", player.transform, "WingReflection");

		// The pedals, 5 in front of hcamera: a mouse or touch at (x, y) hits what is at hcamera + (x, y).
		GameObject hcamera = View ("hcamera", 0, 500, 0);
		// A mouse at (3, 0) casts from (3, 500, 0) along +z. The ray meets the Gas box, which
		// spans x 2.5 to 3.5 and y 499 to 501, at its near face 4.5 away.
		Box (Make ("Gas", hcamera.transform, 3, 0, 5), 1, 2, 1, false);
		Box (Make ("Break", hcamera.transform, -3, 0, 5), 1, 2, 1, false);
		Box (Make ("Gearlevel", hcamera.transform, 0, 2, 5), 1, 1, 1, false).AddComponent<Animation> ();
		Make ("Gear_Base", hcamera.transform, 0, 2, 6);

		GameObject dashBoard = Make ("DashBoard", null, -8, 0, 6);
		controller.dashBoard = dashBoard;
		Make ("Nob", dashBoard.transform, 3.38f, .28f, 6.916002f);
		Make ("SpeedText", dashBoard.transform, 0, 0, 0).AddComponent<tk2dTextMesh> ();
		GameObject dialog = Make ("DialogBox", null, -8, 0, 6);
		foreach (string part in new[] { "GameOverText", "WinText", "PauseText", "NextButton", "ResumeBtn" }) {
			Make (part, dialog.transform, 0, 0, 0);
		}
		Make ("HelpScreen", null, 0, 0, 2);
		Make ("HelpDialog1", null, 0, 2.6f, 6);
		Make ("HelpDialog2", null, 0, 2.6f, 6);
		Make ("Busted", null, -8, 0, 6);
		Make ("Complete", null, -10, 0, 6);
		GameObject map = Make ("Map", null, 0, 0, 0);
		Make ("Pin", map.transform, 0, 0, 0);
		Make ("Level", map.transform, 0, 0, -6);
		for (int i = 1; i <= 6; i++) {
			Make ("Level" + i, map.transform, i, 0, 6);
			Make ("LevelPre" + i, null, -8, 0, 6);
		}

		// Colliders touch when their centres are within half the summed sizes on every axis. The 2
		// by 1 by 4 player box meets CurrentLevel for x within 6 of 0 and z from 53 to 67.
		Box (Make ("CurrentLevel", null, 0, 0, 60), 10, 4, 10, true);
		Box (Make ("Police", null, 0, 0, -60), 10, 4, 10, true);
		GameObject boxes = Make ("Boxes", null, 0, 0, 20);
		for (int i = 1; i <= 3; i++) {
			// As children of Boxes, these sit at world (20, 0, 20), (25, 0, 20) and (30, 0, 20).
			Box (Make ("Box" + i, boxes.transform, 15 + 5 * i, 0, 0), 2, 2, 2, true);
		}

		GameObject hurdles = Make ("Hurdles", null, 40, 0, -20);
		HurderlsManager hurdle = Make ("Hurdle", hurdles.transform, 0, 0, 0).AddComponent<HurderlsManager> ();
		hurdle.isLoop = true;
		hurdle.finalPoz = new Vector3 (0, 4, 0);
		HurderlsManager pendulum = Make ("Pendulum", hurdles.transform, 5, 0, 0).AddComponent<HurderlsManager> ();
		pendulum.pendulumPositive = true;
		pendulum.isRotate = Rotate.None;
		GameObject fire = Box (Make ("Fire", hurdles.transform, 10, 0, 0), 2, 2, 2, true);
		fire.AddComponent<ParticleSystem> ();
		FireControl flames = fire.AddComponent<FireControl> ();
		flames.StartDelay = 1;
		flames.OffDealy = 3;
		flames.OnDelay = 2;

		// The traffic car drives a loop of three targets; only the current one is active.
		GameObject traffic = Box (Make ("TrafficCar", null, -40, 0, 0), 2, 2, 4, true);
		traffic.AddComponent<Rigidbody> ();
		waypoints route = traffic.AddComponent<waypoints> ();
		route.speed = 10;
		// The targets' boxes are not triggers but the car's is, and one trigger in a pair is
		// enough for both objects to get trigger messages.
		route.target = new[] { Target ("Target1", -40, 30), Target ("Target2", -70, 30), Target ("Target3", -70, 0) };
		route.target[1].gameObject.SetActive (false);
		route.target[2].gameObject.SetActive (false);
		route.Wheelmesh = new[] { Make ("TrafficWheelFront", traffic.transform, 0, 0, 1.5f).transform, Make ("TrafficWheelRear", traffic.transform, 0, 0, -1.5f).transform };

		Make ("ZoomPulse", null, 0, 10, 0).AddComponent<ZoomFactor> ();
		Painted ("Billboard", null, "Poster").AddComponent<ChangeTexture> ().texNew = new Texture2D { name = "NewPoster" };
		Make ("FreeAds", null, 0, 0, 0).AddComponent<FreeAds> ();
		foreach (string sound in new[] { "FuelSound", "GameOverSound", "WinSound", "BoxSound" }) {
			// Each sound gets its own object with a clip of the same name.
			Make (sound, null, 0, 0, 0).AddComponent<AudioSource> ().clip = new AudioClip { name = sound };
		}
	}

	static Transform Target (string name, float x, float z) {
		return Box (Make (name, null, x, 0, z), 2, 2, 2, false).transform;
	}

	// The car paint and selection screen.
	static void CarPaint () {
		CarColor paint = Make ("CarColor", null, 0, 0, 0).AddComponent<CarColor> ();
		paint.CarBody = Painted ("CarBody", null, "RVSport1Car_D");
		paint.CarBodyReflection = Painted ("CarBodyReflection", null, "BodyReflection");
		paint.CarWing = Painted ("CarWing", null, "Wing");
		paint.CarWingReflection = Painted ("CarWingReflection", null, "WingReflection");
		paint.Camera3d = View ("Camera3d", 0, 0, -10);
		GameObject bar = Make ("LoadingBar", null, 0, 0, 0);
		Make ("LoadingUppers", bar.transform, 0, 0, 0).AddComponent<tk2dSlicedSprite> ();
		Make ("BackLoading", null, 0, 0, 0);
	}

	// The sand level: the bucket loads in SandBrown and unloads in LevelStand.
	static void SandLevel () {
		// The 1-wide bucket meets a 4-wide stand when its centre is within 2.5 on every axis,
		// which for SandBrown means x from 7.5 to 12.5.
		GameObject bucket = Box (Make ("Bucket", null, 0, 0, 0), 1, 1, 1, false);
		Make ("HolderSandBrown", bucket.transform, 0, 0.5f, 0);
		bucket.AddComponent<SandLoader> ();
		Box (Make ("SandBrown", null, 10, 0, 0), 4, 4, 4, true);
		Box (Make ("LevelStand", null, -10, 0, 0), 4, 4, 4, true);
		for (int i = 1; i <= 3; i++) {
			// The tag lets FindGameObjectsWithTag return these three, but only while they are
			// active.
			Make ("Sand" + i, null, -10, i, 0).tag = "sandLevel";
		}
		Make ("UpperBarProgress", null, 0, 5, 0).AddComponent<tk2dSlicedSprite> ();
		Make ("LevelSprite", null, -1, 5, 0);
	}
}
