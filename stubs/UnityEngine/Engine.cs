// A plain stand-in for Unity's engine, written from the calls in src/: host-side, the scene, the
// player loop with its messages, triggers and coroutines, and Instantiate's copy. It is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>Host-side: what play/ and the tests drive.</summary>
	public static class Engine {
		public const float fixedDeltaTime = 0.02f;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public int step;
			public float wake;
			public bool onFixedUpdate;
		}

		internal static List<GameObject> scene = new List<GameObject> ();
		static List<Routine> routines = new List<Routine> ();
		static HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)> ();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		static int steps;

		/// <summary>Empties the scene and resets the clock, input and cursor.</summary>
		public static void Reset () {
			scene.Clear ();
			routines.Clear ();
			overlapping.Clear ();
			Input.axes.Clear ();
			Cursor.visible = true;
			Cursor.lockState = CursorLockMode.None;
			steps = 0;
			Time.time = 0;
		}

		/// <summary>Takes the object and its children out of the scene: no messages, no FindWithTag;
		/// Instantiate copies it into the scene.</summary>
		public static GameObject Prefab (GameObject obj) {
			Remove (obj);
			return obj;
		}

		/// <summary>One fixed step of 0.02 s and one frame.</summary>
		public static void Step () {
			List<MonoBehaviour> fresh;
			while ((fresh = Behaviours (false)).Count > 0) {
				foreach (MonoBehaviour b in fresh) {
					if (Live (b) && !b.started) {
						b.started = true;
						Send (b, "Start");
					}
				}
			}
			Broadcast ("FixedUpdate");
			Triggers ();
			Resume (true);
			Broadcast ("Update");
			Resume (false);
			steps++;
			Time.time = (float)(steps * (double)fixedDeltaTime);
		}

		static bool Live (MonoBehaviour b) { return b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Behaviours (bool started) {
			return Object.FindObjectsOfType<MonoBehaviour> ().FindAll (b => b.enabled && b.started == started);
		}

		/// <summary>Sends the message to the started behaviours that are still live when their turn
		/// comes.</summary>
		static void Broadcast (string message) {
			foreach (MonoBehaviour b in Behaviours (true)) {
				if (Live (b)) {
					Send (b, message);
				}
			}
		}

		/// <summary>Messages are found by name, public or not.</summary>
		static void Send (MonoBehaviour b, string message, params object[] args) {
			MethodInfo method;
			if (!methods.TryGetValue ((b.GetType (), message), out method)) {
				method = methods [(b.GetType (), message)] = b.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			if (method != null) {
				method.Invoke (b, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}

		internal static void Awake (Component c) {
			if (c is MonoBehaviour b) {
				Send (b, "Awake");
			}
		}

		internal static List<Collider> Colliders () {
			return Object.FindObjectsOfType<Collider> ().FindAll (c => c.enabled);
		}

		/// <summary>OnTriggerEnter goes to both objects when a trigger's sphere begins to overlap
		/// another's.</summary>
		static void Triggers () {
			List<Collider> colliders = Colliders ();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			foreach (Collider trigger in colliders) {
				foreach (Collider other in colliders) {
					if (!trigger.isTrigger || other == trigger || Vector3.Distance (trigger.transform.position, other.transform.position) >= trigger.reach + other.reach) {
						continue;
					}
					now.Add ((trigger, other));
					if (!overlapping.Contains ((trigger, other))) {
						Message (trigger.gameObject, other);
						Message (other.gameObject, trigger);
					}
				}
			}
			overlapping = now;
		}

		static void Message (GameObject g, Collider other) {
			foreach (Component c in g.components.ToArray ()) {
				if (c is MonoBehaviour b && Live (b)) {
					Send (b, "OnTriggerEnter", other);
				}
			}
		}

		internal static void Run (MonoBehaviour owner, IEnumerator body) { Advance (new Routine { owner = owner, body = body }); }

		static void Advance (Routine r) {
			if (!r.body.MoveNext ()) {
				return;
			}
			WaitForSeconds seconds = r.body.Current as WaitForSeconds;
			r.step = steps;
			r.wake = seconds == null ? 0 : Time.time + seconds.seconds;
			r.onFixedUpdate = r.body.Current is WaitForFixedUpdate;
			routines.Add (r);
		}

		/// <summary>Resumes, in a later step than they yielded, the routines waiting on
		/// WaitForFixedUpdate, or else those on null or on WaitForSeconds whose time has come. Those of
		/// inactive objects stop.</summary>
		static void Resume (bool fixedUpdate) {
			foreach (Routine r in routines.ToArray ()) {
				GameObject g = r.owner.gameObject;
				if (!g.inScene || !g.activeInHierarchy) {
					routines.Remove (r);
				} else if (r.step < steps && r.onFixedUpdate == fixedUpdate && r.wake <= Time.time) {
					routines.Remove (r);
					Advance (r);
				}
			}
		}

		internal static void Remove (GameObject obj) {
			obj.inScene = false;
			scene.Remove (obj);
			foreach (Transform child in obj.transform) {
				Remove (child.gameObject);
			}
		}

		/// <summary>Copies the object with its children and components. A field that points into the
		/// original's hierarchy points at the copy's counterpart; a list or array is a new container.</summary>
		internal static GameObject Copy (GameObject original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> copies = new Dictionary<Object, Object> ();
			Collect (original, copies);
			foreach (Object copy in copies.Values) {
				for (Type t = copy.GetType (); t != null; t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						f.SetValue (copy, Counterpart (f.GetValue (copy), copies));
					}
				}
			}
			GameObject root = (GameObject)copies [original];
			root.name = original.name + "(Clone)";
			root.transform.parent = null;
			root.transform.localPosition = position;
			root.transform.localRotation = rotation;
			foreach (Object copy in copies.Values) {
				if (copy is GameObject g) {
					g.inScene = true;
					scene.Add (g);
				}
			}
			foreach (Object copy in copies.Values) {
				if (copy is MonoBehaviour b) {
					b.started = false;
					Awake (b);
				}
			}
			return root;
		}

		static void Collect (GameObject obj, Dictionary<Object, Object> copies) {
			copies [obj] = obj.Clone ();
			foreach (Component c in obj.components) {
				copies [c] = c.Clone ();
			}
			foreach (Transform child in obj.transform) {
				Collect (child.gameObject, copies);
			}
		}

		static object Counterpart (object value, Dictionary<Object, Object> copies) {
			Object copy;
			if (value is Object o && copies.TryGetValue (o, out copy)) {
				return copy;
			}
			if (!(value is IList items)) {
				return value;
			}
			IList container = value is Array array ? (IList)array.Clone () : (IList)Activator.CreateInstance (value.GetType (), value);
			for (int i = 0; i < container.Count; i++) {
				container [i] = Counterpart (container [i], copies);
			}
			return container;
		}
	}
}
