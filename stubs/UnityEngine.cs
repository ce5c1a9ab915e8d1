// A plain stand-in for the Unity engine, not Unity itself: only what the scripts in src/ call and
// what the example and the tests drive them with. Nothing is drawn or heard; physics is falling boxes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o) => (object)o != null && !o.destroyed;

		/// <summary>
		/// Unity defers Destroy to the end of the frame and also accepts a single component. Here
		/// the object is removed at once, and passing anything but a GameObject throws on the cast.
		/// </summary>
		public static void Destroy (Object o) {
			var go = (GameObject)o;
			if (!go) return;
			if (go.activeSelf) go.SendMessage("OnDisable");
			go.destroyed = true;
			go.components.ForEach(c => c.destroyed = true);
			GameObject.scene.Remove(go);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var from = (GameObject)original;
			var go = new GameObject(from.name + "(Clone)") { tag = from.tag };
			go.transform.position = position;
			foreach (var c in from.components) go.Attach(c.Copy());
			return go;
		}

		public static void DontDestroyOnLoad (Object o) => ((GameObject)o).kept = true;
	}

	public class GameObject : Object {
		public static readonly List<GameObject> scene = new();
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform = new();
		internal List<Component> components = new();
		internal bool kept;

		public GameObject (string name) { this.name = name; scene.Add(this); }

		public Renderer renderer => GetComponent<Renderer>();
		public GUIText guiText => GetComponent<GUIText>();

		/// <summary>
		/// Unity sends OnEnable or OnDisable, and Awake on first activation, when the state
		/// changes. This stub only sets the flag.
		/// </summary>
		public void SetActive (bool value) => activeSelf = value;
		public T GetComponent<T> () where T : Component => components.OfType<T>().FirstOrDefault();
		public Component GetComponent (string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		public static GameObject Find (string name) => scene.FirstOrDefault(o => o.activeSelf && o.name == name);
		public T AddComponent<T> () where T : Component, new() => (T)Attach(new T());

		internal Component Attach (Component c) {
			c.gameObject = this;
			components.Add(c);
			if (activeSelf) {
				c.Send("Awake");
				c.Send("OnEnable");
			}
			return c;
		}

		public void SendMessage (string method, object value = null) {
			// Unity by default logs an error when no component has the method. Here a missing
			// receiver is silently ignored.
			foreach (var c in components.ToArray()) c.Send(method, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool started;

		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public AudioSource audio => gameObject.GetComponent<AudioSource>();
		public GUITexture guiTexture => gameObject.GetComponent<GUITexture>();
		public string tag => gameObject.tag;

		// Engine messages reach private methods too.
		internal void Send (string method, object value = null) {
			var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && !destroyed) m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
		}

		internal virtual Component Copy () => (Component)MemberwiseClone();
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine (IEnumerator routine) => Engine.Resume(this, routine);
	}

	public class Transform {
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
	}

	public class Renderer : Component {
		public Vector3 size = new Vector3(1, 1, 0);
		public Bounds bounds => new Bounds(transform.position, new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y, 0));
	}

	public class Collider2D : Component {
		public bool isTrigger;
		public Bounds bounds => renderer.bounds;
	}

	public class Collision2D {
		public GameObject gameObject;
	}

	public class Rigidbody2D : Component {
		public Vector3 velocity;
		// A copy starts at rest.
		internal override Component Copy () => new Rigidbody2D();
	}

	public class AudioSource : Component {
		public bool isPlaying;
		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
	}

	public class GUIText : Component {
		public string text;
		public Color color = Color.white;
	}

	public class GUITexture : Component {
		public Texture2D texture;
	}

	public class Texture2D : Object { }

	// Orthographic: orthographicSize is half the visible height in world units.
	public class Camera : Component {
		public float orthographicSize = 5;
		public static Camera main => GameObject.scene.FirstOrDefault(o => o.activeSelf && o.tag == "MainCamera")?.GetComponent<Camera>();
		float perUnit => Screen.height / (2 * orthographicSize);

		public Vector3 WorldToScreenPoint (Vector3 p) {
			var c = transform.position;
			return new Vector3((p.x - c.x) * perUnit + Screen.width / 2f, (p.y - c.y) * perUnit + Screen.height / 2f, p.z - c.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 p) {
			var c = transform.position;
			return new Vector3((p.x - Screen.width / 2f) / perUnit + c.x, (p.y - Screen.height / 2f) / perUnit + c.y, p.z + c.z);
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator * (Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
	}

	public struct Bounds {
		public Vector3 center, size;
		public Bounds (Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents => size * 0.5f;
		public bool Intersects (Bounds b) => Math.Abs(center.x - b.center.x) * 2 < size.x + b.size.x && Math.Abs(center.y - b.center.y) * 2 < size.y + b.size.y;
	}

	public struct Quaternion {
		public static Quaternion identity;
	}

	public struct Color {
		public float r, g, b;
		public static Color yellow = new Color { r = 1, g = 0.92f }, white = new Color { r = 1, g = 1, b = 1 }, black;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	public static class Screen {
		public static int width = 1080, height = 1920;
	}

	public static class Input {
		public static Vector3 mousePosition;
	}

	public static class Time {
		public static float time, deltaTime = 0.02f;
	}

	public static class Mathf {
		public static float Clamp (float value, float min, float max) => Math.Clamp(value, min, max);
		public static int RoundToInt (float f) => (int)Math.Round(f);
	}

	public static class Random {
		public static int Range (int min, int max) => System.Random.Shared.Next(min, max);
		public static float Range (float min, float max) => min + System.Random.Shared.NextSingle() * (max - min);
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine(message);
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, int> values = new();
		/// <summary>
		/// Unity keeps these values on disk. Here they live in memory for the life of the process
		/// and survive scene loads.
		/// </summary>
		public static int GetInt (string key) => values.GetValueOrDefault(key);
		public static void SetInt (string key, int value) => values[key] = value;
	}

	// Game Center is a sign-in service: here nobody is signed in, so each report is logged and fails.
	public static class Social {
		public static void ReportScore (long score, string board, Action<bool> callback) {
			Debug.Log("Game Center: score " + score + " for " + board);
			callback(false);
		}

		public static void ReportProgress (string achievement, double progress, Action<bool> callback) {
			Debug.Log("Game Center: " + achievement + " at " + progress + "%");
			callback(false);
		}
	}

	// Assets are read from the Resources folder beside the program, once; a skin names a style a line.
	public static class Resources {
		static readonly Dictionary<string, GUISkin> loaded = new();

		/// <summary>
		/// Unity returns null for a missing asset. Here a missing file throws, and every path
		/// yields a GUISkin.
		/// </summary>
		public static Object Load (string path) {
			if (!loaded.TryGetValue(path, out var skin)) {
				loaded[path] = skin = new GUISkin();
				foreach (var style in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".guiskin")))
					skin.styles[style] = new();
			}
			return skin;
		}
	}

	public class GUISkin : Object {
		internal Dictionary<string, GUIStyle> styles = new();
		public GUIStyle FindStyle (string name) => styles.GetValueOrDefault(name);
	}

	public class GUIStyle {
		public int fontSize;
		public GUIStyleState normal = new();
	}

	public class GUIStyleState {
		public Color textColor;
	}

	public static class Application {
		public static void LoadLevel (string name) {
			foreach (var o in GameObject.scene.ToArray()) if (!o.kept) Object.Destroy(o);
			Engine.scenes[name]();
		}
	}

	// The engine's loop, driven by the host: its table of scene builders and one fixed step.
	public static class Engine {
		public static readonly Dictionary<string, Action> scenes = new();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> waiting = new();
		static HashSet<(Collider2D, Collider2D)> touching = new();

		internal static void Resume (MonoBehaviour owner, IEnumerator routine) {
			if (owner && routine.MoveNext())
				waiting.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		static List<T> Live<T> () where T : Component => GameObject.scene.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToList();

		/// <summary>
		/// Unity may run FixedUpdate zero or several times per frame. Here each step runs it
		/// exactly once, before Update.
		/// </summary>
		public static void Step () {
			foreach (var b in Live<MonoBehaviour>()) if (!b.started) { b.started = true; b.Send("Start"); }
			foreach (var b in Live<MonoBehaviour>()) b.Send("FixedUpdate");
			foreach (var b in Live<MonoBehaviour>()) b.Send("Update");
			var due = waiting.Where(w => w.at <= Time.time).ToList();
			waiting.RemoveAll(due.Contains);
			foreach (var w in due) Resume(w.owner, w.routine);

			foreach (var body in Live<Rigidbody2D>()) {
				body.velocity.y -= 9.81f * Time.deltaTime;
				body.transform.position += body.velocity * Time.deltaTime;
			}
			var colliders = Live<Collider2D>();
			var now = new HashSet<(Collider2D, Collider2D)>();
			foreach (var a in colliders)
				foreach (var b in colliders)
					if (a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds)) now.Add((a, b));
			foreach (var (a, b) in now.Except(touching).ToList()) {
				if (a.isTrigger || b.isTrigger) a.gameObject.SendMessage("OnTriggerEnter2D", b);
				else a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
			}
			foreach (var (a, b) in touching.Except(now).ToList())
				if (a && b && (a.isTrigger || b.isTrigger)) a.gameObject.SendMessage("OnTriggerExit2D", b);
			touching = now;
			Time.time += Time.deltaTime;
		}
	}
}
