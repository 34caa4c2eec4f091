/*
 * Tracks one strand's life. It lies still (unmoved) until the player comes within pickupDistance
 * of either end, then flies to the player and trails behind. Near the ball it flies in and is
 * coiled by BallController.addYarn. Update switches states by distance, and FixedUpdate moves the
 * points and redraws the line.
 */
using System.Collections.Generic;
using UnityEngine;

public class Yarn : MonoBehaviour {
	/// <summary>
	/// Sum of segment lengths; recomputed on addVertex and while unmoved, then held fixed while the
	/// strand trails.
	/// </summary>
	public float length;
	public float width;

	public List<Vector3> positions;
	public LineRenderer lineRenderer;

	public GameObject player;
	public BallController ball;

	public float speed;

	public float pickupDistance;
	public float dropoffDistance;

	Transform destination;
	public bool flying;
	public bool unmoved;
	public bool coiled;
	public bool coiling;

	public void Awake() {
		unmoved = true;
	}

	// Use this for initialization
	public void Start () {
		lineRenderer = gameObject.GetComponent<LineRenderer> ();
		player = GameObject.FindWithTag ("Player");
		ball = GameObject.FindWithTag ("Ball").GetComponent<BallController> ();

		updateLength ();
		updateLine ();
	}

	public void addVertex(Vector3 vertex) {
		positions.Add (vertex);
		lineRenderer.SetVertexCount (positions.Count);

		updateLength ();
		updateLine ();
	}

	public void reset() {
		positions = new List<Vector3> ();
		lineRenderer.SetVertexCount (0);
	}

	public void updateLine() {
		lineRenderer.useWorldSpace = false;
		lineRenderer.SetWidth (width, width);
		lineRenderer.SetVertexCount (positions.Count);
		for (int i = 0; i < positions.Count; i ++) {
			lineRenderer.SetPosition (i, positions [i]);
		}
		if (positions.Count >= 2) {
			// Tiles the texture length times along the line.
			lineRenderer.material.mainTextureScale = new Vector2(length, 1);
		}
	}

	public void updateLength() {
		if (positions.Count <= 1) {
			length = 0;
			return;
		}
		length = 0;
		for (int i = 1; i < positions.Count; i ++) {
			length += Vector3.Distance (positions [i], positions [i - 1]);
		}
	}

	public void FixedUpdate() {
		Vector3 dest;
		if (flying) {
			dest = destination.position;
			// Runs from tail to head, so each point moves toward where its predecessor was before
			// this step.
			for (int i = positions.Count - 1; i > 0; i --) {
				positions [i] = Vector3.MoveTowards (positions [i], positions [i - 1], speed);
			}
			positions [0] = Vector3.MoveTowards (positions [0], dest, speed);
			// Within 0.1 of the destination, the head snaps onto it and flying ends.
			if (Vector3.Distance(positions[0], dest) < 0.1f) {
				positions [0] = dest;
				flying = false;
			}
		} else if (unmoved) {
			updateLength ();
		} else if (coiling) {
			// Keeps the strand flying until the tail reaches the ball. addYarn then rebuilds its
			// points, and flying stops so the coil is left as laid.
			flying = true;
			if (Vector3.Distance (positions [positions.Count - 1], destination.position) < 0.1f) {
				ball.addYarn (this);
				coiled = true;
				coiling = false;
				flying = false;
			}
		} else if (!coiled) {
			dest = destination.position;
			if (Vector3.Distance (positions [0], dest) > 0.1f) {
				positions [0] = Vector3.MoveTowards (positions [0], dest, speed);
			}
			for (int i = 1; i < positions.Count; i++) {
				// A point moves only when it is farther than length/Count from its predecessor: a
				// length of 6 over 6 points leaves 1 unit of slack.
				if (Vector3.Distance (positions [i], positions [i - 1]) > length / positions.Count) {
					positions [i] = Vector3.MoveTowards (positions [i], positions [i - 1], speed);
				}
			}
		}
		updateLine ();
	}

	public void Update() {
		if (unmoved) {
			// Either end can trigger pickup; flyTo then reverses the list so the nearer end leads.
			if (Vector3.Distance (positions [0], player.transform.position) < pickupDistance || Vector3.Distance (positions [positions.Count - 1], player.transform.position) < pickupDistance) {
				flyTo (player.transform);
			}
		}
		// Dropoff is judged on the head, and only for a strand that was picked up and is not yet
		// at the ball.
		if (!unmoved && !coiled && !coiling && Vector3.Distance (positions [0], ball.transform.position) < dropoffDistance) {
			flyTo (ball.transform);
			coiling = true;
		}
	}

	public void flyTo(Transform destination) {
		if (Vector3.Distance (positions [0], destination.position) > Vector3.Distance (positions [positions.Count - 1], destination.position)) {
			positions.Reverse ();
		}
		this.destination = destination;
		flying = true;
		unmoved = false;
	}

	public void touch() {
		// Marks the strand as picked up and already coiled, so no state branch in Update or
		// FixedUpdate moves it; GameController relies on this for strands it gives straight to the
		// ball.
		unmoved = false;
		coiled = true;
	}
}
