/*
 * Drives the player each physics step. Mouse X turns the body, mouse Y pitches the main camera
 * between minLookVer and maxLookVer, and the movement axes push the body along its facing. Forward
 * or back input rocks the model from side to side; otherwise the roll settles to zero. Falling
 * below -100 puts the body back at a fixed point.
 */
using UnityEngine;

public class movementControl : MonoBehaviour {
	public float fwdSpeed;
	public float sideSpeed;
	public float turnSpeed;

	public float lookHor;
	public float lookVer;

	public float maxLookVer;
	public float minLookVer;
	public GameObject model;
	public float waddleSpeed;
	public float waddleMax;

	bool waddleDir = true;

	public void FixedUpdate () {

		transform.Rotate (0, Input.GetAxis ("Mouse X") * lookHor, 0);
		Camera.main.transform.Rotate (Input.GetAxis ("Mouse Y") * -lookVer, 0, 0);


		// Euler x reads 0–360, so looking above level shows as over 180 and is clamped to
		// minLookVer.
		if (Camera.main.transform.localRotation.eulerAngles.x < minLookVer || Camera.main.transform.localRotation.eulerAngles.x > 180) {
			Camera.main.transform.localRotation = Quaternion.Euler (minLookVer, 0, 0);
		} else if (Camera.main.transform.localRotation.eulerAngles.x > maxLookVer) {
			Camera.main.transform.localRotation = Quaternion.Euler (maxLookVer, 0, 0);
		}

		Vector3 adj = new Vector3 (Input.GetAxis ("Horizontal"), 0, Input.GetAxis ("Vertical"));
		// Only forward or back input waddles; strafing alone does not.
		bool moving = adj.z > 0.1f || adj.z < -0.1f;
		adj.x *= sideSpeed;
		adj.z *= fwdSpeed;

		// Input is turned into the body's facing; speeds are distances per physics step.
		adj = transform.rotation * adj;

		transform.position += adj;

		if (moving) {
			if (waddleDir) {
				model.transform.Rotate(0, 0, waddleSpeed);
				if (model.transform.rotation.eulerAngles.z < 180) {
					if (model.transform.rotation.eulerAngles.z > waddleMax) {
						waddleDir = false;
					}
				}
			} else {
				model.transform.Rotate (0, 0, -waddleSpeed);
				if (model.transform.rotation.eulerAngles.z > 180) {
					if (model.transform.rotation.eulerAngles.z < 360 - waddleMax) {
						waddleDir = true;
					}
				}
			}
		} else if (model.transform.rotation.eulerAngles.z != 0) {
			if (model.transform.rotation.eulerAngles.z < 180) {
				model.transform.Rotate (0, 0, -waddleSpeed);
				// Crossing zero wraps the roll past 180, which the snap to identity catches.
				if (model.transform.rotation.eulerAngles.z > 180) {
					model.transform.rotation = Quaternion.identity;
				}
			} else if (model.transform.rotation.eulerAngles.z > 180) {
				model.transform.Rotate (0, 0, waddleSpeed);
				if (model.transform.rotation.eulerAngles.z < 180) {
					model.transform.rotation = Quaternion.identity;
				}
			}
		}

		Vector3 yawKeeper = model.transform.localRotation.eulerAngles;
		yawKeeper.y = 0;
		model.transform.localRotation = Quaternion.Euler (yawKeeper);

		if (transform.position.y < -100) {
			transform.position = new Vector3 (0, 10, 10);
		}
	}
}
