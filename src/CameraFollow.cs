using UnityEngine;

public class CameraFollow : MonoBehaviour {
	public GameObject target;
	public Vector3 distance;


	// Update is called once per frame
	void Update () {
		// The offset is in world space, so the target's rotation does not swing the camera.
		transform.position = target.transform.position + distance;
	}
}
