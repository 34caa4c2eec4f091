using UnityEngine;

public class GameController : MonoBehaviour {
	public BallController bContrlr;
	public GameObject yarn;
	// Use this for initialization
	void Start () {
		// The ball starts with 20 strands. Touch marks each as collected and coiled, so it skips
		// pickup.
		for (int i = 0; i < 20; i ++) {
			GameObject y = Instantiate (yarn);
			y.GetComponent<Yarn> ().touch ();
			bContrlr.addYarn (y.GetComponent<Yarn> ());
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Reapplied every frame so the cursor stays hidden and locked.
		Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Locked;
	}
}
