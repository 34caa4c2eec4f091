/*
 * Runs the ending. Once the ball holds minLength of yarn, this object's mesh appears, and a Player
 * entering its trigger starts ending. The screen fades to black while the player stays within 1.5
 * units. theEnd then trims the ball, seats the player and starts the rainbow, the overlay fades
 * back, and the end canvas shows after the rainbow's duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class endGame : MonoBehaviour {
	public float minLength;

	public BallController ball;

	public GameObject player;

	public GameObject light_;

	public Rainbow rainbow;

	public GameObject endCanvas;

	public Text pinkTextbox;

	public GameObject textchanger;

	float rainbowFinished;

	public Image overlay;

	/// <summary>
	/// Stays -1 until the blackout completes; ten seconds after that, Update forces the overlay
	/// transparent.
	/// </summary>
	float blackoutTime = -1;

	bool ended;

	bool endingStarted;

	void Update() {
		if (ball.totalLength >= minLength && !ended) {
			GetComponent<MeshRenderer> ().enabled = true;
		}

		if (blackoutTime != -1 && Time.time - blackoutTime > 10) {
			Color c = overlay.color;
			c.a = 0;
			overlay.color = c;
		}
	}

	void OnTriggerEnter(Collider other) {
		// Needs a Player-tagged collider, enough yarn, and a trigger collider on this object. Walking
		// in again while the ending runs starts no second one.
		if (!ended && !endingStarted && other.gameObject.tag == "Player" && ball.totalLength >= minLength) {
			endingStarted = true;
			StartCoroutine (ending ());
		}
	}

	IEnumerator ending() {
		Color c = overlay.color;
		while (overlay.color.a < 0.99f && !ended) {
			if (Vector3.Distance (player.transform.position, transform.position) < 1.5f) {
				// At 0.002 per fixed step, going from clear to 0.99 takes about 495 steps;
				// stepping away resets the overlay to clear.
				c.a += 0.002f;
				overlay.color = c;
			} else {
				c.a = 0;
				overlay.color = c;
			}
			yield return new WaitForFixedUpdate ();
		}
		blackoutTime = Time.time;
		theEnd ();
		while (overlay.color.a > 0) {
			c.a -= 0.01f;
			overlay.color = c;
			yield return new WaitForFixedUpdate ();
		}
		while (rainbowFinished > Time.time) {
			yield return new WaitForFixedUpdate ();
		}
		endCanvas.SetActive (true);
		pinkTextbox.text = "Thanks for your help!\n[press alt-f4 to exit or stay around to play some more]";

	}

	void theEnd() {
		ended = true;
		GetComponent<MeshRenderer> ().enabled = false;
		GetComponent<CapsuleCollider> ().enabled = false;
		player.transform.rotation = Quaternion.identity;
		player.transform.position = new Vector3 (transform.position.x, .7f, transform.position.z);

		// surplus is the yarn above minLength. Strands are dropped from the last child backward
		// until the running total reaches it.
		float surplus = ball.totalLength - minLength;
		float traversed = ball.totalLength;


		// Sized for every child except one, the child named Shade.
		Transform[] strands = new Transform[ball.transform.childCount - 1];
		int i = 0;
		foreach (Transform child in ball.transform) {
			if (child.name == "Shade") {
				continue;
			}
			strands[i++] = child;
		}

		float radius = .1f;

		// For example, a total of 2500 and a minLength of 2000 give a surplus of 500. The newest
		// strands are removed until the remaining ones total 500 or less, and the kept strands
		// rebuild the radius from 0.1 using addYarn's growth rule.
		for (i = strands.Length - 1; i >= 0; i--) {
			if (traversed > surplus) {
				traversed -= strands [i].GetComponent<Yarn> ().length;
				DestroyImmediate(strands [i].gameObject);
				strands[i] = null;
			} else {
				float curlength = strands [i].GetComponent<Yarn> ().length;
				radius += ((curlength / ball.stringDivisions) / radius) * .01f;
			}
		}
		ball.radius = radius;
		ball.UpdateCollider ();

		light_.transform.rotation = Quaternion.Euler (new Vector3 (30, 180, 0));
		rainbow.makeRainbow ();
		// ending waits until this time before it shows the end canvas.
		rainbowFinished = Time.time + rainbow.duration;
		textchanger.SetActive (false);
		pinkTextbox.text = "Stay here and watch with me a while.";
	}
}
