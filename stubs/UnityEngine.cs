// Stand-in for the Unity 4 engine (namespace UnityEngine), not the engine itself: the members that
// the game's scripts call, run by a plain frame loop (Engine) for the example host and the tests.
// No rendering and no wheel physics: colliders are boxes, rigidbodies move by their velocity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 down { get { return new Vector3 (0, -1, 0); } }
		public static Vector3 left { get { return new Vector3 (-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
		public float this [int i] { get { return i == 0 ? x : i == 1 ? y : z; } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

		public override string ToString ()
		{
			return string.Format ("({0:0.###}, {1:0.###}, {2:0.###})", x, y, z);
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2 (0, 0); } }

		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }

		public override string ToString ()
		{
			return string.Format ("({0:0.###}, {1:0.###})", x, y);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion (v.x, v.y, v.z, 0) * Inverse (q);
			return new Vector3 (r.x, r.y, r.z);
		}

		public static Quaternion Inverse (Quaternion q)
		{
			return new Quaternion (-q.x, -q.y, -q.z, q.w);
		}

		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			double half = angle * Math.PI / 360;
			float s = (float)Math.Sin (half) / axis.magnitude;
			return new Quaternion (axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos (half));
		}

		// Unity's order: z first, then x, then y.
		public static Quaternion Euler (float x, float y, float z)
		{
			return AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
		}

		public Vector3 eulerAngles {
			get {
				double sinY = 2 * (x * z + w * y), cosY = 1 - 2 * (x * x + y * y);
				return new Vector3 (
					Degrees (Math.Atan2 (2 * (w * x - y * z), Math.Sqrt (sinY * sinY + cosY * cosY))),
					Degrees (Math.Atan2 (sinY, cosY)),
					Degrees (Math.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
			}
		}

		static float Degrees (double radians)
		{
			float d = (float)(radians * 180 / Math.PI);
			return d < 0 ? d + 360 : d;
		}

		public static Quaternion LookRotation (Vector3 forward)
		{
			if (forward.magnitude < 1e-6f) {
				return identity;
			}
			return Euler ((float)(Math.Asin (-forward.y / forward.magnitude) * 180 / Math.PI), (float)(Math.Atan2 (forward.x, forward.z) * 180 / Math.PI), 0);
		}

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t)
		{
			t = Math.Max (0, Math.Min (1, t));
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0) {
				b = new Quaternion (-b.x, -b.y, -b.z, -b.w);
				dot = -dot;
			}
			double angle = Math.Acos (Math.Min (dot, 1)), sin = Math.Sin (angle);
			float wa = sin < 1e-6 ? 1 - t : (float)(Math.Sin ((1 - t) * angle) / sin);
			float wb = sin < 1e-6 ? t : (float)(Math.Sin (t * angle) / sin);
			return new Quaternion (a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
		}

		public override string ToString ()
		{
			return "Euler" + eulerAngles;
		}
	}

	public static class Mathf
	{
		public static float Ceil (float f) { return (float)Math.Ceiling (f); }
		public static float Abs (float f) { return Math.Abs (f); }
		public static float Cos (float f) { return (float)Math.Cos (f); }
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32 (byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString ()
		{
			return string.Format ("RGBA({0}, {1}, {2}, {3})", r, g, b, a);
		}
	}

	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds (Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public bool Contains (Vector3 point)
		{
			for (int i = 0; i < 3; i++) {
				if (Math.Abs (point[i] - center[i]) > size[i] / 2) {
					return false;
				}
			}
			return true;
		}

		public override string ToString ()
		{
			return "center " + center + " size " + size;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public struct WheelHit
	{
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Escape = 27 }

	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public class HideInInspector : Attribute
	{
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Object
	{
		string ownName;

		public virtual string name { get { return ownName; } set { ownName = value; } }

		public static Object FindObjectOfType (Type type)
		{
			return Engine.Objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components).FirstOrDefault (type.IsInstanceOfType);
		}

		public override string ToString ()
		{
			return name;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.Objects.Add (this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem> (); } }

		public void SetActive (bool value)
		{
			// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
			// scripts.
			active = value;
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			// Unity runs Awake on a new script at once, but this stub never calls Awake, and Start
			// waits for the next Frame.
			return (T)Attach (new T ());
		}

		public Component AddComponent (string className)
		{
			Type type = AppDomain.CurrentDomain.GetAssemblies ().Select (a => a.GetType (className)).First (t => t != null);
			return Attach ((Component)Activator.CreateInstance (type));
		}

		Component Attach (Component component)
		{
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component
		{
			return (T)components.FirstOrDefault (c => c is T);
		}

		public Component GetComponent (string type)
		{
			return components.FirstOrDefault (c => c.GetType ().Name == type);
		}

		public Component[] GetComponents (Type type)
		{
			return components.Where (type.IsInstanceOfType).ToArray ();
		}

		public void SendMessage (string methodName)
		{
			SendMessage (methodName, null);
		}

		// Calls the method, of any access, on each behaviour of this object; a method that returns
		// IEnumerator is started as a coroutine. No receiver: nothing happens.
		public void SendMessage (string methodName, object value)
		{
			// Unity, by default, logs an error when no script receives the message.
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToArray ()) {
				Engine.Call (behaviour, methodName, value);
			}
		}

		public static GameObject Find (string name)
		{
			// This matches the exact name only; unlike in Unity, a path such as Parent/Child
			// matches nothing.
			return Engine.Objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			// A tag that is not defined gives an empty array in this stub, unlike Unity, which
			// throws.
			return Engine.Objects.Where (g => g.tag == tag && g.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}

		public Component GetComponent (string type)
		{
			return gameObject.GetComponent (type);
		}

		public void SendMessage (string methodName, object value)
		{
			gameObject.SendMessage (methodName, value);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine (IEnumerator routine)
		{
			Engine.StartCoroutine (this, routine);
		}

		public void Invoke (string methodName, float time)
		{
			StartCoroutine (InvokeAfter (methodName, time));
		}

		IEnumerator InvokeAfter (string methodName, float time)
		{
			yield return new WaitForSeconds (time);
			Engine.Call (this, methodName, null);
		}
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Vector3 position {
			// Parent scale is ignored here, while Unity's world position includes each parent's
			// localScale.
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value; }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler (value.x, value.y, value.z); }
		}

		public void Rotate (float x, float y, float z)
		{
			localRotation = localRotation * Quaternion.Euler (x, y, z);
		}

		public void Rotate (Vector3 axis, float angle)
		{
			localRotation = localRotation * Quaternion.AngleAxis (angle, axis);
		}

		public Vector3 TransformDirection (Vector3 direction)
		{
			return rotation * direction;
		}
	}

	// A box around the transform's position, of the size that the scene sets.
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = new Vector3 (1, 1, 1);

		/// <summary>
		/// This box is axis-aligned and unscaled, while Unity's bounds follow the object's rotation
		/// and scale.
		/// </summary>
		public Bounds bounds { get { return new Bounds (transform.position, size); } }
	}

	public class WheelCollider : Component
	{
		/// <summary>
		/// These are plain fields: nothing turns torque into motion or updates rpm, which Unity
		/// computes and makes read-only.
		/// </summary>
		public float steerAngle, motorTorque, brakeTorque, rpm;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, centerOfMass;
		public float mass = 1;
	}

	public class Camera : Behaviour
	{
		public static Camera[] allCameras {
			get { return Engine.Objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<Camera> ().Where (c => c.enabled).ToArray (); }
		}

		// From the camera's position plus the screen point's x and y, along the camera's forward.
		public Ray ScreenPointToRay (Vector3 point)
		{
			// There is no projection here, whereas Unity maps pixels through the camera's view, so
			// the same point gives a different ray there.
			return new Ray (transform.position + new Vector3 (point.x, point.y, 0), transform.TransformDirection (Vector3.forward));
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class AudioClip : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
		readonly Dictionary<string, Color32> colors = new Dictionary<string, Color32> ();

		public Material (string name)
		{
			this.name = name;
		}

		public void SetColor (string property, Color32 color)
		{
			colors[property] = color;
		}

		public override string ToString ()
		{
			return name + "{" + string.Join (" ", colors.Select (c => c.Key + "=" + c.Value)) + (mainTexture == null ? "" : " texture=" + mainTexture) + "}";
		}
	}

	public class Renderer : Component
	{
		public Material[] materials;

		public Material material { get { return materials[0]; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		public float volume = 1, pitch = 1;
		bool playing;
		float startAt;

		/// <summary>
		/// This stays true until Stop, since clips have no length here; in Unity it turns false
		/// when the clip ends, and playOnAwake starts playback, which it does not do here.
		/// </summary>
		public bool isPlaying { get { return clip != null && playing && Time.realtimeSinceStartup >= startAt; } }

		public void Play ()
		{
			PlayDelayed (0);
		}

		public void PlayDelayed (float delay)
		{
			playing = true;
			startAt = Time.realtimeSinceStartup + delay;
		}

		public void Stop ()
		{
			playing = false;
		}
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public class Animation : Behaviour
	{
		public string lastPlayed;

		public void Play (string animation)
		{
			lastPlayed = animation;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public float startSpeed, startLifetime;

		public void Play ()
		{
			isPlaying = true;
		}

		public void Stop ()
		{
			isPlaying = false;
		}
	}

	public static class Physics
	{
		// The nearest enabled collider on an active object that the ray crosses.
		public static bool Raycast (Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (Collider collider in Engine.Colliders ()) {
				float distance;
				if (Crosses (ray, collider.bounds, out distance) && distance < hit.distance) {
					hit.collider = collider;
					hit.distance = distance;
				}
			}
			return hit.collider != null;
		}

		static bool Crosses (Ray ray, Bounds box, out float distance)
		{
			float near = 0, far = float.MaxValue;
			for (int i = 0; i < 3; i++) {
				float low = box.center[i] - box.size[i] / 2, high = box.center[i] + box.size[i] / 2;
				if (Math.Abs (ray.direction[i]) < 1e-9f) {
					if (ray.origin[i] < low || ray.origin[i] > high) {
						near = float.MaxValue;
					}
				} else {
					float a = (low - ray.origin[i]) / ray.direction[i], b = (high - ray.origin[i]) / ray.direction[i];
					near = Math.Max (near, Math.Min (a, b));
					far = Math.Min (far, Math.Max (a, b));
				}
			}
			distance = near;
			return near <= far;
		}
	}

	public static class Input
	{
		// Set by the host; Down, Up, Began and Ended last one frame.
		public static Vector3 mousePosition, acceleration;
		public static bool mouseHeld, mouseDown, mouseUp;
		public static readonly List<Touch> touches = new List<Touch> ();
		public static readonly List<KeyCode> keys = new List<KeyCode> ();

		public static int touchCount { get { return touches.Count; } }

		/// <summary>
		/// The button number is ignored, so any button reads the same held state.
		/// </summary>
		public static bool GetMouseButton (int button) { return mouseHeld; }
		public static bool GetMouseButtonDown (int button) { return mouseDown; }
		public static bool GetMouseButtonUp (int button) { return mouseUp; }
		public static Touch GetTouch (int index) { return touches[index]; }
		public static bool GetKey (KeyCode key) { return keys.Contains (key); }

		internal static void EndFrame ()
		{
			mouseDown = mouseUp = false;
			keys.Clear ();
			touches.RemoveAll (t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < touches.Count; i++) {
				touches[i] = new Touch { position = touches[i].position, phase = TouchPhase.Stationary };
			}
		}
	}

	public static class Time
	{
		public static float deltaTime, timeScale = 1;
		internal static double scaled, real, levelStart;

		public static float timeSinceLevelLoad { get { return (float)(scaled - levelStart); } }
		public static float realtimeSinceStartup { get { return (float)real; } }
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int loadedLevel;
		internal static int pending = -1;

		// The scene goes at the end of the frame.
		public static void LoadLevel (int level)
		{
			pending = level;
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0)
		{
			int value;
			return ints.TryGetValue (key, out value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			// Values are kept in memory only, while Unity saves preferences across runs.
			ints[key] = value;
		}
	}

	public static class Resources
	{
		// The file under the output's Resources folder, whatever its extension, or null.
		public static Object Load (string path, Type type)
		{
			string folder = Path.Combine (AppContext.BaseDirectory, "Resources", Path.GetDirectoryName (path));
			if (!Directory.Exists (folder) || Directory.GetFiles (folder, Path.GetFileName (path) + ".*").Length == 0) {
				return null;
			}
			// This gives an empty new object named after the file, not the asset contents that
			// Unity would load.
			Object asset = (Object)Activator.CreateInstance (type);
			asset.name = Path.GetFileName (path);
			return asset;
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	// The host's part of the engine: the scenes by number, and one call that runs a frame.
	public static class Engine
	{
		public static readonly List<GameObject> Objects = new List<GameObject> ();
		public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>> ();
		static int frame;

		class Routine
		{
			public IEnumerator body;
			public double wake;
			public int frame;
		}

		public static void Load (int level)
		{
			Objects.Clear ();
			routines.Clear ();
			touching.Clear ();
			Application.pending = -1;
			Application.loadedLevel = level;
			Time.levelStart = Time.scaled;
			Action build;
			if (Scenes.TryGetValue (level, out build)) {
				build ();
			} else {
				Debug.Log ("Scene " + level + " loaded empty: this code holds no scene " + level);
			}
		}

		public static void Frame (float seconds)
		{
			frame++;
			Time.real += seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.scaled += Time.deltaTime;
			foreach (MonoBehaviour behaviour in Behaviours ()) {
				if (!behaviour.started && Live (behaviour)) {
					behaviour.started = true;
					Call (behaviour, "Start", null);
				}
			}
			foreach (Rigidbody body in Objects.Where (g => g.activeInHierarchy).Select (g => g.rigidbody).Where (r => r != null).ToArray ()) {
				body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
			}
			Triggers ();
			foreach (MonoBehaviour behaviour in Behaviours ()) {
				if (behaviour.started && Live (behaviour)) {
					Call (behaviour, "Update", null);
				}
			}
			foreach (Routine routine in routines.ToArray ()) {
				if (routine.frame < frame && Time.scaled + 1e-6 >= routine.wake && routines.Contains (routine)) {
					Step (routine);
				}
			}
			Input.EndFrame ();
			if (Application.pending >= 0) {
				Load (Application.pending);
			}
		}

		static MonoBehaviour[] Behaviours ()
		{
			return Objects.ToArray ().SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToArray ();
		}

		static bool Live (MonoBehaviour behaviour)
		{
			return behaviour.enabled && behaviour.gameObject.activeInHierarchy && behaviour.gameObject.components.Contains (behaviour);
		}

		internal static Collider[] Colliders ()
		{
			return Objects.Where (g => g.activeInHierarchy).Select (g => g.collider).Where (c => c != null && c.enabled).ToArray ();
		}

		// Where two colliders overlap and one is a trigger, both objects get the trigger messages.
		static void Triggers ()
		{
			Collider[] colliders = Colliders ();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>> ();
			for (int i = 0; i < colliders.Length; i++) {
				for (int j = i + 1; j < colliders.Length; j++) {
					Collider a = colliders[i], b = colliders[j];
					// Unity sends trigger messages only when one of the pair has a Rigidbody; this
					// check asks for no Rigidbody.
					if ((a.isTrigger || b.isTrigger) && Overlap (a.bounds, b.bounds)) {
						now.Add (Tuple.Create (a, b));
					}
				}
			}
			foreach (Tuple<Collider, Collider> pair in now) {
				Touch (pair, touching.Contains (pair) ? "OnTriggerStay" : "OnTriggerEnter");
			}
			foreach (Tuple<Collider, Collider> pair in touching.Where (p => !now.Contains (p)).ToArray ()) {
				Touch (pair, "OnTriggerExit");
			}
			touching = now;
		}

		static void Touch (Tuple<Collider, Collider> pair, string message)
		{
			pair.Item1.gameObject.SendMessage (message, pair.Item2);
			pair.Item2.gameObject.SendMessage (message, pair.Item1);
		}

		static bool Overlap (Bounds a, Bounds b)
		{
			for (int i = 0; i < 3; i++) {
				if (Math.Abs (a.center[i] - b.center[i]) > (a.size[i] + b.size[i]) / 2) {
					return false;
				}
			}
			return true;
		}

		internal static void Call (MonoBehaviour behaviour, string methodName, object value)
		{
			MethodInfo method = behaviour.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) {
				return;
			}
			ParameterInfo[] parameters = method.GetParameters ();
			object[] arguments = null;
			if (parameters.Length == 1) {
				Type type = parameters[0].ParameterType;
				arguments = new object[] { value == null || type.IsInstanceOfType (value) ? value : Convert.ChangeType (value, type) };
			}
			object result = null;
			try {
				result = method.Invoke (behaviour, arguments);
			} catch (TargetInvocationException e) {
				Report (e.InnerException);
			}
			if (result is IEnumerator) {
				behaviour.StartCoroutine ((IEnumerator)result);
			}
		}

		// As in Unity, a script's exception is logged and the frame goes on.
		static void Report (Exception e)
		{
			Debug.Log (e.GetType ().Name + ": " + e.Message + " " + e.StackTrace.Split ('\n')[0].Trim ());
		}

		// Runs the coroutine to its first yield; yield null waits a frame, WaitForSeconds scaled time.
		internal static void StartCoroutine (MonoBehaviour owner, IEnumerator body)
		{
			Routine routine = new Routine { body = body };
			routines.Add (routine);
			Step (routine);
		}

		static void Step (Routine routine)
		{
			bool more = false;
			try {
				more = routine.body.MoveNext ();
			} catch (Exception e) {
				Report (e);
			}
			if (!more) {
				routines.Remove (routine);
				return;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.wake = wait == null ? 0 : Time.scaled + wait.seconds;
			routine.frame = frame;
		}
	}
}
