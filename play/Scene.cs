// The host's part: the game's scene as the editor would hold it, built in code, with handles to its
// objects for play/ and the tests. Materials and images are blank placeholders for the missing art.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Scene {
	public GameObject player, mainCamera, model, ball, shade, yarn, gameController, spawner, pink, sprite, mapCamera;
	public GameObject yarnLength, textbox, pinkText, overlay, endCanvas, textChanger, directionalLight, rainbow, goal;

	/// <summary>Empties the engine's scene and builds the game's.</summary>
	public Scene () {
		// Reset must come first: each GameObject constructor adds itself to the engine's static
		// scene list, so objects from a Scene built earlier, as in each test, would otherwise stay
		// and still get messages.
		Engine.Reset ();

		player = Make ("Player", new Vector3 (0, 0.7f, -6), null);
		player.tag = "Player";
		model = Make ("Model", Vector3.zero, player);
		mainCamera = Make ("Main Camera", Vector3.zero, player);
		mainCamera.tag = "MainCamera";
		mainCamera.transform.localPosition = new Vector3 (0, 0.8f, 0);
		mainCamera.AddComponent<Camera> ();
		// AddComponent runs Awake at once, before the fields below are set; Start runs on the
		// first Engine.Step, by which time the whole scene is wired.
		movementControl movement = player.AddComponent<movementControl> ();
		movement.fwdSpeed = 0.1f;
		movement.sideSpeed = 0.06f;
		movement.lookHor = 2;
		movement.lookVer = 2;
		movement.minLookVer = 0;
		movement.maxLookVer = 60;
		movement.waddleSpeed = 1;
		movement.waddleMax = 10;
		movement.model = model;
		player.AddComponent<CapsuleCollider> ().radius = 0.5f;

		ball = Make ("Ball", new Vector3 (0, 0.1f, 0), null);
		ball.tag = "Ball";
		// Shade is made at the ball's world position and then parented, so its local position is
		// zero.
		shade = Make ("Shade", ball.transform.position, ball);
		shade.AddComponent<MeshRenderer> ();
		SphereCollider sphere = ball.AddComponent<SphereCollider> ();
		sphere.radius = 0.1f;
		BallController ballController = ball.AddComponent<BallController> ();
		ballController.radius = 0.1f;
		ballController.stringDivisions = 20;
		ballController.addDelay = 0.1f;
		ballController.sCollider = sphere;
		ballController.shading = shade;

		// Prefab takes the yarn template out of the scene, so it gets no Awake from the
		// AddComponent calls below, no messages and no place in FindObjectsOfType; Instantiate
		// makes the live copies.
		yarn = Engine.Prefab (new GameObject ("Yarn"));
		LineRenderer line = yarn.AddComponent<LineRenderer> ();
		line.material = new Material ();
		Yarn strand = yarn.AddComponent<Yarn> ();
		strand.width = 0.05f;
		strand.speed = 0.2f;
		strand.pickupDistance = 1.5f;
		strand.dropoffDistance = 2;
		strand.lineRenderer = line;
		// Copy gives every instance its own new list built from these two points.
		strand.positions = new List<Vector3> { Vector3.zero, new Vector3 (3, 0, 0) };

		gameController = Make ("Game Controller", Vector3.zero, null);
		GameController controller = gameController.AddComponent<GameController> ();
		controller.bContrlr = ballController;
		controller.yarn = yarn;

		spawner = Make ("Yarn Spawner", Vector3.zero, null);
		SpawnYarn spawn = spawner.AddComponent<SpawnYarn> ();
		spawn.yarnPrefab = yarn;
		spawn.colors = Materials (3);
		// The tests expect laid strands to start within -20 to 20 on x and z, to have 2 to 8
		// sectors each 2 to 4 long across the ground plane, and to sit at least 0.05 high.
		spawn.width = 20;
		spawn.length = 20;
		spawn.minSectors = 2;
		spawn.maxSectors = 8;
		spawn.minSectorLength = 2;
		spawn.maxSectorLength = 4;
		spawn.maxHorizontalTilt = 0.5f;
		spawn.yarnDensity = 15;
		spawn.height = 0.05f;
		spawn.respawn = true;

		pink = Make ("Pink", new Vector3 (3, 0, -2), null);
		pink.transform.rotation = Quaternion.Euler (0, 214, 0);
		pink.AddComponent<idle> ().delay = 3;
		sprite = Make ("Sprite", pink.transform.position, pink);
		sprite.AddComponent<FaceCamera> ();

		mapCamera = Make ("Map Camera", Vector3.zero, null);
		mapCamera.AddComponent<Camera> ();
		CameraFollow follow = mapCamera.AddComponent<CameraFollow> ();
		follow.target = player;
		follow.distance = new Vector3 (0, 20, 0);

		GameObject canvas = Make ("Canvas", Vector3.zero, null);
		yarnLength = Make ("Yarn Length", Vector3.zero, canvas);
		YarnLengthListener listener = yarnLength.AddComponent<YarnLengthListener> ();
		listener.textField = yarnLength.AddComponent<Text> ();
		listener.ball = ballController;
		textbox = Make ("Textbox", Vector3.zero, canvas);
		pinkText = Make ("Pink Text", Vector3.zero, textbox);
		Text pinkLine = pinkText.AddComponent<Text> ();
		overlay = Make ("Overlay", Vector3.zero, canvas);
		Image black = overlay.AddComponent<Image> ();
		// The overlay starts fully transparent; Screen in Program prints it only once its alpha is
		// above 0.
		black.color = new Color (0, 0, 0, 0);
		endCanvas = Make ("End Canvas", Vector3.zero, canvas);
		Make ("Image", Vector3.zero, endCanvas).AddComponent<Image> ();
		// Deactivated last, so its child Image is already made; while inactive, neither shows in
		// FindObjectsOfType.
		endCanvas.SetActive (false);

		textChanger = Make ("Text Changer", Vector3.zero, null);
		TextChanger changer = textChanger.AddComponent<TextChanger> ();
		changer.ball = ballController;
		changer.textObj = pinkLine;
		changer.textbox = textbox;

		directionalLight = Make ("Directional Light", Vector3.zero, null);

		rainbow = Make ("Rainbow", new Vector3 (0, 0, 30), null);
		Rainbow arcs = rainbow.AddComponent<Rainbow> ();
		arcs.innerRadius = 10;
		arcs.outerRadius = 16;
		arcs.colors = Materials (6);
		arcs.ringsPerColor = 2;
		arcs.duration = 5;
		arcs.vertexCount = 30;

		// The stub's physics takes every collider as a sphere: with the player's radius 0.5, the
		// trigger fires when the player's centre comes within 1.5 of (10, 1, 10), e.g. at (10,
		// 0.7, 10), 0.3 away, but not at (10, 0.7, 13), about 3.02 away.
		goal = Make ("Goal", new Vector3 (10, 1, 10), null);
		goal.AddComponent<MeshRenderer> ().enabled = false;
		CapsuleCollider zone = goal.AddComponent<CapsuleCollider> ();
		zone.radius = 1;
		zone.isTrigger = true;
		endGame ending = goal.AddComponent<endGame> ();
		ending.minLength = 2000;
		ending.ball = ballController;
		ending.player = player;
		ending.light_ = directionalLight;
		ending.rainbow = arcs;
		ending.endCanvas = endCanvas;
		ending.pinkTextbox = pinkLine;
		ending.textchanger = textChanger;
		ending.overlay = black;
	}

	/// <summary>
	/// SetParent keeps the world position, so position is a world position for children too.
	/// </summary>
	static GameObject Make (string name, Vector3 position, GameObject parent) {
		GameObject obj = new GameObject (name);
		obj.transform.position = position;
		if (parent != null) {
			obj.transform.SetParent (parent.transform);
		}
		return obj;
	}

	static Material[] Materials (int count) {
		Material[] blank = new Material[count];
		for (int i = 0; i < count; i++) {
			blank [i] = new Material ();
		}
		return blank;
	}
}
