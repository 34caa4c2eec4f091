/*
 * Scatters yarn strands over the ground. Start rolls a yarnDensity-percent chance on each cell of
 * a 2width by 2length grid around this object, and FixedUpdate can add more strands at random
 * spots. generateYarn builds each strand as a random walk of segments and drops every vertex onto
 * the surface below.
 */
using UnityEngine;

public class SpawnYarn : MonoBehaviour {
	public GameObject yarnPrefab;
	public Material[] colors;
	public int width;
	public int length;

	public int minSectors;
	public int maxSectors;

	public float minSectorLength;
	public float maxSectorLength;
	
	public float maxHorizontalTilt;
	
	public int yarnDensity;
	
	public float height;
	public bool respawn;

	// Use this for initialization
	public void Start () {
		for (int i = -width; i < width; i ++) {
			for (int j = -length; j < length; j ++) {
				if (Random.Range(0, 100) < yarnDensity) {
					generateYarn (i + transform.position.x, j + transform.position.z);
				}
			}
		}
	}

	void FixedUpdate() {
		// With respawn on, each physics step spawns one strand with a chance of yarnDensity in
		// 60000.
		if (respawn && Random.Range(0, 60000) < yarnDensity) {
			float i = Random.Range(-width * 1.0f, width * 1.0f);
			float j = Random.Range(-length * 1.0f, length * 1.0f);
			generateYarn (i + transform.position.x, j + transform.position.z);
		}
	}

	public void generateYarn(float x, float z) {
		GameObject yarn = Instantiate (yarnPrefab, Vector3.zero, Quaternion.identity);
		Yarn script = yarn.GetComponent<Yarn> ();
		LineRenderer lRender = yarn.GetComponent<LineRenderer> ();
		lRender.material = colors [Random.Range (0, colors.Length)];

		script.reset ();

		// The int overload of Random.Range excludes its upper bound, so the +1 lets maxSectors be
		// picked.
		int numSectors = Random.Range (minSectors, maxSectors + 1);

		Vector3[] vertices = new Vector3[numSectors + 1];

		vertices [0] = projectToSurface (new Vector2 (x, z));

		float angle = Random.Range (0, 6.29f);
		float r = Random.Range (minSectorLength, maxSectorLength);


		vertices [1] = projectToSurface (new Vector2 (x + Mathf.Cos (angle) * r, z + Mathf.Sin (angle) * r));
		if (numSectors >= 2) {
			for (int i = 2; i < vertices.Length; i++) {
				r = Random.Range (minSectorLength, maxSectorLength);
				// Each segment's heading differs from the previous one by at most
				// maxHorizontalTilt.
				angle = Random.Range (angle - maxHorizontalTilt, angle + maxHorizontalTilt);
				vertices [i] = projectToSurface (new Vector2 (vertices [i - 1].x + Mathf.Cos (angle) * r, vertices [i - 1].z + Mathf.Sin (angle) * r));
			}
		}
		foreach (Vector3 vertex in vertices) {
			script.addVertex (vertex);
		}

	}

	Vector3 projectToSurface(Vector2 pos) {
		RaycastHit hit;
		// Casts from height 100 straight down; on a miss, the vertex is placed at height above y
		// 0.
		if (Physics.Raycast (new Vector3(pos.x, 100, pos.y), new Vector3(pos.x, -100, pos.y) - new Vector3(pos.x, 100, pos.y), out hit)) {
			Vector3 surfacePos = hit.point;
			surfacePos.y += height;
			return surfacePos;
		}
		return new Vector3 (pos.x, height, pos.y);
	}
}
