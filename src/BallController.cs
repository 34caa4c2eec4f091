/*
 * Coils picked-up yarn into a growing ball. addYarn lays each strand's points on a circle at the
 * current radius, parents the strand here with a random spin, grows the radius and adds the
 * strand's length to totalLength, which other scripts read for progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallController : MonoBehaviour {
	public float radius;
	public int stringDivisions;
	public SphereCollider sCollider;
	public GameObject shading;
	float lastAdd;
	public float addDelay;
	public float totalLength;

	// Use this for initialization
	void Start () {
		sCollider = GetComponent<SphereCollider> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public IEnumerator delayAdd(Yarn yarn, float delay) {
		yield return new WaitForSeconds (delay);
		addYarn (yarn);
	}

	public void addYarn(Yarn yarn) {
		// Calls that come closer than addDelay apart are retried after addDelay, and the retry
		// goes through this same check.
		if (Time.time < lastAdd + addDelay) {
			StartCoroutine (delayAdd (yarn, addDelay));
			return;
		}
		lastAdd = Time.time;

		// Growth shrinks as the ball grows: a length of 10 over 20 divisions is 0.5 per piece,
		// which adds 0.005 at radius 1.
		radius += ((yarn.length / stringDivisions) / radius) * .01f;

		float angle = (yarn.length / stringDivisions) / radius;

		yarn.reset ();
		for (int i = 0; i < stringDivisions; i ++) {
			yarn.addVertex (new Vector3 (Mathf.Sin (i * angle) * radius, Mathf.Cos (i * angle) * radius, 0));
		}

		yarn.transform.SetParent (transform);
		yarn.transform.localPosition = Vector3.zero;
		yarn.transform.Rotate(new Vector3(Random.Range(0, 359), Random.Range(0, 359), Random.Range(0, 359)));


		UpdateCollider ();
		totalLength += yarn.length;
	}

	public void UpdateCollider() {
		sCollider.radius = radius;
		transform.position = new Vector3 (0, radius, 0);
		shading.transform.localScale = new Vector3 (radius * 2 + .1f, radius * 2 + .1f, radius * 2 + .1f);
	}
}
