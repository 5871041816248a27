// Stand-in for the Unity 4 engine (UnityEngine.dll): the objects, the frame loop and the
// messages, plainly, with no rendering and no physics. The host (example/) builds each scene
// through Engine.build and runs frames with Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		public static string[] scenes;
		public static Action<int> build;
		public static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
		internal static int pending = -1;

		// Runs frames of 1/30 s.
		public static void Step(float seconds) {
			for(int n = (int)Math.Round(seconds * 30); n > 0; n--) {
				Frame();
			}
		}

		public static void Frame() {
			// Every frame is exactly 1/30 s scaled by timeScale, where Unity measures real frame
			// time.
			Time.deltaTime = Time.timeScale / 30;
			if(pending >= 0) {
				Load(pending);
			} else {
				Time.timeSinceLevelLoad += Time.deltaTime;
			}
			var behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			foreach(var b in behaviours.Where(b => Runs(b) && !b.started)) {
				b.started = true;
				Call(b, "Start");
			}
			foreach(var b in behaviours.Where(Runs)) {
				Call(b, "Update");
			}
			float now = Time.timeSinceLevelLoad;
			foreach(var i in invokes.Where(i => i.at <= now).ToList()) {
				invokes.Remove(i);
				Call(i.owner, i.method);
			}
			foreach(var c in coroutines.Where(c => c.at <= now).ToList()) {
				coroutines.Remove(c);
				Resume(c.owner, c.routine);
			}
			GUI.texts.Clear();
			foreach(var b in behaviours.Where(Runs)) {
				Call(b, "OnGUI");
			}
			Input.EndFrame();
		}

		static void Load(int level) {
			pending = -1;
			if(level < 0 || level >= scenes.Length) {
				Debug.Log("Level " + level + " is not in the build");
				return;
			}
			objects.Clear();
			invokes.Clear();
			coroutines.Clear();
			Application.loadedLevel = level;
			Time.timeSinceLevelLoad = 0;
			build(level);
		}

		static bool Runs(MonoBehaviour b) {
			return b.enabled && b.gameObject.activeInHierarchy;
		}

		// A message reaches private methods too, with the argument where the method takes one.
		internal static object Call(object target, string name, object arg = null) {
			var m = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new[] { arg } : null, null);
		}

		internal static void Invoke(MonoBehaviour owner, string method, float delay) {
			invokes.Add((owner, method, Time.timeSinceLevelLoad + delay));
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
			if(routine.MoveNext()) {
				coroutines.Add((owner, routine, Time.timeSinceLevelLoad + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
			}
		}
	}

	public class Object {
		public virtual string name { get; set; }
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Animation animation => GetComponent<Animation>();

		/// <summary>
		/// Only the flag changes: no OnEnable or OnDisable is called, as Unity would call them.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			// Awake and OnEnable are not called here, unlike Unity; Start waits for the next
			// Frame.
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(string type) {
			return components.FirstOrDefault(c => c.GetType().Name == type);
		}

		/// <summary>
		/// A message that no behaviour receives does nothing here, while Unity by default logs an
		/// error for it.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			foreach(var b in components.OfType<MonoBehaviour>().ToList()) {
				Engine.Call(b, methodName, value);
			}
		}

		// "a/b" finds b whose parent is a.
		public static GameObject Find(string path) {
			return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && Named(o.transform, path));
		}

		static bool Named(Transform t, string path) {
			int i = path.LastIndexOf('/');
			return t != null && t.name == path.Substring(i + 1) && (i < 0 || Named(t.parent, path.Substring(0, i)));
		}

		public static GameObject FindWithTag(string tag) {
			return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag => gameObject.tag;
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Animation animation => gameObject.animation;
		public AudioSource audio => GetComponent<AudioSource>();
		public Collider collider => GetComponent<Collider>();

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(string type) {
			return gameObject.GetComponent(type);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public static void print(object message) {
			Debug.Log(message);
		}

		public void Invoke(string methodName, float time) {
			Engine.Invoke(this, methodName, time);
		}

		// Runs to the first yield at once.
		public void StartCoroutine(string methodName, object value = null) {
			Engine.Resume(this, (IEnumerator)Engine.Call(this, methodName, value));
		}
	}

	public class WaitForSeconds {
		public readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class Transform : Component {
		/// <summary>
		/// A world position only: moving a parent leaves its children where they are, unlike Unity.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation;
		public Transform parent;

		/// <summary>
		/// The same as rotation, with the parent's rotation ignored, unlike Unity.
		/// </summary>
		public Quaternion localRotation { get => rotation; set => rotation = value; }
		public Vector3 eulerAngles => rotation.eulerAngles;

		public void Rotate(float x, float y, float z) {
			rotation = Quaternion.Euler(rotation.eulerAngles + new Vector3(x, y, z));
		}

		// Moves along the object's own axes.
		public void Translate(Vector3 translation) {
			position = position + rotation * translation;
		}

		public void LookAt(Transform target) {
			Vector3 d = target.position - position;
			rotation = Quaternion.Euler(-(float)Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg, (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public static class Application {
		public static RuntimePlatform platform;
		public static int loadedLevel { get; internal set; }

		// Carried out at the start of the next frame.
		public static void LoadLevel(int index) {
			Engine.pending = index;
		}

		public static void LoadLevel(string name) {
			Engine.pending = Array.IndexOf(Engine.scenes, name);
		}
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public static class Screen {
		public static int width, height;
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) {
			return ints.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			ints[key] = value;
		}

		public static void DeleteAll() {
			ints.Clear();
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.Error.WriteLine(message);
		}
	}

	public static class Resources {
		// An object of the type, named after the file, where Resources/<path>.* stands beside the program.
		public static Object Load(string path, Type type) {
			var dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", System.IO.Path.GetDirectoryName(path));
			var name = System.IO.Path.GetFileName(path);
			if(!System.IO.Directory.Exists(dir) || System.IO.Directory.GetFiles(dir, name + ".*").Length == 0) {
				return null;
			}
			var o = (Object)Activator.CreateInstance(type);
			o.name = name;
			return o;
		}
	}

	public static class GUI {
		public static GUISkin skin;
		// The texts drawn in the last frame.
		public static readonly List<string> texts = new List<string>();

		public static void Label(Rect position, string text) {
			// Records the text and draws nothing.
			texts.Add(text);
		}
	}

	public class GUISkin : Object {
		public GUIStyle label = new GUIStyle();
	}

	public class GUIStyle {
		public int fontSize;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute {
		public RangeAttribute(float min, float max) {
		}
	}
}
