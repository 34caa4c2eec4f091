// A plain stand-in for Unity's engine, written from the calls in src/: objects, components and
// transforms. It is not Unity; members marked host-side are for play/ and the tests.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }

		public static GameObject Instantiate (GameObject original) {
			return Engine.Copy (original, original.transform.position, original.transform.rotation);
		}

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			return Engine.Copy (original, position, rotation);
		}

		/// <summary>
		/// Here the object only leaves the scene list and its parent, and stays usable; Unity
		/// destroys it, after which it compares equal to null.
		/// </summary>
		public static void DestroyImmediate (GameObject obj) {
			Engine.Remove (obj);
			obj.transform.SetParent (null);
		}

		/// <summary>Host-side: the components of type T on active objects of the scene.</summary>
		public static List<T> FindObjectsOfType<T> () where T : Component {
			List<T> found = new List<T> ();
			foreach (GameObject g in Engine.scene) {
				foreach (Component c in g.components) {
					if (c is T t && g.activeInHierarchy) {
						found.Add (t);
					}
				}
			}
			return found;
		}

		internal Object Clone () { return (Object)MemberwiseClone (); }
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		internal bool inScene = true;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;

		public Transform transform { get; private set; }

		public GameObject () : this ("New Game Object") { }

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.scene.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
		/// behaviours.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }

		public T AddComponent<T> () where T : Component, new() {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			// Awake runs here for any object in the scene, active or not; Unity delays it on an
			// inactive object until the object is first activated.
			if (inScene) {
				Engine.Awake (component);
			}
			return component;
		}

		public T GetComponent<T> () {
			foreach (Component c in components) {
				if (c is T found) {
					return found;
				}
			}
			return default (T);
		}

		public static GameObject FindWithTag (string tag) {
			return Engine.scene.Find (g => g.tag == tag && g.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		/// <summary>Runs the routine to its first yield at once; the player loop resumes it.</summary>
		public void StartCoroutine (IEnumerator routine) { Engine.Run (this, routine); }
	}

	/// <summary>World position = parent's position + parent's rotation * localPosition; scale is not
	/// passed on.</summary>
	public class Transform : Component, IEnumerable {
		internal Transform parent;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value; }
		}

		/// <summary>Keeps the world position and rotation.</summary>
		public void SetParent (Transform newParent) {
			Vector3 keptPosition = position;
			Quaternion keptRotation = rotation;
			if (parent != null) {
				parent.children.Remove (this);
			}
			parent = newParent;
			if (parent != null) {
				parent.children.Add (this);
			}
			position = keptPosition;
			rotation = keptRotation;
		}

		/// <summary>Turns about its own axes.</summary>
		public void Rotate (Vector3 eulers) { localRotation = localRotation * Quaternion.Euler (eulers); }

		public void Rotate (float x, float y, float z) { Rotate (new Vector3 (x, y, z)); }

		/// <summary>Turns +z toward the point, with world up.</summary>
		public void LookAt (Vector3 point) {
			Vector3 d = point - position;
			double level = System.Math.Sqrt (d.x * d.x + d.z * d.z);
			if (level == 0 && d.y == 0) {
				return;
			}
			rotation = Quaternion.Euler ((float)(-System.Math.Atan2 (d.y, level) * 180 / System.Math.PI), (float)(System.Math.Atan2 (d.x, d.z) * 180 / System.Math.PI), 0);
		}

		public int childCount { get { return children.Count; } }

		public IEnumerator GetEnumerator () { return children.ToArray ().GetEnumerator (); }
	}
}
