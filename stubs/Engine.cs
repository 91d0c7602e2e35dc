// Stand-in for the Unity engine's player loop, driven by the host: it builds the scenes that the
// host registered and runs frames of fixed steps, updates, coroutines and 2D triggers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		/// <summary>
		/// Scene builders by name: each makes the scene's objects with new GameObject.
		/// </summary>
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		public static readonly List<GameObject> objects = new List<GameObject> ();
		public static string scene;

		internal static string next;
		internal static readonly List<GameObject> dead = new List<GameObject> ();

		const float fixedStep = 0.02f, frameTime = 1f / 30;
		static double unstepped;
		static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)> ();
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		/// <summary>
		/// Drops the current scene, builds the named one and wakes all its objects.
		/// </summary>
		public static void Load (string name) {
			objects.ForEach (o => o.inScene = false);
			objects.Clear ();
			routines.Clear ();
			touching.Clear ();
			dead.Clear ();
			next = null;
			scene = name;
			scenes [name] ();
			objects.ToList ().ForEach (Awake);
		}

		/// <summary>
		/// One frame of 1/30 s: the fixed steps it holds, then Update, coroutines, destroys and a
		/// pending scene load. Input set for the frame is cleared at its end.
		/// </summary>
		public static void Frame () {
			if (Application.hasQuit) {
				return;
			}
			Time.time += frameTime;
			for (unstepped += frameTime; unstepped >= fixedStep; unstepped -= fixedStep) {
				Time.deltaTime = fixedStep;
				Each ("FixedUpdate");
				Triggers ();
			}
			Time.deltaTime = frameTime;
			Each ("Update");
			// Coroutines of objects gone or hidden, even by one resumed just before, are dropped.
			var due = routines.Where (r => Time.time >= r.at).ToArray ();
			routines.RemoveAll (r => Time.time >= r.at || !r.owner.gameObject.live);
			foreach (var r in due.Where (r => r.owner.gameObject.live)) {
				Resume (r.owner, r.routine);
			}
			foreach (var o in dead) {
				objects.Remove (o);
				o.inScene = false;
			}
			dead.Clear ();
			if (next != null) {
				Load (next);
			}
			Input.mouseDown = Input.mouseUp = false;
			Input.keysDown.Clear ();
			Input.touches.Clear ();
		}

		internal static void Awake (GameObject o) {
			foreach (var b in Behaviours (o)) {
				Send (b, "Awake");
			}
		}

		/// <summary>
		/// Runs the coroutine to its next yield and schedules the rest.
		/// </summary>
		internal static void Resume (MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext ()) {
				routines.Add ((owner, routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
			}
		}

		/// <summary>
		/// Calls the script's method of that name, private or public, if it has one and is live.
		/// </summary>
		internal static void Send (MonoBehaviour b, string message, params object[] args) {
			if (!b.live) {
				return;
			}
			var key = (b.GetType (), message);
			if (!methods.TryGetValue (key, out var method)) {
				methods [key] = method = key.Item1.GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			method?.Invoke (b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		static MonoBehaviour[] Behaviours (GameObject o) {
			return o.components.OfType<MonoBehaviour> ().ToArray ();
		}

		/// <summary>
		/// Start for scripts that have not started, then the message to every live script.
		/// </summary>
		static void Each (string message) {
			var all = objects.SelectMany (Behaviours).ToArray ();
			foreach (var b in all.Where (b => !b.started && b.live)) {
				b.started = true;
				Send (b, "Start");
			}
			foreach (var b in all) {
				Send (b, message);
			}
		}

		/// <summary>
		/// Enter on the step two boxes first overlap, Stay while they do, Exit when they part.
		/// </summary>
		static void Triggers () {
			var boxes = objects.Where (o => o.live).Select (o => o.GetComponent<Collider2D> ()).Where (c => c != null).ToArray ();
			for (int i = 0; i < boxes.Length; i++) {
				for (int j = i + 1; j < boxes.Length; j++) {
					Collider2D a = boxes [i], b = boxes [j];
					if (!a.gameObject.live || !b.gameObject.live) {
						continue;
					}
					Vector3 p = a.transform.position, q = b.transform.position;
					bool overlap = Math.Abs (p.x - q.x) * 2 < a.size.x + b.size.x && Math.Abs (p.y - q.y) * 2 < a.size.y + b.size.y;
					string message = overlap ? (touching.Add ((a, b)) ? "OnTriggerEnter2D" : "OnTriggerStay2D")
						: touching.Remove ((a, b)) ? "OnTriggerExit2D" : null;
					if (message == null) {
						continue;
					}
					foreach (var s in Behaviours (a.gameObject)) {
						Send (s, message, b);
					}
					foreach (var s in Behaviours (b.gameObject)) {
						Send (s, message, a);
					}
				}
			}
		}
	}
}
