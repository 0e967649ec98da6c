/*
 * Plays the registered Main and Endless scenes through simulated mouse input and frame stepping.
 * Play loads a mode and returns Scenes.Current. Drag moves the held mouse away from the screen
 * centre in ten steps, and Fling waits for the fish to rest, drags, releases and lets three
 * seconds pass. The tests cover flinging and the camera, level and endless scoring, death and its
 * panels, hazards, pickups and crates, bubbles and landing. Saved values are checked by zeroing
 * the field, calling gsc.Load and expecting the stored value back.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : Stage {

	/// <summary>
	/// Per instance, so scenes are registered once for each test instance, however many times that
	/// test calls Play.
	/// </summary>
	bool registered;
	PlayScene Play(string mode = "Main") {
		if (!registered) Scenes.Register();
		registered = true;
		Application.LoadLevel(mode);
		Host.Frame();
		return Scenes.Current;
	}

	static bool Resting(FlingMovement f) { return f.isGrounded && f.GetComponent<Rigidbody2D>().velocity.magnitude < 0.5f; }
	/// <summary>
	/// Steps frames until done is true or the frame limit runs out. Running out does not fail
	/// anything, so tests assert the condition afterwards.
	/// </summary>
	static void Until(System.Func<bool> done, int frames = 1000) { for (int t = 0; t < frames && !done(); t++) Host.Frame(); }

	static Vector3 Centre { get { return new Vector3(Screen.width / 2, Screen.height / 2, 0); } }

	/// <summary>
	/// The mouse is held at the centre first, then moved a tenth of d per frame. For d = (-300,
	/// -200), step 5 is at the centre plus (-150, -100), and step 10 reaches the full offset.
	/// </summary>
	static void Drag(Vector2 d) {
		Host.MousePosition = Centre;
		Host.MouseHeld = true;
		for (int k = 1; k <= 10; k++) { Host.MousePosition = Centre + (Vector3)(d * (k / 10f)); Host.Frame(); }
	}

	static GameObject Finger() { return GameObject.Find("TutorialFinger(Clone)"); }

	[Fact]
	public void IdleFishGetsTheTutorialFingerThenADragStretchesAndFlingsItAgainstTheDragWithTheCameraFollowing() {
		PlayScene s = Play();
		FlingMovement f = s.fish;
		Rigidbody2D rb = f.GetComponent<Rigidbody2D>();
		Until(() => Resting(f));
		Until(() => Finger() != null);
		GameObject finger = Finger();
		TrailRenderer trail = finger.GetComponent<TutorialFinger>().fingerTip.GetComponent<TrailRenderer>();
		// Waits up to 300 frames for the trail time to reach 2, then checks that the fingertip is
		// near the fish.
		Until(() => trail.time == 2f, 300);
		Assert.True(Vector2.Distance(trail.transform.position, f.transform.position) < 2f);
		// Unity's == reports a destroyed object as null, so this waits for the finger to go away.
		Until(() => finger == null, 300);
		Assert.True(finger == null);
		Host.MousePosition = Centre;
		Host.MouseHeld = true;
		Host.Frame();
		Assert.True(f.dragStarted);
		Assert.True(f.lineRend.enabled);
		Assert.True(f.selCircle.GetComponent<SpriteRenderer>().material.color.a > 0.9f);
		Drag(new Vector2(-300, -200));
		int stretch = f.spDisplay.stretchPercentage;
		// A drag of (-300, -200) gives a stretch of 100 percent.
		Assert.Equal(100, stretch);
		Assert.Equal("100 %", f.spDisplay.GetComponent<Text>().text);
		Vector2 ring = f.touchInd.GetComponent<RectTransform>().anchorMin;
		Assert.True(ring.x < 0.5f && ring.y < 0.5f && f.touchInd.transform.eulerAngles.z > 0);
		Assert.True(Camera.main.orthographicSize > s.cam.minZoom);
		Host.Run(0.6f);
		Image ringImage = f.touchInd.GetComponent<Image>();
		Assert.Equal(0.5f, ringImage.color.a, 2);
		Vector3 cam = s.cam.transform.position;
		Host.MouseHeld = false;
		Host.Frame();
		Vector2 v = rb.velocity;
		// The fish flies against the drag. Its speed is flingSpeed × stretch × 0.02, so a stretch
		// of 100 gives twice flingSpeed.
		Assert.True(Vector2.Dot(v.normalized, new Vector2(300, 200).normalized) > 0.99f);
		Assert.Equal(f.flingSpeed * stretch * 0.02f, v.magnitude, 0);
		Assert.False(f.lineRend.enabled);
		// the ring fades out from its tint
		Host.Run(0.04f);
		Assert.InRange(ringImage.color.a, 0.01f, 0.49f);
		Host.Run(2f);
		Assert.True(s.cam.transform.position.x > cam.x + 5 && s.cam.transform.position.y > cam.y + 5);
		// the camera goes on without the fish it followed
		Object.Destroy(f.gameObject);
		Host.Run(0.1f);
		Assert.Empty(Host.Errors);
	}

	static octopus Octopus() {
		octopus oc = Make<octopus>("Octopus");
		oc.tag = "Octopus";
		oc.gameObject.AddComponent<Animator>();
		oc.flag = new GameObject("Flag");
		oc.trophy = new GameObject("Trophy");
		return oc;
	}

	static void Fling(FlingMovement f, Vector2 d) {
		Until(() => Resting(f));
		Drag(d);
		Host.MouseHeld = false;
		Host.Run(3f);
	}

	[Fact]
	public void LevelModeCountsDownTheDistanceAndPassingZeroSavesTheNextLevelShowsItsObstaclesAndWavesTheOctopusAndLevel50EndsTheGame() {
		PlayScene s = Play();
		octopus oc = Octopus();
		FlingMovement f = s.fish;
		Host.Frame();
		// Level mode shows 500 minus the rounded fish x, so the fish's start near x = 20 reads
		// 480.
		Assert.Equal("480", s.score.scoreText.text);
		Fling(f, new Vector2(-150, -100));
		Assert.Equal(500 - Mathf.RoundToInt(f.transform.position.x), int.Parse(s.score.scoreText.text));
		// Moving the fish to x = 505, past 500, completes the level. The next frame shows level 1.
		f.transform.position = new Vector3(505, 3, 0);
		Host.Frame();
		Assert.Equal(1, s.score.currentLevel);
		Assert.Equal("1", s.score.levelText.text);
		// Zeroing maxLevel and then loading it back shows that 1 was saved.
		s.gsc.maxLevel = 0;
		s.gsc.Load();
		Assert.Equal(1, s.gsc.maxLevel);
		Assert.True(oc.GetComponent<Animator>().GetBool("wave"));
		Assert.True(s.checkpoint.gameObject.activeSelf);
		Host.Run(2.1f);
		Assert.Equal("RockIcon(Clone)", s.checkpoint.newPrefabTarget1.GetChild(0).name);
		Assert.Equal(0, s.checkpoint.newPrefabTarget2.childCount);
		Host.Run(5f);
		Assert.False(s.checkpoint.gameObject.activeSelf);

		// the game state starting after the score: the score takes the saved level once it is loaded
		Application.LoadLevel("Main");
		Scenes.Current.gsc.enabled = false;
		Host.Frame();
		Scenes.Current.gsc.enabled = true;
		Host.Run(0.2f);
		Assert.Equal(1, Scenes.Current.score.currentLevel);
		Assert.Equal("1", Scenes.Current.score.levelText.text);

		// Saves level 50 into the state the next Play loads. Crossing x = 505 then adds 500
		// starfish, fades out and loads EndScene within 1.6 s, and saves maxLevel as 0 again.
		s.gsc.maxLevel = 50;
		s.gsc.Save();
		s = Play();
		int starfish = s.gsc.starfishCount;
		s.fish.transform.position = new Vector3(505, 3, 0);
		Host.Run(1f);
		Assert.Equal(starfish + 500, s.gsc.starfishCount);
		Assert.Equal("0", s.score.scoreText.text);
		Assert.True(s.fader.GetComponent<RawImage>().color.a > 0.5f);
		Host.Run(0.6f);
		Assert.Equal("EndScene", Application.loadedLevelName);
		s.gsc.Load();
		Assert.Equal(0, s.gsc.maxLevel);
		Assert.Equal(starfish + 500, s.gsc.starfishCount);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EndlessModeCountsTheDistanceWavesTheOctopusPastTheHighScoreAndShowsAndSavesTheNewHighScoreOnDeath() {
		PlayScene s = Play("Endless");
		s.gsc.endlessHighScore = 40;
		s.gsc.Save();
		// The second Play loads the high score of 40 that was just saved.
		s = Play("Endless");
		octopus oc = Octopus();
		FlingMovement f = s.fish;
		Host.Frame();
		// Endless mode shows the rounded fish x, here 20, with the high score of 40 as the level
		// text. The octopus does not wave until the score passes 40.
		Assert.Equal("20", s.score.scoreText.text);
		Assert.Equal("40", s.score.levelText.text);
		Assert.False(oc.GetComponent<Animator>().GetBool("wave"));
		Fling(f, new Vector2(-150, -100));
		int score = Mathf.RoundToInt(f.transform.position.x);
		Assert.Equal(score.ToString(), s.score.scoreText.text);
		Assert.Equal(score.ToString(), s.score.levelText.text);
		Assert.True(oc.GetComponent<Animator>().GetBool("wave"));
		f.SendMessage("Kill");
		Host.Run(0.1f);
		Assert.True(s.checkpoint.gameObject.activeSelf);
		Assert.Equal("New Highscore!", s.checkpoint.checkpointText.text);
		s.gsc.endlessHighScore = 0;
		s.gsc.Load();
		// Zeroing the high score and loading it back shows that the new score was saved.
		Assert.Equal(score, s.gsc.endlessHighScore);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FishTouchingTheSeaUrchinDiesWithADeadFaceAndTheGameOverPanelCountsAndSavesTheDeathThenASeventhDeathGetsThePresent() {
		PlayScene s = Play();
		FlingMovement f = s.fish;
		Host.Run(0.5f);
		f.transform.position = new Vector3(230, 12, 0);
		// Waits up to 100 frames for the fish at (230, 12) to die.
		Until(() => f.isDead, 100);
		Assert.True(f.isDead);
		Assert.True(f.deadEyeLeft.activeSelf && f.deadMouth.activeSelf && !f.normalMouth.activeSelf && !f.irisGroup.activeSelf);
		Host.Run(0.1f);
		Assert.True(s.fader.GetComponent<RawImage>().color.r > 0);
		Assert.False(s.gui.gameOverPanel.gameObject.activeSelf);
		Host.Run(1.5f);
		Assert.True(s.gui.gameOverPanel.gameObject.activeSelf);
		Assert.Equal(1, s.gsc.numberOfDeaths);
		s.gsc.numberOfDeaths = 0;
		s.gsc.Load();
		Assert.Equal(1, s.gsc.numberOfDeaths);
		Assert.True(s.gameOver.fullscreenButton.activeSelf);
		TipTextGroup tips = s.gameOver.tipText.GetComponent<TipTextGroup>();
		Assert.NotEqual(tips.gameObject.activeSelf, s.gameOver.AndroidPromotion.activeSelf);
		if (tips.gameObject.activeSelf) Assert.StartsWith("A free present is waiting", tips.tipText.text);
		Assert.True(s.gameOver.PresentGroup.activeSelf);
		Assert.Equal("Win new items", s.gui.gambleText.text);
		s.gui.SendMessage("ShowPolaroid");
		Assert.True(s.gui.gameOverPanel.GetComponent<Animator>().GetBool("showPolaroid"));

		s = Play();
		// Six earlier deaths make this the seventh. The present panel shows instead of the
		// game-over panel, and the count saves as 7.
		s.gsc.numberOfDeaths = 6;
		s.fish.SendMessage("Kill");
		Host.Run(1.6f);
		Assert.True(s.gui.pachinkoWinPanel.gameObject.activeSelf);
		Assert.True(s.pachinkoWin.presentOyster.activeSelf);
		Assert.False(s.gui.gameOverPanel.gameObject.activeSelf);
		s.gsc.numberOfDeaths = 0;
		s.gsc.Load();
		Assert.Equal(7, s.gsc.numberOfDeaths);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// Makes a tagged object at (20, y) with a circle collider that is either a trigger or solid.
	/// The contact type decides which of the fish's collision paths kills it.
	/// </summary>
	static GameObject Hazard(string tag, bool trigger, float y = 3) {
		GameObject h = new GameObject(tag) { tag = tag };
		h.transform.position = new Vector3(20, y, 0);
		h.AddComponent<CircleCollider2D>().isTrigger = trigger;
		return h;
	}

	[Fact]
	public void EachHazardKillsTheFishThroughItsOwnContact() {
		// Each case plays a fresh scene, runs one frame, places the hazard and runs 0.1 s before
		// isDead is read.
		System.Func<System.Action, FlingMovement> with = place => {
			FlingMovement f = Play().fish;
			Host.Frame();
			place();
			Host.Run(0.1f);
			return f;
		};
		Assert.True(with(() => Hazard("Stalagmite", true)).isDead);
		Assert.True(with(() => Hazard("Scenery", false)).isDead);
		Assert.True(with(() => Hazard("Shark", false)).isDead);
		Assert.True(with(() => Hazard("Explosion", true).AddComponent<SpriteRenderer>().gameObject.AddComponent<Explosion>()).isDead);
		foreach (bool deadly in new[] { false, true }) {
			FlingMovement fish = with(() => { });
			// The stone starts at y = 10 and falls onto the fish under the Rigidbody2D's default
			// gravity. It kills only after EnableParticles has been sent to it.
			GameObject st = Hazard("RadioactiveStone", false, 10);
			st.AddComponent<Rigidbody2D>();
			st.AddComponent<AudioSource>();
			st.AddComponent<RadioactiveStone>().stoneParticles = Particles(st);
			Host.Frame();
			if (deadly) st.SendMessage("EnableParticles");
			Host.Run(1f);
			Assert.Equal(deadly, fish.isDead);
		}
		FlingMovement inRadiation = with(() => Hazard("Radiation", true).AddComponent<Radiation>());
		// Radiation has not killed the fish by 2.9 s but has by 3.1 s, counting from placement.
		Host.Run(2.8f);
		Assert.False(inRadiation.isDead);
		Host.Run(0.2f);
		Assert.True(inRadiation.isDead);
		Assert.Empty(Host.Errors);
	}

	static GameObject Body<T>(string name, Vector3 at, float gravity = 1) where T : Component {
		GameObject go = new GameObject(name, typeof(SpriteRenderer), typeof(AudioSource));
		go.transform.position = at;
		go.AddComponent<Rigidbody2D>().gravityScale = gravity;
		go.AddComponent<T>();
		return go;
	}

	static ParticleSystem Particles(GameObject parent) {
		ParticleSystem ps = Make<ParticleSystem>("Particles", parent);
		ps.gameObject.AddComponent<Renderer>();
		return ps;
	}

	static Starfish Pickup(string name, Vector3 at) {
		GameObject go = Body<CircleCollider2D>(name, at, 0);
		go.GetComponent<Collider2D>().isTrigger = true;
		Starfish st = go.AddComponent<Starfish>();
		st.starParticles = Particles(go);
		st.glitterParticles = Particles(go);
		return st;
	}

	static int Count(string name) { return Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }
	/// <summary>
	/// AudioSource.PlayClipAtPoint plays on a temporary object named "One shot audio", so this
	/// checks whether the bell clip was played that way.
	/// </summary>
	static bool Bell(AudioClip c) { return Object.FindObjectsOfType<AudioSource>().Any(a => a.name == "One shot audio" && a.clip == c); }

	[Fact]
	public void CollectedStarfishAndOysterPearlsFlyToTheCounterAndCountAndABrokenCrateDropsStarfishAndTrash() {
		PlayScene s = Play();
		Host.Frame();
		s.score.starfishBell = new AudioClip { length = 1 };
		s.gsc.starfishCount = 99;
		// Starts from 99, so one starfish brings the count to 100.
		s.score.UpdateStarfishCount(false);
		Starfish st = Pickup("Starfish", new Vector3(20, 4, 0));
		Host.Frame();
		Assert.Equal(100, s.gsc.starfishCount);
		Assert.Equal(Camera.main.transform, st.transform.parent);
		Until(() => !st.GetComponent<SpriteRenderer>().enabled, 500);
		Assert.Equal("100", s.score.starfishText.text);
		Assert.True(Bell(s.score.starfishBell));

		Starfish pearl = Pickup("bluePearl", Vector3.zero);
		pearl.type = CollectibleType.pearl;
		Oyster oy = Body<CircleCollider2D>("Oyster", new Vector3(100, 3, 0), 0).AddComponent<Oyster>();
		oy.GetComponent<Rigidbody2D>().isKinematic = true;
		oy.GetComponent<Collider2D>().isTrigger = true;
		oy.anim = oy.gameObject.AddComponent<Animator>();
		oy.pearlChance = 100;
		oy.pearl = Host.Prefab(pearl.gameObject);
		oy.pearlPosition = oy.exitPoint = oy.transform;
		Host.Run(0.3f);
		Assert.Equal(1, Count("bluePearl(Clone)"));
		s.fish.transform.position = new Vector3(100, 6, 0);
		Host.Run(1f);
		// The pearl grown by the oyster adds 210, taking the count from 100 to 310.
		Assert.Equal(100 + 210, s.gsc.starfishCount);

		GameObject crate = Body<BoxCollider2D>("Crate", new Vector3(150, 110, 0));
		crate.GetComponent<BoxCollider2D>().size = new Vector2(4, 4);
		Crate c = crate.AddComponent<Crate>();
		c.dustPS = c.smallSplinterPS = c.mediumSplinterPS = c.largeSplinterPS = Particles(crate);
		c.starfishChance = 100;
		c.starfish = Host.Prefab(Pickup("Starfish", Vector3.zero).gameObject);
		c.trashObjects.Add(Host.Prefab(Body<BoxCollider2D>("Trash", Vector3.zero)));
		c.trashObjects[0].AddComponent<Trash>();
		// Dropped from y = 110, the crate loses one health on landing. Putting it back up and
		// dropping it again breaks it, spilling 2 to 3 starfish and 2 to 5 pieces of trash.
		Host.Run(5f);
		Assert.Equal(2, c.health);
		crate.transform.position = new Vector3(150, 110, 0);
		Host.Run(5f);
		Assert.False(crate.GetComponent<SpriteRenderer>().enabled);
		Assert.InRange(Count("Starfish(Clone)"), 2, 3);
		Assert.InRange(Count("Trash(Clone)"), 2, 5);

		// a light hit that still passes the damage threshold cracks a fresh crate once
		GameObject light = Body<BoxCollider2D>("Crate", new Vector3(180, 3.3f, 0));
		light.GetComponent<BoxCollider2D>().size = new Vector2(4, 4);
		Crate lc = light.AddComponent<Crate>();
		lc.dustPS = lc.smallSplinterPS = lc.mediumSplinterPS = lc.largeSplinterPS = Particles(light);
		Host.Run(1f);
		Assert.Equal(3, lc.health);
		Assert.True(light.GetComponent<SpriteRenderer>().enabled);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BubblesRiseFromHolesAndAheadOfTheFishAndTouchingOneInflatesTheFish() {
		PlayScene s = Play();
		GameObject bubble = new GameObject("Bubble");
		GameObject body = Body<CircleCollider2D>("bubbleBody", Vector3.zero, 0);
		body.tag = "bubble";
		body.transform.parent = bubble.transform;
		body.GetComponent<CircleCollider2D>().enabled = false;
		Bubble b = body.AddComponent<Bubble>();
		b.parent = bubble;
		// The bubble template is a "Bubble" root with a tagged child body that carries the Bubble
		// script and starts with its collider off.
		b.upSpeed = 5;
		b.IgnoreCollisonDelay = 0;
		Host.Prefab(bubble);
		BubbleHole hole = Make<BubbleHole>("BubbleHole");
		hole.transform.position = new Vector3(300, -1, 0);
		hole.bubble = bubble;
		hole.minBubbles = 3; hole.maxBubbles = 4;
		hole.minBubbleDelay = hole.maxBubbleDelay = 0.1f;
		// Bursts of 3 to 4 bubbles, 0.1 s apart, with 5 s between bursts. Over the next 5 s the
		// hole gains exactly 3 more children.
		hole.minBurstDelay = hole.maxBurstDelay = 5;
		BubbleGeneration gen = Make<BubbleGeneration>();
		gen.bubble = bubble;
		gen.cameraTransform = s.cam.transform;
		gen.playerTransform = s.fish.transform;
		gen.score = s.score;
		gen.firstBubbleLevel = 0;
		s.score.maxLevel = 50;
		Host.Run(1f);
		Assert.True(hole.transform.childCount >= 3);
		Assert.True(hole.transform.GetChild(0).GetChild(0).position.y > 1);
		int bubbles = hole.transform.childCount;
		Host.Run(5f);
		Assert.Equal(bubbles + 3, hole.transform.childCount);

		// A bubble is put under the fish, which falls onto it from y = 14. Touching it removes the
		// bubble's child, inflates the fish and lowers its mass below 1.
		GameObject touched = (GameObject)Object.Instantiate(bubble, new Vector3(20, 8, 0), Quaternion.identity);
		s.fish.transform.position = new Vector3(20, 14, 0);
		Host.Run(1f);
		Assert.Equal(0, touched.transform.childCount);
		Assert.True(s.fish.GetComponent<Animator>().GetFloat("Inflate") > 0);
		Assert.True(s.fish.GetComponent<Rigidbody2D>().mass < 1);

		Fling(s.fish, new Vector2(-150, -100));
		Transform[] ahead = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Bubble(Clone)" && t.parent == null && t != touched.transform).ToArray();
		Assert.NotEmpty(ahead);
		// After a fling, every free bubble other than the touched one is more than 10 units ahead
		// of the fish.
		Assert.All(ahead, t => Assert.True(t.position.x > s.fish.transform.position.x + 10));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FishDroppedOnTheFloorComesToRestOnItAndIsGrounded() {
		FlingMovement f = Play().fish;
		f.transform.position = new Vector3(20, 20, 0);
		Host.Run(0.5f);
		Assert.False(f.isGrounded);
		Host.Run(3f);
		Assert.True(Resting(f));
		// Dropped from y = 20, the fish is still in the air after 0.5 s. By 3.5 s it is resting
		// between y = 2 and 3.3 and has made bounce clouds.
		Assert.InRange(f.transform.position.y, 2f, 3.3f);
		Assert.True(f.bounceClouds.emitted > 0);
		Assert.Empty(Host.Errors);
	}
}
