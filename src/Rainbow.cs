/*
 * Builds a rainbow of concentric half-circle strands, one LineRenderer child per ring, and
 * animates them unrolling. makeRainbow fills a target path and a current-position array for each
 * ring. The step coroutine then moves the current points along those paths each fixed step, until
 * ring 0's head has passed every vertex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rainbow : MonoBehaviour {
	public float innerRadius;
	public float outerRadius;
	public Material[] colors;
	public int ringsPerColor;
	public float duration;

	public int vertexCount;

	float anglePerVertex;
	float spacing;

	GameObject[] yarns;

	Vector3[][] paths;
	Vector3[][] positions;
	float[] speeds;

	int reachedVertex;

	public void makeRainbow() {
		// Spreading PI over vertexCount-1 gaps puts the first vertex at angle 0 and the last at
		// PI, so each ring is a half circle.
		anglePerVertex = Mathf.PI / (vertexCount - 1);
		spacing = (outerRadius - innerRadius) / (colors.Length * ringsPerColor);

		int rings = colors.Length * ringsPerColor;
		yarns = new GameObject[rings];
		paths = new Vector3[rings][];
		positions = new Vector3[rings][];
		speeds = new float[rings];

		for (int i = 0; i < colors.Length; i++) {
			for (int j = 0; j < ringsPerColor; j ++) {
				int index = i * ringsPerColor + j;
				yarns [index] = new GameObject ();
				GameObject yarn = yarns [index];
				yarn.transform.SetParent (transform);
				yarn.transform.localPosition = Vector3.zero;
				yarn.transform.localRotation = Quaternion.identity;
				LineRenderer lRend = yarn.AddComponent<LineRenderer> ();
				lRend.material = colors [i];
				lRend.SetWidth (0.1f, 0.1f);
				lRend.SetVertexCount (vertexCount);

				paths [index] = new Vector3[vertexCount];
				positions [index] = new Vector3[vertexCount];


				float radius = spacing * index + innerRadius;
				for (int x = 0; x < vertexCount; x++) {
					float angle = anglePerVertex * x;
					paths [index] [x] = new Vector3 (Mathf.Sin (angle) * radius, Mathf.Cos (angle) * radius, 0);
					// Every current point starts stacked on the path's first vertex, so each line
					// begins collapsed.
					positions [index] [x] = paths [index] [0];
				}
		
				float length = pathLength (paths [index]);
				// Each ring covers its own length in duration*60 moves, so the wider outer rings
				// move faster and all rings arrive together.
				speeds [index] = length / (duration * 60);
			}
		}

		StartCoroutine (step ());

	}

	IEnumerator step() {
		while (reachedVertex < vertexCount - 1) {
			for (int i = 0; i < yarns.Length; i++) {
				GameObject yarn = yarns [i];
				LineRenderer lineRenderer = yarn.GetComponent<LineRenderer> ();
				for (int j = 0; j < reachedVertex + 1; j++) {
					// Point j chases vertex reachedVertex+1-j, so the head leads toward the newest
					// vertex and each later point trails one vertex behind it.
					positions [i] [j] = Vector3.MoveTowards (positions[i][j], paths [i] [reachedVertex + 1 - j], speeds [i]);
				}
				for (int j = 0; j < positions[i].Length; j++) {
					lineRenderer.SetPosition (j, yarn.transform.rotation * positions [i] [j] + yarn.transform.position);
				}
				float yarnLength = pathLength (positions [i]);
				lineRenderer.material.mainTextureScale = new Vector2 (yarnLength, 1);
			}

			// Progress is judged on ring 0's head alone, once it is within 0.5 units of the next
			// vertex.
			if (reached(positions[0][0], paths[0][reachedVertex + 1])) {
				reachedVertex ++;
			}

			yield return new WaitForFixedUpdate ();
		}
	}

	bool reached(Vector3 vertex, Vector3 destination)  {
		return Vector3.Distance (vertex, destination) < 0.5f;
	}

	float pathLength(Vector3[] path) {
		float result = 0;
		for (int i = 1; i < vertexCount; i ++) {
			result += Vector3.Distance (path [i], path [i - 1]);
		}
		return result;
	}
}
