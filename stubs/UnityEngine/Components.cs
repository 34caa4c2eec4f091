// A plain stand-in for Unity's engine, written from the calls in src/: the components, input, cursor,
// raycast and yield instructions that the scripts use. It is not Unity; nothing is drawn.
using System;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine {
	public class Material : Object {
		public Vector2 mainTextureScale = new Vector2 (1, 1);
	}

	public class MeshRenderer : Component {
		public bool enabled = true;
	}

	public class LineRenderer : Component {
		public Material material;
		public bool useWorldSpace = true;
		public float startWidth, endWidth;
		Vector3[] points = new Vector3[0];

		public void SetWidth (float start, float end) {
			startWidth = start;
			endWidth = end;
		}

		public void SetVertexCount (int count) { Array.Resize (ref points, count); }

		public void SetPosition (int index, Vector3 position) { points [index] = position; }

		/// <summary>Host-side: the points kept for the screen and the tests.</summary>
		public int positionCount { get { return points.Length; } }

		/// <summary>Host-side.</summary>
		public Vector3 GetPosition (int index) { return points [index]; }
	}

	/// <summary>Every collider is taken as a sphere of its radius around its transform's position.</summary>
	public abstract class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		internal abstract float reach { get; }
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;

		internal override float reach { get { return radius; } }
	}

	public class CapsuleCollider : Collider {
		public float radius = 0.5f;

		internal override float reach { get { return radius; } }
	}

	public class Camera : Behaviour {
		/// <summary>The Camera of the active object tagged MainCamera.</summary>
		public static Camera main {
			get {
				GameObject g = GameObject.FindWithTag ("MainCamera");
				return g == null ? null : g.GetComponent<Camera> ();
			}
		}
	}

	public enum CursorLockMode { None, Locked, Confined }

	public static class Cursor {
		public static bool visible = true;
		public static CursorLockMode lockState;
	}

	public static class Input {
		internal static Dictionary<string, float> axes = new Dictionary<string, float> ();

		/// <summary>The value the host set for that axis, else 0.</summary>
		public static float GetAxis (string axisName) {
			float value;
			return axes.TryGetValue (axisName, out value) ? value : 0;
		}

		/// <summary>Host-side.</summary>
		public static void SetAxis (string axisName, float value) { axes [axisName] = value; }
	}

	public struct RaycastHit {
		public Vector3 point;
	}

	public static class Physics {
		/// <summary>The nearest enabled collider in front of the ray.</summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit ();
			N.Vector3 d = N.Vector3.Normalize (direction.n);
			float nearest = float.PositiveInfinity;
			foreach (Collider c in Engine.Colliders ()) {
				N.Vector3 fromCenter = origin.n - c.transform.position.n;
				float along = N.Vector3.Dot (fromCenter, d);
				float square = along * along - fromCenter.LengthSquared () + c.reach * c.reach;
				float distance = square < 0 ? -1 : -along - (float)Math.Sqrt (square);
				if (distance >= 0 && distance < nearest) {
					nearest = distance;
					hitInfo.point = new Vector3 (origin.n + d * distance);
				}
			}
			return nearest < float.PositiveInfinity;
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class WaitForFixedUpdate { }
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}

	public class Image : Component {
		public Color color = new Color (1, 1, 1, 1);
	}
}
