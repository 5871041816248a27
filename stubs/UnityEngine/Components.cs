// Stand-in for the Unity 4 engine: the components the game uses, holding their values, with the
// screen-equals-world camera, the box raycast and the one-pointer input the host drives.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public enum RigidbodyInterpolation { None, Interpolate }

	public class Rigidbody : Component {
		public RigidbodyInterpolation interpolation;
		public Vector3 centerOfMass, velocity;
		public float mass = 1, drag;
		public bool isKinematic;
	}

	public class Collider : Behaviour {
	}

	public class BoxCollider : Collider {
		public Vector3 size;
	}

	public class WheelCollider : Collider {
		public float steerAngle, motorTorque, brakeTorque, rpm;
	}

	public class Collision {
		public Collider collider;
		public GameObject gameObject => collider.gameObject;
	}

	public static class Physics {
		// The nearest enabled box on an active object whose size around its position holds the ray's x and y.
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			// Unity casts along the ray against every collider. Here only box colliders count, the
			// ray's direction is ignored, and the nearest box is the one with the lowest z.
			hit = new RaycastHit {
				collider = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<BoxCollider>()
					.Where(b => b.enabled && Holds(b.transform.position.x, b.size.x, ray.origin.x) && Holds(b.transform.position.y, b.size.y, ray.origin.y))
					.OrderBy(b => b.transform.position.z).FirstOrDefault()
			};
			return hit.collider != null;
		}

		static bool Holds(float centre, float size, float point) {
			return System.Math.Abs(point - centre) <= size / 2;
		}
	}

	public class Camera : Behaviour {
		public static Camera main => GameObject.FindWithTag("MainCamera").GetComponent<Camera>();

		/// <summary>
		/// Both conversions return the point unchanged, where Unity projects it through the camera.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position) => position;
		public Vector3 ScreenToWorldPoint(Vector3 position) => position;
		public Ray ScreenPointToRay(Vector3 position) => new Ray(new Vector3(position.x, position.y, transform.position.z), Vector3.forward);
	}

	public class Renderer : Behaviour {
	}

	public class Sprite : Object {
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class Texture2D : Object {
	}

	public class AudioClip : Object {
	}

	public enum AudioRolloffMode { Logarithmic, Linear }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool playOnAwake = true, loop;
		public AudioRolloffMode rolloffMode;
		public float volume = 1, pitch = 1;
		float playAt = -1;

		public bool isPlaying => clip != null && playAt >= 0 && Time.timeSinceLevelLoad >= playAt;

		public void PlayDelayed(float delay) {
			playAt = Time.timeSinceLevelLoad + delay;
		}

		public void Stop() {
			playAt = -1;
		}

		// The host reads the last clip played once.
		public AudioClip oneShot;

		public void PlayOneShot(AudioClip clip) {
			oneShot = clip;
		}
	}

	public class AnimationClip : Object {
		public float length;
	}

	public class AnimationState {
		public float speed = 1, time, length;
	}

	public enum WrapMode { Default = 0, PingPong = 4 }

	public class Animation : Behaviour {
		public WrapMode wrapMode;
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;

		public AnimationState this[string name] => states[name];

		public void AddClip(AnimationClip clip, string newName) {
			states[newName] = new AnimationState { length = clip.length };
		}

		public void Play(string animation) {
			// Play only records the name, so IsPlaying stays true until another clip is played. In
			// Unity, a clip that does not loop stops playing at its end.
			playing = animation;
		}

		public bool IsPlaying(string name) {
			return playing == name;
		}
	}

	public enum KeyCode { Escape = 27 }

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	// One pointer, which is mouse button 0 and, on phones, touch 0 too. Down, up, a key and the
	// phases Began, Moved and Ended last one frame.
	public static class Input {
		public static Vector3 mousePosition, acceleration;
		static bool held, down, up, moved;
		static string key;

		static bool phone => Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
		public static int touchCount => phone && (held || up) ? 1 : 0;

		public static bool GetMouseButton(int button) => held;
		public static bool GetMouseButtonDown(int button) => down;
		public static bool GetMouseButtonUp(int button) => up;
		public static bool GetKeyDown(string name) => key == name;
		public static bool GetKeyDown(KeyCode code) => key == code.ToString().ToLower();

		public static Touch GetTouch(int index) {
			return new Touch { position = mousePosition, phase = down ? TouchPhase.Began : up ? TouchPhase.Ended : moved ? TouchPhase.Moved : TouchPhase.Stationary };
		}

		public static void Press(Vector3 position) {
			mousePosition = position;
			held = down = true;
		}

		public static void Move(float dx) {
			mousePosition.x += dx;
			moved = true;
		}

		public static void Release() {
			held = false;
			up = true;
		}

		public static void PressKey(string name) {
			key = name;
		}

		internal static void EndFrame() {
			down = up = moved = false;
			key = null;
		}
	}
}
