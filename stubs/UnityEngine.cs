// Stand-in for the Unity engine: only the types and members that the game's scripts use, plus
// what a host needs to build a scene. It draws nothing, has no real physics and no sound; the
// frame loop that drives it is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		public string name;

		/// <summary>
		/// The object leaves the scene at the end of the frame.
		/// </summary>
		public static void Destroy (GameObject obj) {
			Engine.dead.Add (obj);
		}

		/// <summary>
		/// Copies a template (or a scene object) and its components into the scene and wakes the copy.
		/// </summary>
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			var copy = new GameObject (original.name + "(Clone)") { tag = original.tag };
			copy.SetActive (original.activeSelf);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (var component in original.components.Where (c => !(c is Transform))) {
				var clone = (Component)component.MemberwiseClone ();
				clone.gameObject = copy;
				if (clone is MonoBehaviour behaviour) {
					behaviour.started = false;
				}
				copy.components.Add (clone);
			}
			Engine.Awake (copy);
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly List<Component> components = new List<Component> ();
		public readonly Transform transform;
		internal bool inScene;

		/// <summary>
		/// A new object joins the current scene; a template, like a prefab, stays out of it.
		/// </summary>
		public GameObject (string name, bool template = false) {
			this.name = name;
			transform = AddComponent<Transform> ();
			if (!template) {
				Engine.objects.Add (this);
				inScene = true;
			}
		}

		public GameObject gameObject => this;
		public bool activeSelf { get; private set; } = true;
		internal bool live => activeSelf && inScene;

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T GetComponent<T> () where T : class {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new () {
			var component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault (o => o.live && o.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.objects.Where (o => o.live && o.tag == tag).ToArray ();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public T GetComponent<T> () where T : class {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	/// <summary>
	/// Scripts get their messages (Awake, Start, FixedUpdate, Update, OnTrigger…2D) by name from Engine.
	/// </summary>
	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal bool live => enabled && gameObject.live;

		public void StartCoroutine (IEnumerator routine) {
			Engine.Resume (this, routine);
		}

		public void Invoke (string methodName, float time) {
			StartCoroutine (Invoked (methodName, time));
		}

		IEnumerator Invoked (string methodName, float time) {
			yield return new WaitForSeconds (time);
			Engine.Send (this, methodName);
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public enum Space { World, Self }

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public void Translate (Vector3 translation, Space relativeTo) {
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float this [int i] => i == 0 ? x : i == 1 ? y : z;

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			t = Math.Clamp (t, 0, 1);
			return new Vector3 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		internal static Vector3 Cross (Vector3 a, Vector3 b) {
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion (0, 0, 0, 1);

		/// <summary>
		/// Turns v by the rotation.
		/// </summary>
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			var u = new Vector3 (q.x, q.y, q.z);
			var t = Vector3.Cross (u, v) * 2;
			return v + t * q.w + Vector3.Cross (u, t);
		}
	}

	public struct Color32 {
		public byte r, g, b, a;

		public Color32 (byte r, byte g, byte b, byte a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Random {
		static System.Random generator = new System.Random ();

		/// <summary>
		/// Makes the numbers that follow repeatable.
		/// </summary>
		public static void InitState (int seed) {
			generator = new System.Random (seed);
		}

		public static int Range (int min, int max) {
			return generator.Next (min, max);
		}

		public static float Range (float min, float max) {
			return min + (float)generator.NextDouble () * (max - min);
		}

		public static Vector3 insideUnitSphere {
			get {
				Vector3 v;
				do {
					v = new Vector3 (Range (-1f, 1f), Range (-1f, 1f), Range (-1f, 1f));
				} while (v.x * v.x + v.y * v.y + v.z * v.z > 1);
				return v;
			}
		}
	}

	/// <summary>
	/// Kept for the run only.
	/// </summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key) {
			return ints.TryGetValue (key, out var value) ? value : 0;
		}

		public static void SetInt (string key, int value) {
			ints [key] = value;
		}

		public static void DeleteAll () {
			ints.Clear ();
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, WP8Player }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate = -1;
		/// <summary>
		/// Set by Quit; the host ends the run and Engine runs no more frames.
		/// </summary>
		public static bool hasQuit;

		public static void Quit () {
			hasQuit = true;
		}

		/// <summary>
		/// The scene of that name is built at the end of the frame.
		/// </summary>
		public static void LoadLevel (string name) {
			Engine.next = name;
		}
	}

	public static class QualitySettings {
		public static int vSyncCount;
	}

	public enum KeyCode { Escape, Menu }

	public enum TouchPhase { Began, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase;
		public Vector3 position;
	}

	/// <summary>
	/// The host sets what happens in a frame; Engine clears it when the frame ends.
	/// </summary>
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseDown, mouseUp;
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode> ();
		public static readonly List<Touch> touches = new List<Touch> ();

		public static bool GetMouseButtonDown (int button) => button == 0 && mouseDown;
		public static bool GetMouseButtonUp (int button) => button == 0 && mouseUp;
		public static bool GetKeyDown (KeyCode key) => keysDown.Contains (key);
		public static int touchCount => touches.Count;
		public static Touch GetTouch (int index) => touches [index];
	}

	/// <summary>
	/// Orthographic only: orthographicSize is half the screen's height in world units.
	/// </summary>
	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public int pixelWidth, pixelHeight;

		public static Camera main => GameObject.FindGameObjectsWithTag ("MainCamera").Select (o => o.GetComponent<Camera> ()).FirstOrDefault (c => c != null);

		public Vector3 ScreenToWorldPoint (Vector3 position) {
			float height = orthographicSize, width = height * pixelWidth / pixelHeight;
			var centre = transform.position;
			return new Vector3 (centre.x + (2 * position.x / pixelWidth - 1) * width, centre.y + (2 * position.y / pixelHeight - 1) * height, centre.z + position.z);
		}

		public Ray ScreenPointToRay (Vector3 position) {
			return new Ray (ScreenToWorldPoint (new Vector3 (position.x, position.y)), new Vector3 (0, 0, 1));
		}
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit {
		public Transform transform;
		public float distance;
	}

	/// <summary>
	/// A 3D box centred on its object, seen by Physics.Raycast.
	/// </summary>
	public class BoxCollider : Component {
		public Vector3 size = new Vector3 (1, 1, 1);
	}

	/// <summary>
	/// A 2D trigger box (x and y of size) centred on its object; Engine sends the trigger messages.
	/// </summary>
	public class Collider2D : Component {
		public Vector3 size = new Vector3 (1, 1);
	}

	public static class Physics {
		/// <summary>
		/// Nearest box collider of a live object that the ray meets within maxDistance.
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = default;
			foreach (var o in Engine.objects.Where (o => o.live)) {
				var box = o.GetComponent<BoxCollider> ();
				if (box == null) {
					continue;
				}
				float near = 0, far = maxDistance;
				for (int i = 0; i < 3; i++) {
					float from = o.transform.position [i] - box.size [i] / 2 - ray.origin [i], to = from + box.size [i], d = ray.direction [i];
					if (d == 0) {
						far = from > 0 || to < 0 ? -1 : far;
					} else {
						near = Math.Max (near, Math.Min (from / d, to / d));
						far = Math.Min (far, Math.Max (from / d, to / d));
					}
				}
				if (near <= far && (hitInfo.transform == null || near < hitInfo.distance)) {
					hitInfo = new RaycastHit { transform = o.transform, distance = near };
				}
			}
			return hitInfo.transform != null;
		}
	}

	/// <summary>
	/// A named placeholder: there is no art.
	/// </summary>
	public class Sprite : Object {
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Color32 color = new Color32 (255, 255, 255, 255);
	}

	/// <summary>
	/// A named placeholder: there are no sound files.
	/// </summary>
	public class AudioClip : Object {
	}

	/// <summary>
	/// The speaker's stand-in: each sound started or stopped is a console line naming the clip.
	/// </summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play () {
			isPlaying = true;
			Speaker ("play", clip);
		}

		public void Stop () {
			if (isPlaying) {
				Speaker ("stop", clip);
			}
			isPlaying = false;
		}

		public void PlayOneShot (AudioClip clip, float volumeScale) {
			Speaker ("play", clip);
		}

		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) {
			Speaker ("play", clip);
		}

		static void Speaker (string what, AudioClip clip) {
			Console.WriteLine ("sound: " + what + " " + clip.name);
		}
	}
}
