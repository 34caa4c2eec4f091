/*
 * Shows the ball's gathered yarn total each frame, to two decimal places.
 */
using UnityEngine;
using UnityEngine.UI;

public class YarnLengthListener : MonoBehaviour {

	public Text textField;

	public BallController ball;

	float length;

	void Update() {
		length = ball.totalLength;
		textField.text = string.Format("You gathered {0:0.00} cm of yarn.", length);
	}


}
