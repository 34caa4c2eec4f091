/*
 * Drives the game's scripts end to end through the stub engine and checks what they compute. xUnit
 * makes a new class instance for each test, so the field initializer builds a fresh Scene, whose
 * constructor resets the engine's static state. Each test sets axes and steps the player loop
 * through Run or RunUntil, then asserts on transforms, strand points and lengths, texts, colors
 * and active flags. Wound, Loose and Lay find or replace strands: those hung on the ball, those
 * still loose in the scene, and new ones laid at chosen points.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test builds play/'s scene, sets input, steps the player loop and reads what the
/// game's own scripts computed.</summary>
public class GameTests {
	readonly Scene scene = new Scene ();

	BallController ball { get { return scene.ball.GetComponent<BallController> (); } }

	/// <summary>
	/// All four axes are set on each call, so an axis left out returns to 0 for these steps.
	/// </summary>
	void Run (int steps, float horizontal = 0, float vertical = 0, float mouseX = 0, float mouseY = 0) {
		Input.SetAxis ("Horizontal", horizontal);
		Input.SetAxis ("Vertical", vertical);
		Input.SetAxis ("Mouse X", mouseX);
		Input.SetAxis ("Mouse Y", mouseY);
		for (int i = 0; i < steps; i++) {
			Engine.Step ();
		}
	}

	/// <summary>
	/// Stops as soon as done returns true, checked before each step, and after most steps at the
	/// latest.
	/// </summary>
	void RunUntil (System.Func<bool> done, int most) {
		for (int i = 0; i < most && !done (); i++) {
			Engine.Step ();
		}
	}

	List<Yarn> Wound () {
		List<Yarn> strands = new List<Yarn> ();
		foreach (Transform child in scene.ball.transform) {
			if (child.name != "Shade") {
				strands.Add (child.GetComponent<Yarn> ());
			}
		}
		return strands;
	}

	List<Yarn> Loose () { return Object.FindObjectsOfType<Yarn> ().FindAll (y => !y.coiled); }

	/// <summary>Clears the strands that are not wound and lays one from each (x, z); nothing
	/// respawns.</summary>
	List<Yarn> Lay (params float[] xz) {
		Loose ().ForEach (y => Object.DestroyImmediate (y.gameObject));
		SpawnYarn spawner = scene.spawner.GetComponent<SpawnYarn> ();
		spawner.respawn = false;
		// xz is read in pairs: Lay (-10, 10, 15, -15) lays two strands, at x -10, z 10 and at x
		// 15, z -15.
		for (int i = 0; i < xz.Length; i += 2) {
			spawner.generateYarn (xz [i], xz [i + 1]);
		}
		return Loose ();
	}

	[Fact]
	public void StartWindsTwentyStrandsOneAfterAnother () {
		Run (10);
		Assert.InRange (Wound ().Count, 1, 5);
		Run (140);
		float sum = 0;
		Wound ().ForEach (y => sum += y.length);
		Assert.Equal (20, Wound ().Count);
		Assert.True (ball.radius > 0.2f);
		Assert.Equal (sum, ball.totalLength, 3);
		Assert.False (Cursor.visible);
		Assert.Equal (CursorLockMode.Locked, Cursor.lockState);
	}

	[Fact]
	public void PlayerWalksTurnsLooksAndWaddles () {
		Transform player = scene.player.transform;
		// Mouse X 1 for 45 steps turns the heading to 90 degrees, 2 per step with lookHor 2.
		Run (45, mouseX: 1);
		Assert.Equal (90, player.rotation.eulerAngles.y, 2);
		Run (10, vertical: 1);
		// Ten steps at fwdSpeed 0.1 move 1 along the new heading, which after the 90 degree turn
		// is +x.
		Assert.Equal (1, player.position.x, 3);
		Assert.NotEqual (0, scene.model.transform.rotation.eulerAngles.z);
		Run (5, horizontal: 1);
		// Five steps at sideSpeed 0.06 move 0.3 to the side, taking z from -6 to -6.3.
		Assert.Equal (-6.3f, player.position.z, 3);
		Run (30);
		Assert.Equal (0, scene.model.transform.rotation.eulerAngles.z);
		Run (50, mouseY: -1);
		// Fifty steps of 2 degrees would reach 100, so the pitch ends clamped at maxLookVer 60;
		// the next fifty bring it back to minLookVer 0.
		Assert.Equal (60, scene.mainCamera.transform.localRotation.eulerAngles.x, 2);
		Run (50, mouseY: 1);
		Assert.Equal (0, scene.mainCamera.transform.localRotation.eulerAngles.x, 2);
		player.position = new Vector3 (0, -101, 0);
		Run (1);
		Assert.Equal (new Vector3 (0, 10, 10).ToString (), player.position.ToString ());
	}

	[Fact]
	public void YarnLiesOnTheFieldInBentSegments () {
		Run (1);
		List<Yarn> field = Object.FindObjectsOfType<Yarn> ().FindAll (y => y.unmoved);
		Assert.NotEmpty (field);
		foreach (Yarn y in field) {
			Assert.InRange (y.positions [0].x, -20, 20);
			Assert.InRange (y.positions [0].z, -20, 20);
			Assert.InRange (y.positions.Count - 1, 2, 8);
			for (int i = 1; i < y.positions.Count; i++) {
				Vector3 step = y.positions [i] - y.positions [i - 1];
				Assert.InRange (System.Math.Sqrt (step.x * step.x + step.z * step.z), 1.999, 4.001);
			}
			y.positions.ForEach (p => Assert.True (p.y >= 0.049f));
		}
		SpawnYarn spawner = scene.spawner.GetComponent<SpawnYarn> ();
		spawner.minSectors = spawner.maxSectors = 2;
		Yarn overGoal = Lay (10, 10) [0];
		// The expected start height is the goal's centre y 1 plus its collider radius 1, plus the
		// spawn height 0.05.
		Assert.Equal (1 + 1 + 0.05f, overGoal.positions [0].y, 3);
		Assert.Equal (3, overGoal.positions.Count);
		overGoal.positions.ForEach (p => Assert.True (Vector3.Distance (p, Vector3.zero) > 1));
	}

	[Fact]
	public void CarriedYarnIsWoundOntoTheBall () {
		Run (150);
		scene.spawner.GetComponent<SpawnYarn> ().maxSectors = 2;
		List<Yarn> laid = Lay (-10, 10, 15, -15);
		Yarn strand = laid [0], far = laid [1];
		Vector3 farEnd = far.positions [0];
		float radius = ball.radius, total = ball.totalLength, length = strand.length;
		Transform player = scene.player.transform;
		player.position = strand.positions [0] + new Vector3 (0, 0.7f, 0);
		Run (40);
		Assert.False (strand.unmoved);
		Assert.Equal (player.position.ToString (), strand.positions [0].ToString ());
		player.position = new Vector3 (0, 0.7f, -1);
		RunUntil (() => strand.coiled, 1000);
		Assert.True (strand.coiled);
		Assert.Contains (strand, Wound ());
		// With stringDivisions 20, the radius grows by (length / 20) / radius * 0.01: a strand of
		// length 6 on a ball of radius 0.3 adds 0.01.
		Assert.Equal (radius + ((length / 20) / radius) * .01f, ball.radius, 4);
		// The wound strand keeps the coil addYarn laid: every point on the ball's radius.
		Run (2);
		strand.positions.ForEach (p => Assert.Equal (ball.radius, Vector3.Distance (p, Vector3.zero), 4));
		Assert.Equal (total + strand.length, ball.totalLength, 3);
		Assert.True (far.unmoved);
		Assert.Equal (farEnd, far.positions [0]);
	}

	[Fact]
	public void YarnRules () {
		Yarn strand = Object.Instantiate (scene.yarn).GetComponent<Yarn> ();
		strand.reset ();
		strand.updateLength ();
		Assert.Equal (0, strand.length);
		strand.addVertex (new Vector3 (1, 0, 0));
		Assert.Equal (0, strand.length);
		strand.addVertex (new Vector3 (4, 0, 4));
		strand.flyTo (scene.goal.transform);
		Assert.Equal (new Vector3 (4, 0, 4), strand.positions [0]);
		// Length 5 is the distance from (1, 0, 0) to (4, 0, 4), the square root of 9 + 16.
		Assert.Equal (5, strand.length, 4);
	}

	[Fact]
	public void CountShowsTheTotal () {
		Run (150);
		ball.totalLength = 12.5f;
		Run (1);
		Assert.Equal ("You gathered 12.50 cm of yarn.", scene.yarnLength.GetComponent<Text> ().text);
	}

	[Fact]
	public void DialogueFollowsTheTotal () {
		Run (150);
		Text line = scene.pinkText.GetComponent<Text> ();
		Assert.StartsWith ("Benjamin", line.text);
		ball.totalLength = 100;
		Run (240);
		Assert.StartsWith ("Beautiful day", line.text);
		Assert.True (scene.textbox.activeSelf);
		Run (20);
		Assert.False (scene.textbox.activeSelf);
		ball.totalLength = 2000;
		Run (300);
		Assert.StartsWith ("This should be enough yarn.", line.text);
		Assert.True (scene.textbox.activeSelf);
	}

	[Fact]
	public void PinkSettlesUpright () {
		scene.pink.transform.rotation = Quaternion.Euler (10, 220, 0);
		Run (1);
		Assert.Equal (9, scene.pink.transform.rotation.eulerAngles.x, 2);
		// One step turns Pink one degree on each axis toward (0, 214, 0); ten more cover the
		// remaining 9 and 5 degrees and stop there.
		Assert.Equal (219, scene.pink.transform.rotation.eulerAngles.y, 2);
		Run (10);
		Assert.Equal (new Vector3 (0, 214, 0).ToString (), scene.pink.transform.rotation.eulerAngles.ToString ());
	}

	[Fact]
	public void CamerasFollowAndFace () {
		Run (20, vertical: 1);
		Assert.Equal ((scene.player.transform.position + new Vector3 (0, 20, 0)).ToString (), scene.mapCamera.transform.position.ToString ());
		Transform sprite = scene.sprite.transform;
		Vector3 toCamera = scene.mainCamera.transform.position - sprite.position;
		// The sprite faces the camera when its forward axis, scaled by the distance to the camera,
		// ends at the camera.
		Assert.Equal (0, Vector3.Distance (sprite.rotation * new Vector3 (0, 0, 1) * Vector3.Distance (toCamera, Vector3.zero), toCamera), 3);
	}

	[Fact]
	public void GoalEndsTheGameWithARainbow () {
		endGame goal = scene.goal.GetComponent<endGame> ();
		Transform player = scene.player.transform;
		Image overlay = scene.overlay.GetComponent<Image> ();
		Run (150);
		goal.minLength = 1000;
		player.position = new Vector3 (10, 0.7f, 10);
		Run (10);
		Assert.False (scene.goal.GetComponent<MeshRenderer> ().enabled);
		Assert.Equal (0, overlay.color.a);
		goal.minLength = 20;
		// At z 13 the player is about 3 from the goal, beyond the 1.5 at which the two spheres
		// touch, so it is outside the trigger.
		player.position = new Vector3 (10, 0.7f, 13);
		Run (1);
		Assert.True (scene.goal.GetComponent<MeshRenderer> ().enabled);
		player.position = new Vector3 (10, 0.7f, 10);
		Run (10);
		Assert.True (overlay.color.a > 0);
		player.position = new Vector3 (10, 0.7f, 13);
		Run (2);
		Assert.Equal (0, overlay.color.a);
		List<Yarn> before = Wound ();
		// surplus is how much the ball holds beyond what the goal asks for.
		float surplus = ball.totalLength - goal.minLength;
		player.position = new Vector3 (10, 0.7f, 10);
		RunUntil (() => !scene.textChanger.activeSelf, 600);
		float end = Time.time;
		Assert.Equal (new Vector3 (30, 180, 0).ToString (), scene.directionalLight.transform.rotation.eulerAngles.ToString ());
		Assert.False (scene.textChanger.activeSelf);
		Assert.Equal ("Stay here and watch with me a while.", scene.pinkText.GetComponent<Text> ().text);
		RunUntil (() => scene.endCanvas.activeSelf, 400);
		// The end canvas comes 5 to 5.1 s after the text changer turns off, matching the duration
		// 5 set on the rainbow in Scene.
		Assert.InRange (Time.time - end, 5, 5.1);
		Assert.StartsWith ("Thanks for your help!", scene.pinkText.GetComponent<Text> ().text);
		List<Yarn> kept = Wound ();
		float keptLength = 0, radius = .1f;
		// The kept strands must be the first ones of before, their total at most surplus and short
		// of it by no more than the first strand dropped; the radius is rebuilt from 0.1 by the
		// rule in CarriedYarnIsWoundOntoTheBall.
		for (int i = kept.Count - 1; i >= 0; i--) {
			Assert.Same (before [i], kept [i]);
			keptLength += kept [i].length;
			radius += ((kept [i].length / ball.stringDivisions) / radius) * .01f;
		}
		Assert.InRange (surplus - keptLength, 0, before [kept.Count].length);
		Assert.Equal (radius, ball.radius, 5);
		Assert.Equal (12, scene.rainbow.transform.childCount);
		int index = 0;
		foreach (Transform ring in scene.rainbow.transform) {
			// Ring i's last point, index 29 of vertexCount 30, sits at height 10 + 0.5 i: 12
			// rings, 6 colors times 2, from 10 up to 15.5.
			Assert.Equal (10 + 0.5f * index++, ring.GetComponent<LineRenderer> ().GetPosition (29).y, 4);
		}
	}
}
