using UnityEngine;

public class FaceCamera : MonoBehaviour {


	// Update is called once per frame
	void Update () {
		// Turns the forward axis toward the main camera every frame. Needs a camera tagged
		// MainCamera.
		transform.LookAt (Camera.main.transform.position);
	}
}
