// The host's part: builds the scene, reads typed commands from standard input, runs the player loop
// and prints the screen after each command.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	const string Usage = "usage: FRAMES [HORIZONTAL VERTICAL MOUSEX MOUSEY], e.g. '50 0 1' walks forward for 50 steps of 0.02 s";
	static readonly string[] Axes = { "Horizontal", "Vertical", "Mouse X", "Mouse Y" };

	public static void Main () {
		// Invariant culture makes the number parsing below and the 0.00 formats in Screen use a
		// dot as the decimal separator on any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scene scene = new Scene ();
		Console.WriteLine (Usage);
		string line;
		while ((line = Console.ReadLine ()) != null) {
			// A null separator array splits on whitespace, and dropping empty entries lets words
			// be separated by several spaces.
			string[] words = line.Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
			int frames = 0;
			float[] axes = new float[Axes.Length];
			// One to five words are accepted: '50 0 1' gives 50 frames, Horizontal 0 and Vertical
			// 1, and the mouse axes stay 0; a negative or non-integer frame count prints the
			// usage.
			bool read = words.Length >= 1 && words.Length <= 1 + Axes.Length && int.TryParse (words [0], out frames) && frames >= 0;
			for (int i = 1; read && i < words.Length; i++) {
				read = float.TryParse (words [i], out axes [i - 1]);
			}
			if (!read) {
				Console.WriteLine (Usage);
				continue;
			}
			// All four axes are set on every command, so an axis left out is reset to 0 instead of
			// keeping its last value.
			for (int i = 0; i < Axes.Length; i++) {
				Input.SetAxis (Axes [i], axes [i]);
			}
			for (int i = 0; i < frames; i++) {
				Engine.Step ();
			}
			Console.Write (Screen (scene));
		}
	}

	static string Screen (Scene scene) {
		StringBuilder screen = new StringBuilder ();
		Transform player = scene.player.transform;
		screen.AppendFormat ("time {0:0.00} s, player at {1} heading {2:0}, ball radius {3:0.000}\n", Time.time, player.position, player.rotation.eulerAngles.y, scene.ball.GetComponent<BallController> ().radius);
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text> ()) {
			screen.AppendFormat ("{0}: {1}\n", text.name, text.text);
		}
		Color overlay = scene.overlay.GetComponent<Image> ().color;
		if (overlay.a > 0) {
			screen.AppendFormat ("overlay: {0:0.00}\n", overlay.a);
		}
		screen.Append ("shown:");
		foreach (MeshRenderer mesh in UnityEngine.Object.FindObjectsOfType<MeshRenderer> ()) {
			if (mesh.enabled) {
				screen.Append (" " + mesh.name);
			}
		}
		screen.Append ("\n");
		// The break makes this print only the first ring, and nothing while the rainbow has no
		// rings yet.
		foreach (Transform ring in scene.rainbow.transform) {
			screen.AppendFormat ("rainbow: {0} rings, the first reaching {1}\n", scene.rainbow.transform.childCount, ring.GetComponent<LineRenderer> ().GetPosition (0));
			break;
		}
		return screen.ToString ();
	}
}
