// A plain stand-in of the Unity engine, not Unity itself: only the members that the game's scripts call,
// doing their work in memory, and Engine, the host's entry that runs frames and builds scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;
		
		// As in Unity, a destroyed object compares equal to null.
		public static bool operator == (Object a, Object b) {
			return ReferenceEquals(a, b) || Dead(a) && Dead(b);
		}
		
		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}
		
		static bool Dead (Object o) {
			return ReferenceEquals(o, null) || o.destroyed;
		}
		
		public static void Destroy (Object obj) {
			obj.destroyed = true;
			if (obj is GameObject g) {
				Engine.objects.Remove(g);
				g.components.ForEach(c => c.destroyed = true);
			}
			else {
				((Component)obj).gameObject.components.Remove((Component)obj);
			}
		}
		
		// Keeps the object's GameObject through scene loads.
		public static void DontDestroyOnLoad (Object target) {
			((target as Component)?.gameObject ?? (GameObject)target).kept = true;
		}
	}
	
	public class GameObject : Object {
		public string tag = "Untagged";
		internal bool kept;
		internal List<Component> components = new List<Component>();
		
		public GameObject (string name) {
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}
		
		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; } = true;
		
		public void SetActive (bool value) {
			activeSelf = value;
		}
		
		// Awake, then OnEnable, as Unity does when a script is added.
		public T AddComponent<T> () where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b) {
				b.Call("Awake");
				if (!b.destroyed && activeSelf) {
					b.Call("OnEnable");
				}
			}
			return c;
		}
		
		public T GetComponent<T> () where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}
		
		public static GameObject Find (string name) {
			return Engine.objects.Find(g => g.activeSelf && g.name == name);
		}
		
		// Calls the method, private too, on each script of this object.
		public void SendMessage (string methodName, object value = null) {
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) {
				b.Call(methodName, value);
			}
		}
	}
	
	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		
		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}
		
		public bool CompareTag (string tag) {
			return gameObject.tag == tag;
		}
	}
	
	public class Behaviour : Component {
		bool on = true;
		
		public bool enabled {
			get { return on; }
			set {
				if (on != value && gameObject.activeSelf) {
					Call(value ? "OnEnable" : "OnDisable");
				}
				on = value;
			}
		}
		
		// A string value is converted to the type that the method takes, as a UI button's argument is.
		internal object Call (string method, object value = null) {
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) {
				return null;
			}
			if (m.GetParameters().Length == 0) {
				return m.Invoke(this, null);
			}
			Type type = m.GetParameters()[0].ParameterType;
			return m.Invoke(this, new[] { value is string s ? Convert.ChangeType(s, type, CultureInfo.InvariantCulture) : value });
		}
	}
	
	public class MonoBehaviour : Behaviour {
		internal bool started;
		
		public void StartCoroutine (string methodName) {
			Engine.Start(this, methodName, (IEnumerator)Call(methodName));
		}
		
		public void StartCoroutine (IEnumerator routine) {
			Engine.Start(this, null, routine);
		}
		
		public void StopCoroutine (string methodName) {
			Engine.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);
		}
	}
	
	public class WaitForSeconds {
		internal float seconds;
		
		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}
	
	class Coroutine {
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal float wait;	// Scaled seconds left before it resumes
		
		// Runs to the next yield; false once the routine has ended.
		internal bool Step () {
			if (!routine.MoveNext()) {
				return false;
			}
			WaitForSeconds w = routine.Current as WaitForSeconds;
			wait = w == null ? 0f : w.seconds;
			return true;
		}
	}
	
	// The host's part of the engine: the scenes in build order, what builds them, and the frames.
	public static class Engine {
		public static string[] scenes;
		public static Action<string> build;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		
		internal static void Start (MonoBehaviour owner, string name, IEnumerator routine) {
			Coroutine c = new Coroutine { owner = owner, name = name, routine = routine };
			if (c.Step()) {
				coroutines.Add(c);
			}
		}
		
		static MonoBehaviour[] Running () {
			return objects.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToArray();
		}
		
		// One frame of the given seconds: Start, FixedUpdate while time runs, Update, then coroutines.
		public static void Frame (float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			foreach (MonoBehaviour b in Running().Where(b => !b.started)) {
				b.started = true;
				b.Call("Start");
			}
			if (Time.timeScale > 0f) {
				foreach (MonoBehaviour b in Running()) {
					b.Call("FixedUpdate");
				}
			}
			foreach (MonoBehaviour b in Running()) {
				b.Call("Update");
			}
			coroutines.RemoveAll(c => c.owner.destroyed);
			foreach (Coroutine c in coroutines.ToArray()) {
				if (!coroutines.Contains(c) || (c.wait -= Time.deltaTime) > 0.0001f) {
					continue;
				}
				if (!c.Step()) {
					coroutines.Remove(c);
				}
			}
			Input.keys.Clear();
		}
	}
	
	public struct Vector3 {
		public float x, y, z;
		
		public override string ToString () {
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}
	
	// The game is flat: a transform turns about the vertical axis only.
	public class Transform : Component {
		public Vector3 position;
		public Vector3 eulerAngles;
		
		public void Rotate (float xAngle, float yAngle, float zAngle) {
			eulerAngles.y = ((eulerAngles.y + yAngle) % 360f + 360f) % 360f;
		}
		
		// Moves along the transform's own axes.
		public void Translate (float x, float y, float z) {
			float yaw = eulerAngles.y * MathF.PI / 180f;
			position.x += x * MathF.Cos(yaw) + z * MathF.Sin(yaw);
			position.y += y;
			position.z += z * MathF.Cos(yaw) - x * MathF.Sin(yaw);
		}
	}
	
	public class Collider : Component {
	}
	
	public class AudioClip : Object {
	}
	
	// The speaker: prints what it plays.
	public class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }
		
		public void Play () {
			isPlaying = true;
			Console.WriteLine("[sound] " + gameObject.name);
		}
		
		public void Stop () {
			isPlaying = false;
		}
		
		public void PlayOneShot (AudioClip clip) {
			Console.WriteLine("[sound] " + gameObject.name + ": " + clip.name);
		}
	}
	
	public static class AudioListener {
		public static float volume = 1f;
	}
	
	public static class PlayerPrefs {
		static Dictionary<string, int> values = new Dictionary<string, int>();
		
		public static bool HasKey (string key) {
			return values.ContainsKey(key);
		}
		
		public static int GetInt (string key) {
			return values.GetValueOrDefault(key);
		}
		
		public static void SetInt (string key, int value) {
			values[key] = value;
		}
		
		public static void DeleteAll () {
			values.Clear();
		}
	}
	
	public enum KeyCode {
		Escape = 27
	}
	
	// The device: the host sets what the player does.
	public static class Input {
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		
		public static float GetAxis (string axisName) {
			return axes.GetValueOrDefault(axisName);
		}
		
		public static bool GetKeyDown (KeyCode key) {
			return keys.Contains(key);
		}
		
		public static void SetAxis (string axisName, float value) {
			axes[axisName] = value;
		}
		
		// Down for the next frame only.
		public static void PressKey (KeyCode key) {
			keys.Add(key);
		}
	}
	
	public static class Mathf {
		public static float Clamp (float value, float min, float max) {
			return Math.Min(Math.Max(value, min), max);
		}
		
		public static float Clamp01 (float value) {
			return Clamp(value, 0f, 1f);
		}
		
		public static float Lerp (float a, float b, float t) {
			return a + (b - a) * Clamp01(t);
		}
		
		public static float MoveTowards (float current, float target, float maxDelta) {
			return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
		}
	}
	
	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}
	
	public static class Application {
		public static event Action quitting;
		public static string loadedLevelName { get; private set; }
		public static int loadedLevel { get { return Array.IndexOf(Engine.scenes, loadedLevelName); } }
		
		// Destroys every object that DontDestroyOnLoad did not keep, then has the host build the scene.
		public static void LoadLevel (string name) {
			foreach (GameObject g in Engine.objects.Where(g => !g.kept).ToArray()) {
				Object.Destroy(g);
			}
			loadedLevelName = name;
			Engine.build(name);
		}
		
		public static void LoadLevel (int index) {
			LoadLevel(Engine.scenes[index]);
		}
		
		public static void OpenURL (string url) {
			Console.WriteLine("[open] " + url);
		}
		
		public static void Quit () {
			quitting?.Invoke();
		}
	}
	
	[AttributeUsage(AttributeTargets.Field)]
	public class SpaceAttribute : Attribute {
		public readonly float height;
		
		public SpaceAttribute (float height) {
			this.height = height;
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text;
	}
	
	public class Image : Component {
		float fill = 1f;
		
		public float fillAmount {
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}
	}
	
	public class Button : Component {
		public bool interactable = true;
	}
}
