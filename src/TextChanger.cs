/*
 * Picks a caption each frame from the band that the ball's totalLength falls in. It shows the
 * textbox whenever the caption changes and hides it after that band's duration in seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextChanger : MonoBehaviour {
	public BallController ball;

	string sentence;
	public Text textObj;

	public GameObject textbox;

	float duration;
	float lastChange;

	void Update () {
		float length = ball.totalLength;
		if (length < 80) {
			sentence = "Benjamin, I'm nearly out of yarn. Could you gather some for me?";
			// A duration of -1 keeps the box shown until the band changes.
			duration = -1;
		} else if (length < 500) {
			sentence = "Beautiful day, isn't it? A good day to relax and take it slow.";
			duration = 5;
		} else if (length < 1000) {
			sentence = "I do love the sounds of nature. The whistling of the wind, the crashing of the waves, the birdsong...";
			duration = 15;
		} else if (length < 1500) {
			sentence = "I will make us the greatest rainbow with these strings";
			duration = 10;
		} else if (length < 2000) {
			sentence = "The ball is growing quickly. Thank you!";
			duration = 10;
		} else {
			sentence = "This should be enough yarn. I can always use more, but let me know when you want to take a break.";
			duration = -1;
		}


		// lastChange records when a new caption appears; for example, at a length of 600 the box
		// hides 15 seconds later.
		if (textObj.text != sentence) {
			textbox.SetActive (true);
			textObj.text = sentence;
			lastChange = Time.time;
		} else if (duration != -1 && Time.time > lastChange + duration) {
			textbox.SetActive (false);
		}

		textObj.text = sentence;
	}
}
