/*
 * Gives the model idle motions. Every delay seconds a coroutine may set a wiggle or spin flag, and
 * FixedUpdate turns the model one degree per step while a flag is set. With neither flag set, all
 * angles ease back to rest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class idle : MonoBehaviour {

	public float delay;
	bool wiggle, spin, walk;

	// Use this for initialization
	void Start () {
		StartCoroutine (pickAction ());
	}

	IEnumerator pickAction() {
		while (true) {
			yield return new WaitForSeconds (delay);
			// Rolls 0–99: 0–19 wiggle, 20–29 spin, 30–34 set walk, and the rest pick nothing.
			int actionID = Random.Range (0, 100);
			if (actionID < 20) {
				wiggle = true;
				Debug.Log ("wiggling");
			} else if (actionID < 30) {
				spin = true;
				Debug.Log ("spinning");
			} else if (actionID < 35) {
				walk = true;
				Debug.Log ("walking");
			}
		}
	}

	void FixedUpdate() {
		if (wiggle) {
			transform.Rotate (new Vector3 (0, 0, 1));
			if (transform.rotation.eulerAngles.z > 20 ) {
				if (transform.rotation.eulerAngles.z < 180) {
					wiggle = false;
				}
			}
		} else if (transform.rotation.eulerAngles.z > 0) {
			if (transform.rotation.eulerAngles.z < 180) {
				transform.Rotate (new Vector3 (0, 0, -1));
			}
		}
		if (spin) {
			transform.Rotate (new Vector3 (0, 1, 0));
			// Spin ends when yaw lands in the one-degree window around 214, the resting heading.
			if (transform.rotation.eulerAngles.y > 213.9f) {
				if (transform.rotation.eulerAngles.y < 214.9f) {
					spin = false;
				}
			}
		}
		if (walk) {
		}

		if (!spin && !wiggle) {
			Vector3 rot = transform.rotation.eulerAngles;
			rot.x = decay (rot.x);
			// Yaw settles toward 214, the resting heading, rather than 0. The offset from it is
			// wrapped into 0–360, the range decay reads, so yaw below 214 eases too.
			rot.y = decay ((rot.y - 214 + 360) % 360) + 214;
			rot.z = decay (rot.z);
			transform.rotation = Quaternion.Euler (rot);
		}

	}

	float decay(float angle) {
		// Angles step one degree toward 0 or 360, whichever is nearer: 90 gives 89, 300 gives 301,
		// and 359 gives 0.
		if (angle < 1.1f || angle > 358.9f ) {
			angle = 0;
		} else if (angle < 180) {
			angle --;
		} else if (angle >= 180) {
			angle ++;
		}
		return angle;
	}

}
