/*
 * Builds small scenes by hand, or loads EndScene, to check scenery, camera, character and
 * decoration scripts frame by frame through Host's clock and simulated mouse and axis input. Each
 * test sets only the fields the script reads and adds the renderers, colliders and animators it
 * needs. It then asserts on positions, angles, animator flags, particle counts and an empty
 * Host.Errors. RestartPanel counts DisplayRestartGUI messages, so a death can be seen without the
 * game's own GUI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneryTests : Stage {

	class RestartPanel : MonoBehaviour { public int shown; void DisplayRestartGUI() { shown++; } }

	static Camera MainCamera() {
		// Tagged MainCamera so that lookups of the main camera find it; at z -10 it sits in front
		// of the z 0 plane the objects use.
		Camera cam = Make<Camera>("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		return cam;
	}

	// a DynamicCamera (or FlingMovement) that only holds the fields the script under test reads
	static T Idle<T>(GameObject go) where T : Behaviour {
		T c = go.AddComponent<T>();
		// A disabled behaviour gets no Update calls, so the values a test writes into it stay as
		// set.
		c.enabled = false;
		return c;
	}

	[Fact]
	public void EndSceneDropsTheWeightShowsEachTextFiveSecondsThenLoadsMain() {
		Scenes.Register();
		Application.LoadLevel("EndScene");
		EndCanvas canvas = Object.FindObjectOfType<EndCanvas>();
		Cutscene cut = Object.FindObjectOfType<Cutscene>();
		CutsceneFish fish = Object.FindObjectOfType<CutsceneFish>();
		Animator fishAnim = fish.GetComponent<Animator>();
		Host.Frame();

		// TriggerFishAnim is expected to set cough and PlayHuh to clear it; the two cloud emitters
		// are expected to emit 10 and 5 particles.
		cut.SendMessage("TriggerFishAnim");
		Assert.True(fishAnim.GetBool("cough"));
		fish.SendMessage("PlayHuh");
		Assert.False(fishAnim.GetBool("cough"));
		cut.SendMessage("EmitClouds"); cut.SendMessage("EmitJumpClouds");
		Assert.Equal(10, cut.clouds.emitted);
		Assert.Equal(5, cut.jumpClouds.emitted);
		fish.SendMessage("SpawnWeight");
		GameObject dropped = GameObject.Find("Weight(Clone)");
		Host.Run(1);
		Assert.True(dropped.transform.position.x > 2 && dropped.transform.position.y > 3);
		// After one second the dropped weight should be up and to the right of (2, 3), with its
		// scale within about a tenth of 1.
		Assert.InRange(dropped.transform.localScale.x, 0.99f, 1.11f);

		// Once the cutscene is destroyed, the canvas is expected to show its first text on the
		// next frame.
		cut.SendMessage("Destroy");
		Host.Frame();
		Assert.False(cut);
		Assert.Equal(canvas.Texts[0], canvas.displayText.text);
		// Each text lasts five seconds. It is fully opaque at 2.1 s, and the second text is still
		// faint at 5.1 s. After the remaining 5·count−5 s, a total of 5·count+0.1 s, Main is
		// loaded.
		Host.Run(2.1f);
		Assert.Equal(1f, canvas.displayText.color.a);
		Host.Run(3);
		Assert.Equal(canvas.Texts[1], canvas.displayText.text);
		Assert.True(canvas.displayText.color.a < 0.5f);
		Host.Run(5 * canvas.Texts.Count - 5);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ParallaxLayersTrailTheCameraAndStalactitesSpawnAheadOfThePlayer() {
		Camera cam = MainCamera();
		ParallaxScroller layer = Make<ParallaxScroller>("Layer");
		layer.transform.position = new Vector3(10, 2, 5);
		layer.Xspeed = 0.5f; layer.Yspeed = 0.5f;
		Transform player = new GameObject("Player").transform;
		GameObject stal = Make<ParallaxScroller>("Stalactite").gameObject;
		stal.tag = "Stalagmite";
		BGArtGeneration art = Make<BGArtGeneration>("BGArt");
		art.stalactite = Host.Prefab(stal);
		art.cameraTransform = cam.transform; art.playerTransform = player;
		Host.Frame();
		// Nothing spawns before the player moves.
		Assert.Empty(GameObject.FindGameObjectsWithTag("Stalagmite"));

		cam.transform.position = new Vector3(4, 2, -10);
		player.position = new Vector3(60, 0, 0);
		Host.Frame();
		// Speeds of 0.5 make x gain half the camera's 4, so 10 + 2 = 12; y is expected to end at
		// 1.
		Assert.Equal(new Vector3(12, 1, 5), layer.transform.position);
		GameObject[] spawned = GameObject.FindGameObjectsWithTag("Stalagmite");
		Assert.Single(spawned);
		Vector3 p = spawned[0].transform.position;
		// The spawn x is expected to lie between the camera x plus twice aspect·5 and 20 units
		// beyond that; y is expected between 5 and 50 below the camera.
		Assert.InRange(p.x, 4 + 2 * cam.aspect * 5 - 0.01f, 4 + 2 * cam.aspect * 5 + 20.01f);
		Assert.InRange(p.y, 2 - 50f, 2 - 5f);
		Assert.InRange(spawned[0].transform.localScale.x, 0.8f, 1.2f);
		// A second frame with nothing moved must not spawn another one.
		Host.Frame();
		Assert.Single(GameObject.FindGameObjectsWithTag("Stalagmite"));

		// A layer left 1000 units behind the camera is expected to destroy itself.
		cam.transform.position = new Vector3(1000, 2, -10);
		Host.Frame();
		Assert.False(layer);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BackgroundLayersScrollWithThePlayerAndGrowWithTheZoom() {
		MainCamera();
		Transform player = new GameObject("Player").transform;
		DynamicCamera zoom = Idle<DynamicCamera>(new GameObject("Zoom"));
		// Zoom 40 is the value the expected background and light scales below are measured
		// against.
		zoom.currentZoom = 40;
		BackgroundScroller bg = Make<BackgroundScroller>("Background");
		MeshRenderer mesh = bg.gameObject.AddComponent<MeshRenderer>();
		bg.speed = 0.01f; bg.player = player; bg.cam = zoom; bg.sortingOrder = -5;
		ParticleLightScroller lights = Make<ParticleLightScroller>("Lights");
		lights.player = player; lights.cam = zoom;
		RayOfLight ray = Make<RayOfLight>("Ray");
		LineRenderer line = ray.gameObject.AddComponent<LineRenderer>();
		ray.startColor = new Color(1, 1, 0.5f, 0.2f);
		Host.Frame();

		player.position = new Vector3(150, 0, 0);
		Host.Frame();
		Assert.Equal("Background", mesh.sortingLayerName);
		Assert.Equal(-5, mesh.sortingOrder);
		Assert.Equal(0.5f, mesh.material.mainTextureOffset.x, 3);
		Assert.Equal(1 + 1.51f * 0.5f, bg.transform.localScale.x, 3);
		Assert.Equal(-30f, lights.transform.localPosition.x, 3);
		Assert.Equal(1.025f, lights.transform.localScale.x, 3);
		player.position = new Vector3(600, 0, 0);
		Host.Frame();
		Assert.InRange(lights.transform.localPosition.x, 120, 160);

		// The ray is expected to draw on sorting order -8 with its start alpha forced to 1,
		// running from y -100 down to between -250 and -350.
		Assert.Equal(("Background", -8), (line.sortingLayerName, line.sortingOrder));
		Assert.Equal(new Color(1, 1, 0.5f, 1), line.startColor);
		Assert.InRange(ray.transform.position.x, -20, 20);
		Assert.Equal(-100f, line.positions[0].y);
		Assert.InRange(line.positions[1].y, -350, -250);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CamerasFollowTheFishForwardAndHelpersTrackIt() {
		Camera cam = MainCamera();
		CameraFollow follow = cam.gameObject.AddComponent<CameraFollow>();
		// The camera carries a trigger box, and the fish has a body and a collider, so that the
		// follow scripts can react to contacts.
		cam.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		Rigidbody2D fish = Make<Rigidbody2D>("Fish");
		fish.tag = "Player"; fish.gravityScale = 0;
		fish.gameObject.AddComponent<CircleCollider2D>();
		FlingMovement fling = Idle<FlingMovement>(fish.gameObject);
		follow.player = fish.gameObject;
		fish.transform.position = new Vector3(5, 3, 0);
		fish.velocity = new Vector2(10, 0);
		ChaseCamera chase = Make<ChaseCamera>("Chase");
		EndOfWorldCollider eow = Make<EndOfWorldCollider>("EndOfWorld");
		eow.player = fish.transform; eow.fallBackDistance = 5;
		LookAtPlayer eye = Make<LookAtPlayer>("Eye");
		AttachToParent badge = Make<AttachToParent>("Badge");
		badge.parent = fish.transform;
		Host.Run(1);

		// With the fish at 10 units per second, the camera must trail at least one unit behind it
		// and keep z -10.
		Assert.InRange(cam.transform.position.x, 1, fish.transform.position.x - 1);
		Assert.InRange(cam.transform.position.y, 0.1f, 3);
		Assert.Equal(-10f, cam.transform.position.z);
		Assert.Equal(20f, chase.transform.position.x, 2);
		// The end-of-world marker stays fallBackDistance (5) behind the fish at the fish's y of 3.
		Assert.Equal(new Vector2(fish.transform.position.x - 5, 3), (Vector2)eow.transform.position);
		Assert.Equal(fish.transform.position, badge.transform.position);
		// The eye should point from the origin at the fish, i.e. atan2(3, x).
		float heading = Mathf.Atan2(3, fish.transform.position.x) * Mathf.Rad2Deg;
		Assert.InRange(eye.transform.eulerAngles.z, heading - 0.5f, heading + 0.5f);

		// A fish moving backwards must not pull the camera or the end-of-world marker back.
		fish.transform.position = cam.transform.position + new Vector3(-5, 0, 0);
		fish.velocity = new Vector2(-10, 0);
		Vector3 camAt = cam.transform.position, eowAt = eow.transform.position;
		Host.Run(0.5f);
		Assert.Equal(camAt.x, cam.transform.position.x);
		Assert.Equal(eowAt.x, eow.transform.position.x);

		// While a drag is flagged, the camera holds still even as the fish climbs.
		fling.dragStarted = true;
		camAt = cam.transform.position;
		fish.velocity = new Vector2(0, 30);
		Host.Run(0.5f);
		Assert.Equal(camAt, cam.transform.position);

		fling.dragStarted = false;
		fish.velocity = Vector2.zero;
		Host.MouseHeld = true; Host.MousePosition = new Vector3(500, 400, 0);
		Host.Frame();
		Host.MousePosition = new Vector3(400, 300, 0);
		Host.Frame();
		// Dragging the mouse by (-100, -100) pixels is expected to move the camera by (+50, +50),
		// half the drag in the opposite direction.
		Assert.Equal(camAt + new Vector3(50, 50, 0), cam.transform.position);
		Host.MouseHeld = false;

		fish.transform.position = cam.transform.position;
		fish.velocity = new Vector2(10, 0);
		Host.Run(0.06f);
		// A fish placed at the camera and moving right is expected to have its x velocity
		// reversed.
		Assert.True(fish.velocity.x < 0);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MouseFishRisesWhileHeldInflatesOnBubblesAndDiesOnScenery() {
		MainCamera();
		RestartPanel panel = Make<RestartPanel>("Canvas");
		GoToMouse fish = Make<GoToMouse>("Fish");
		Rigidbody2D body = fish.gameObject.AddComponent<Rigidbody2D>();
		body.mass = 0.1f;
		Animator anim = fish.gameObject.AddComponent<Animator>();
		fish.bodyCollider = fish.gameObject.AddComponent<CircleCollider2D>();
		fish.bodyCollider.sharedMaterial = new PhysicsMaterial2D();
		fish.player = fish.gameObject;
		fish.canvas = panel.gameObject.AddComponent<Canvas>();
		fish.score = Idle<Score>(new GameObject("Score"));
		fish.score.maxLevel = 50;
		Host.MouseHeld = true;
		Host.Run(1);

		// While the mouse is held, the fish climbs to the right, tilts between 1° and 89° and
		// plays Speed of at least 1; once released, it falls.
		Assert.True(body.velocity.x > 0 && body.velocity.y > 0);
		Assert.InRange(fish.transform.eulerAngles.z, 1, 89);
		Assert.True(anim.GetFloat("Speed") >= 1);
		Host.MouseHeld = false;
		Host.Run(2);
		Assert.True(body.velocity.y < 0);

		Transform bubble = Make<CircleCollider2D>("Bubble").transform;
		bubble.tag = "bubble"; bubble.GetComponent<CircleCollider2D>().isTrigger = true;
		bubble.localScale = new Vector3(2, 2, 1);
		// Placed one 0.02 s step ahead along the velocity so that the fish runs into it.
		bubble.position = fish.transform.position + (Vector3)(body.velocity * 0.02f);
		Host.Run(0.5f);
		// Eating the bubble destroys it, inflates the fish, lowers its mass and raises its
		// bounciness without killing it.
		Assert.False(bubble);
		Assert.InRange(anim.GetFloat("Inflate"), 0.1f, 0.2f);
		Assert.True(body.mass < 0.1f);
		Assert.True(fish.bodyCollider.sharedMaterial.bounciness > 0.3f);
		Assert.Equal(0, panel.shown);

		BoxCollider2D rock = Make<BoxCollider2D>("Rock");
		rock.tag = "Scenery";
		// Placed the same way; touching Scenery destroys the fish and sends the restart message
		// exactly once.
		rock.transform.position = fish.transform.position + (Vector3)(body.velocity * 0.02f);
		Host.Frame();
		Assert.False(fish);
		Assert.Equal(1, panel.shown);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RunnerMovesRightJumpsOnJumpAndCarriesTheCamera() {
		Camera cam = MainCamera();
		PlayerMovement runner = Make<PlayerMovement>("Runner");
		runner.gameObject.AddComponent<CharacterController>();
		Host.Run(1);
		Assert.Equal(TransparencySortMode.Orthographic, cam.transparencySortMode);
		// Reaching x 12 after one second means a run speed of 12 units per second, while gravity
		// pulls y below 0.
		Assert.Equal(12f, runner.transform.position.x, 2);
		float y = runner.transform.position.y;
		Assert.True(y < 0);
		Host.SetAxis("Jump", 1);
		Host.Run(0.5f);
		Assert.True(runner.transform.position.y > y + 3);
		// The camera is expected to sit 10 above the runner at z -10.
		Assert.Equal(new Vector3(runner.transform.position.x, runner.transform.position.y + 10, -10), cam.transform.position);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MechanicalDecorationsTurnAndTheRocketFires() {
		hypnoEyes eyes = Make<hypnoEyes>("Eyes");
		eyes.leftEye = new GameObject("L").transform; eyes.rightEye = new GameObject("R").transform;
		windUpKey key = Make<windUpKey>("Key");
		Gear gear = Make<Gear>("Gear");
		gear.transformToRotate = new GameObject("Wheel").transform;
		gear.turningSpeed = 1;
		Rocket rocket = Make<Rocket>("Rocket");
		rocket.ps = Make<ParticleSystem>("Flame");
		Host.Run(0.2f);

		// After 0.2 s the eyes turn to ±50° (310 is -50) and the gear to 10° at turningSpeed 1.
		Assert.Equal(50f, eyes.leftEye.eulerAngles.z, 2);
		Assert.Equal(310f, eyes.rightEye.eulerAngles.z, 2);
		Assert.Equal(10f, gear.transformToRotate.eulerAngles.z, 2);
		Assert.Equal(10f, Quaternion.Angle(Quaternion.Euler(0, 0, 36), key.transform.rotation), 2);
		Assert.Equal(Quaternion.Euler(0, 0, 36) * Vector3.up, key.transform.up);
		rocket.SendMessage("StartEmission");
		Assert.True(rocket.ps.isPlaying && rocket.ps.enableEmission);
		rocket.SendMessage("StopEmission");
		Assert.False(rocket.ps.enableEmission);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BubblegumBlowsUpPopsAndStopsWhenTheFishDies() {
		FlingMovement fling = Idle<FlingMovement>(new GameObject("Fish") { tag = "Player" });
		Bubblegum gum = Make<Bubblegum>("Gum");
		gum.ps = Make<ParticleSystem>("Pop");
		// For the first 2.9 s no bubble shows; over the next 170 frames one grows past 2.9, pops
		// with a single emission and shrinks back to 0.
		Host.Run(2.9f);
		Assert.Equal(Vector3.zero, gum.transform.localScale);
		float biggest = 0;
		for (int i = 0; i < 170; i++) { Host.Frame(); biggest = Mathf.Max(biggest, gum.transform.localScale.x); }
		Assert.True(biggest > 2.9f);
		Assert.Equal(1, gum.ps.emitted);
		Assert.Equal(0f, gum.transform.localScale.x);
		fling.isDead = true;
		// Once the fish is dead, no new bubble is blown.
		Host.Run(16);
		Assert.Equal(0f, gum.transform.localScale.x);
		Assert.Equal(1, gum.ps.emitted);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PanelDecorationsCopyTextZoomThePolaroidAndDressUp() {
		Camera cam = MainCamera();
		Text source = Make<Text>("Score");
		source.text = "1234";
		source.gameObject.AddComponent<CanvasRenderer>().SetAlpha(0.3f);
		Copytext shadow = Make<Copytext>("Shadow");
		shadow.gameObject.AddComponent<Text>();
		shadow.gameObject.AddComponent<CanvasRenderer>();
		shadow.original = source; shadow.originalCR = source.GetComponent<CanvasRenderer>();
		ScrollingText tip = Make<ScrollingText>("Tip");
		tip.messages = new List<string> { "a", "b" };
		tip.UItext = Make<Text>("TipText");
		Polaroid photo = Make<Polaroid>("Polaroid");
		photo.anim = photo.gameObject.AddComponent<Animator>();
		GameOverPanelContents panel = Make<GameOverPanelContents>("Panel");
		Animator panelAnim = panel.gameObject.AddComponent<Animator>();
		Clothing dress = Make<Clothing>("Fish");
		dress.transform.position = new Vector3(3, 4, 0);
		dress.suit = Host.Prefab(new GameObject("Suit"));
		JumpIndicator jump = Make<JumpIndicator>("Jump");
		LineRenderer jumpLine = jump.gameObject.AddComponent<LineRenderer>();
		PachinkoBorder border = Make<PachinkoBorder>("Border");
		MeshRenderer borderMesh = border.gameObject.AddComponent<MeshRenderer>();
		Host.Frame();

		// The shadow text copies both the text and the alpha of its source.
		Assert.Equal("1234", shadow.GetComponent<Text>().text);
		Assert.Equal(0.3f, shadow.GetComponent<CanvasRenderer>().GetAlpha());
		Assert.Contains(tip.UItext.text, tip.messages);
		Transform suit = dress.transform.Find("Suit(Clone)");
		Assert.Equal(new Vector3(3, 4, 0), suit.position);
		// Also checks that the suit spawns at the fish's position, the jump line widens from 1 to
		// 5 and the border draws on the Landscape layer.
		Assert.Equal((1f, 5f), (jumpLine.startWidth, jumpLine.endWidth));
		Assert.Equal("Landscape", borderMesh.sortingLayerName);

		panel.SendMessage("ShowPolaroid");
		Assert.True(panelAnim.GetBool("showPolaroid"));
		photo.SendMessage("OnMouseDown");
		Assert.True(photo.anim.GetBool("ZoomIn"));
		Host.Run(1.2f);
		// Zooming in is expected to dim ambient light to 0.5 within 1.2 s.
		Assert.Equal(0.5f, RenderSettings.ambientIntensity);
		photo.SendMessage("ShareButton");
		Host.Run(0.6f);
		Assert.True(photo.anim.GetBool("ZoomOut") && !photo.anim.GetBool("ZoomIn"));
		// Pressing while zooming out must not zoom in again; once the light is back at 1, a press
		// zooms in.
		photo.OnPointerDown();
		Assert.False(photo.anim.GetBool("ZoomIn"));
		Host.Run(2.2f);
		Assert.Equal(1f, RenderSettings.ambientIntensity);
		photo.OnPointerDown();
		Assert.True(photo.anim.GetBool("ZoomIn"));
		Assert.Empty(Host.Errors);
	}
}
