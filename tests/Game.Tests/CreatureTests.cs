/*
 * Exercises each sea creature and prop component on its own in a small built scene. Each test
 * wires the creature's fields by hand, steps frames and then checks sounds, particles, animator
 * values, colliders and the fish's state; the mine test alone loads the registered Main scene
 * instead. Fish fills the FlingMovement references with throwaway objects, Body and Part add a
 * positioned Rigidbody2D, and With attaches a component to an existing object. Seen samples a
 * condition on every frame, so short states such as a blink are caught even when they are over
 * before the test looks.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CreatureTests : Stage {

	// The scene around the fish: SceneScripts, camera rig, fader, and the fish ("Fish" root and its "body" collider, both tagged Player).
	static FlingMovement Fish(float x, float y, float gravity = 0) {
		Make<GameStateControl>("SceneScripts").tag = "SceneScripts";
		FlingMovement f = Make<FlingMovement>("Fish");
		GameObject g = f.gameObject;
		g.tag = "Player";
		// Gravity defaults to 0, so the fish stays where it is put. The algae, platform and manta
		// ray tests pass 1 so that the fish falls.
		g.AddComponent<Rigidbody2D>().gravityScale = gravity;
		g.AddComponent<Animator>(); g.AddComponent<TrailRenderer>();
		f.airstreamAS = g.AddComponent<AudioSource>();
		f.shReciever = g.AddComponent<ShowHideReciever>();
		f.bodyCollider = Make<CircleCollider2D>("body", g);
		f.bodyCollider.tag = "Player";
		f.bodyCollider.sharedMaterial = new PhysicsMaterial2D();
		f.bodyTransform = f.bodyCollider.transform;
		// The three cloud fields share one ParticleSystem, so an emission through any of them
		// shows up on the same emitted counter.
		f.jumpClouds = f.bounceClouds = f.bounceStones = Make<ParticleSystem>("clouds", g);
		f.jumpClouds.gameObject.AddComponent<Renderer>();
		// Disabled so that its own per-frame updates do not run in these tests. The same holds for
		// guiEvents and dynCam below.
		f.spDisplay = Make<StretchPercentage>(); f.spDisplay.enabled = false;
		// Every face field points at one GameObject, so switching between the dead face and the
		// normal face leaves it in whichever state was set last.
		f.irisGroup = f.deadEyeLeft = f.deadEyeRight = f.normalMouth = f.deadMouth = f.eyelids = f.eyelids_closed = new GameObject("face");
		f.guiEvents = Make<GUIEvents>(); f.guiEvents.enabled = false;
		f.selCircle = Make<SelectionCircle>(); f.selCircle.gameObject.AddComponent<SpriteRenderer>();
		f.selCircle.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
		f.sF = Make<RawImage>("fader").gameObject.AddComponent<ScreenFader>();
		f.dynCam = Make<DynamicCamera>("CameraRig"); f.dynCam.enabled = false;
		// The camera sits under the rig and is tagged MainCamera, so Camera.main finds it.
		Make<Camera>("Main Camera", f.dynCam.gameObject).tag = "MainCamera";
		g.transform.position = new Vector3(x, y);
		return f;
	}

	/// <summary>
	/// Creates a named component at (x, y) on an object with a Rigidbody2D. A gravity of 0 keeps it
	/// where it was placed.
	/// </summary>
	static T Body<T>(string name, float x, float y, float gravity = 0) where T : Component {
		T c = Make<T>(name);
		c.transform.position = new Vector3(x, y);
		c.gameObject.AddComponent<Rigidbody2D>().gravityScale = gravity;
		return c;
	}

	static T With<T>(Component c) where T : Component { return c.gameObject.AddComponent<T>(); }
	/// <summary>
	/// Runs frames, counting each as 0.02 s, and reports whether the condition held on any of them.
	/// Seen(1, ...) runs 50 frames, at t = 0, 0.02 and so on up to 0.98. The 1e-4 margin stops
	/// rounding in the float sum from adding a 51st frame.
	/// </summary>
	static bool Seen(float seconds, System.Func<bool> what) {
		bool seen = false;
		for (float t = 0; t < seconds - 1e-4f; t += 0.02f) { Host.Frame(); seen |= what(); }
		return seen;
	}
	/// <summary>
	/// Reads the alpha of the shared material on the object's SpriteRenderer. The fade checks use
	/// it, so a fade must be applied to that material to be seen here.
	/// </summary>
	static float Alpha(Component c) { return c.GetComponent<SpriteRenderer>().sharedMaterial.color.a; }

	[Fact]
	public void MineHitHardExplodesShakesTheCameraFadesItsChainAndKillsTheFishNearby() {
		Scenes.Register();
		Application.LoadLevel("Main");
		FlingMovement fish = Scenes.Current.fish;
		// The fish starts 3 units left of the mine at x = 20 and is then shot right at 60 units/s,
		// so it strikes the mine hard.
		fish.transform.position = new Vector3(17, 2);
		GameObject group = new GameObject("MineGroup");
		Mine mine = Make<Mine>("Mine", group);
		mine.transform.position = new Vector3(20, 2);
		// The chain shares the MineGroup parent with the mine. The faded chain alpha asserted
		// below depends on that grouping.
		mine.parent = group;
		mine.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
		With<CircleCollider2D>(mine); With<SpriteRenderer>(mine);
		AudioSource au = With<AudioSource>(mine);
		mine.boom = new AudioClip();
		mine.explosionPS = Make<ParticleSystem>("smoke", mine.gameObject);
		mine.shardPS = Make<ParticleSystem>("shards", mine.gameObject);
		AnchorChain chain = Make<AnchorChain>("Chain", group);
		chain.hj = With<HingeJoint2D>(chain); With<SpriteRenderer>(chain);
		Explosion ex = Make<Explosion>();
		With<SpriteRenderer>(ex);
		// A blast radius of 8 around the mine easily covers the fish, which is at most 3 units
		// away.
		CircleCollider2D blast = With<CircleCollider2D>(ex); blast.isTrigger = true; blast.radius = 8;
		// The mine spawns its explosion from this prefab. The last assertion checks that the clone
		// has been removed again within 0.6 s.
		mine.explosion = Host.Prefab(ex.gameObject);
		fish.GetComponent<Rigidbody2D>().velocity = new Vector2(60, 0);

		Host.Run(0.6f);

		Assert.Empty(Host.Errors);
		Assert.Contains(mine.boom, au.played);
		Assert.True(mine.explosionPS.isPlaying);
		Assert.Equal(4, mine.shardPS.emitted);
		Assert.False(mine.GetComponent<SpriteRenderer>().enabled);
		Assert.False(mine.GetComponent<CircleCollider2D>().enabled);
		Assert.True(fish.dynCam.GetComponent<Animator>().GetFloat("Shake") >= 0.49f);
		Assert.True(Alpha(chain) < 1);
		Assert.True(fish.isDead);
		Assert.Null(GameObject.Find("Explosion(Clone)"));
	}

	static ZZZ Z() {
		ZZZ z = Body<ZZZ>("Z", 0, 0);
		With<SpriteRenderer>(z);
		return z;
	}

	[Fact]
	public void PiranhaWakesWhenTheFishComesNearChasesCatchesAndMunchesIt() {
		// At x = 40 the fish is about 40 units from the piranha at (0, 6), outside its detection
		// radius of 20.
		FlingMovement fish = Fish(40, 0);
		Piranha p = Body<Piranha>("Piranha", 0, 6);
		Animator anim = With<Animator>(p); AudioSource au = With<AudioSource>(p);
		p.detectionRadius = 20; p.speed = 50; p.munch = new AudioClip();
		p.zzz1 = Z(); p.zzz2 = Z(); p.zzz3 = Z();
		PiranhaCatch mouth = Make<PiranhaCatch>("mouth", p.gameObject);
		// The mouth trigger sits 6 below the piranha, at y = 0, the fish's height.
		mouth.transform.localPosition = new Vector3(0, -6);
		With<CircleCollider2D>(mouth).isTrigger = true;

		// One frame runs before the message so that the piranha has started. ResetZ1 then starts
		// the first floating Z.
		Host.Frame();
		p.SendMessage("ResetZ1");
		Host.Run(0.4f);
		Assert.False(anim.GetBool("Awake"));
		Assert.True(Alpha(p.zzz1) > 0);
		// The Z was created at the origin and now shows above 7.5, having risen past the piranha
		// at y = 6 within 0.4 s.
		Assert.True(p.zzz1.transform.position.y > 7.5f);

		// The fish moves to (3, 0), about 6.7 units from the piranha, well inside the radius of
		// 20.
		fish.transform.position = new Vector3(3, 0);
		Host.Run(1f);

		Assert.Empty(Host.Errors);
		Assert.True(anim.GetBool("Awake"));
		Assert.Equal(0, Alpha(p.zzz1));
		Assert.True(fish.isDead);
		Assert.True(fish.shReciever.isHidden);
		Assert.Contains(p.munch, au.played);
		Assert.True(anim.GetBool("Munch"));
	}

	[Fact]
	public void RamFishRagesAtTheFishInSightRamsItCalmsDownWhenItLeavesAndBlinks() {
		FlingMovement fish = Fish(40, 0);
		RamFish r = Body<RamFish>("Ramfish", 0, 0);
		r.tag = "Ramfish";
		r.GetComponent<Rigidbody2D>().drag = 1;
		// Patrol speed 5 and ram speed 10. The animator's Speed reads 0.5 while the ram fish
		// patrols and goes above 0.55 only while it rams.
		r.patrolDistance = 10; r.patrolSpeed = 5; r.ramSpeed = 10;
		Animator anim = With<Animator>(r); AudioSource au = With<AudioSource>(r);
		r.aggro = new AudioClip(); r.hit = new AudioClip();
		r.runCloud = Make<ParticleSystem>("cloud", r.gameObject);
		With<CircleCollider2D>(r);
		// The sight trigger is 20 wide and 6 high around the ram fish, so anything about 6 units
		// to either side lies inside it.
		BoxCollider2D sight = With<BoxCollider2D>(r); sight.isTrigger = true; sight.size = new Vector2(20, 6);
		RamfishBlink blink = With<RamfishBlink>(r);
		blink.shReciever = With<ShowHideReciever>(r);
		blink.srLeftEyelid = Make<SpriteRenderer>("l", r.gameObject); blink.srRightEyelid = Make<SpriteRenderer>("r", r.gameObject);
		blink.srLeftEyelidClosed = Make<SpriteRenderer>("lc", r.gameObject); blink.srRightEyelidClosed = Make<SpriteRenderer>("rc", r.gameObject);
		blink.srLeftEyelidClosed.enabled = blink.srRightEyelidClosed.enabled = false;
		// A blink is the closed left lid shown while the open left lid is hidden. It is collected
		// with |= across all three phases, because it can happen at any time.
		System.Func<bool> blinking = () => blink.srLeftEyelidClosed.enabled && !blink.srLeftEyelid.enabled;

		bool blinked = Seen(1, blinking);
		Assert.True(r.transform.position.x > 1);
		Assert.Equal(0.5f, anim.GetFloat("Speed"), 3);

		// a stone lying in sight on the other side does not draw the ram away from the fish
		Make<CircleCollider2D>("Stone").transform.position = r.transform.position - new Vector3(6, 0);
		fish.transform.position = r.transform.position + new Vector3(6, 0);
		blinked |= Seen(2, blinking);
		Assert.Equal(10, r.runCloud.emitted);
		Assert.Contains(r.aggro, au.played);
		Assert.Contains(r.hit, au.played);
		Assert.True(anim.GetFloat("Speed") > 0.55f);

		// At x = 100 the fish is far outside the sight box, so the ram fish calms back to its
		// patrol Speed of 0.5.
		fish.transform.position = new Vector3(100, 0);
		blinked |= Seen(2.3f, blinking);
		Assert.Equal(0.5f, anim.GetFloat("Speed"), 3);
		Assert.True(blinked);
		Assert.Empty(Host.Errors);
	}

	static T Part<T>(string name, GameObject parent, float x, float y, float radius) where T : Component {
		T c = Make<T>(name, parent);
		c.transform.position = new Vector3(x, y);
		c.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
		CircleCollider2D cc = With<CircleCollider2D>(c); cc.isTrigger = true; cc.radius = radius;
		return c;
	}

	[Fact]
	public void ElectricEelShocksTheFishAtItsHeadFlashesForFiveSecondsAndStopsBodiesAtItsTail() {
		// The fish starts at x = -3 and moves right at 10 units/s, so it reaches the head trigger
		// of radius 1 at the origin after about 0.2 s.
		FlingMovement fish = Fish(-3, 0);
		ShockReciever shock = With<ShockReciever>(fish);
		shock.auSo = Make<AudioSource>("zap", fish.gameObject); shock.shockPS = Make<ParticleSystem>("sparks", fish.gameObject);
		SpriteRenderer skin = Make<SpriteRenderer>("skin", fish.gameObject);
		fish.GetComponent<Rigidbody2D>().velocity = new Vector2(10, 0);
		// The rock moves right at the same speed 20 units up, toward the tail at (0, 20).
		CircleCollider2D rock = Body<CircleCollider2D>("rock", -3, 20);
		rock.GetComponent<Rigidbody2D>().velocity = new Vector2(10, 0);

		EelMain eel = Make<EelMain>("Eel");
		AudioSource au = With<AudioSource>(eel); eel.discharge = new AudioClip();
		ShockFX head = Part<ShockFX>("head", eel.gameObject, 0, 0, 1);
		EelHead eh = With<EelHead>(head); eh.eelMainScript = eel; eh.eyelidSR = Make<SpriteRenderer>("lid", head.gameObject);
		With<ShockTrigger>(head).sh = With<ShowHideReciever>(eel);
		ShockFX tail = Part<ShockFX>("tail", eel.gameObject, 0, 20, 1);
		With<ElectricEel>(tail);
		foreach (ShockFX fx in new[] { head, tail }) {
			fx.bodySR = With<SpriteRenderer>(fx);
			fx.regularSprite = new Sprite(); fx.shockSprite = new Sprite();
			fx.pS = Make<ParticleSystem>("ps", fx.gameObject); With<Renderer>(fx.pS);
		}

		Host.Run(0.3f);
		Assert.True(eel.shockFXActive);
		Assert.Contains(eel.discharge, au.played);
		Assert.True(head.pS.isPlaying && tail.pS.isPlaying);
		// Each half is sampled on its own over 0.2 s: at some frame the head shows its shock
		// sprite, and at some frame the tail shows its regular sprite.
		Assert.True(Seen(0.2f, () => head.bodySR.sprite == head.shockSprite) && Seen(0.2f, () => tail.bodySR.sprite == tail.regularSprite));
		Assert.True(shock.isShocked);
		Assert.NotEqual(Color.white, skin.color);
		Assert.True(rock.GetComponent<Rigidbody2D>().velocity.magnitude < 1);
		Host.Run(0.2f);
		// 0.5 s in, the shocked fish has been thrown at over 30 units/s, three times its approach
		// speed.
		Assert.True(fish.GetComponent<Rigidbody2D>().velocity.magnitude > 30);

		// At 2.8 s the fish's shock has ended: three zap sounds, 30 sparks and a white skin again.
		// The eel's own effect is still running until the check at 5.3 s.
		Host.Run(2.3f);
		Assert.False(shock.isShocked);
		Assert.Equal(3, shock.auSo.played.Count);
		Assert.Equal(30, shock.shockPS.emitted);
		Assert.Equal(Color.white, skin.color);
		Host.Run(2.5f);
		Assert.False(eel.shockFXActive);
		Assert.Equal(head.regularSprite, head.bodySR.sprite);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void OysterGrowsAPearlSwallowsTheFishFlipsOverAndSpitsItOutTheOtherSide() {
		// The fish starts at x = -6 and swims right at 10 units/s into the mouth trigger of radius
		// 1.5 at the origin.
		FlingMovement fish = Fish(-6, 0);
		fish.GetComponent<Rigidbody2D>().velocity = new Vector2(10, 0);
		Oyster o = Make<Oyster>();
		CircleCollider2D mouth = With<CircleCollider2D>(o); mouth.isTrigger = true; mouth.radius = 1.5f;
		AudioSource au = With<AudioSource>(o);
		o.chomp = new AudioClip(); o.spit = new AudioClip();
		// pearlChance is 100, so a pearl is grown within the first 0.3 s.
		o.flipAnimSpeed = 900; o.spitStrength = 1000; o.pearlChance = 100;
		OysterBody body = Make<OysterBody>("body", o.gameObject);
		o.anim = With<Animator>(body);
		o.exitPoint = Make<Transform>("exit", o.gameObject); o.exitPoint.position = new Vector3(-3, 2);
		o.pearlPosition = Make<Transform>("pearlAt", o.gameObject); o.pearlPosition.position = new Vector3(0, 0.5f);
		Pearl pearl = Make<Pearl>("pearl");
		With<SpriteRenderer>(pearl); With<AudioSource>(pearl);
		pearl.psGlitter = Make<ParticleSystem>("glitter", pearl.gameObject); With<Renderer>(pearl.psGlitter);
		ParticleSystem stars = Make<ParticleSystem>("stars", pearl.gameObject); With<Renderer>(stars);
		With<Starfish>(pearl).starParticles = stars;
		o.pearl = Host.Prefab(pearl.gameObject);

		Host.Run(0.3f);
		GameObject grown = GameObject.Find("pearl(Clone)");
		Assert.Equal(new Vector3(0, 0.5f), grown.transform.position);
		Assert.Equal("Oyst", grown.GetComponent<Pearl>().psGlitter.GetComponent<Renderer>().sortingLayerName);
		Host.Run(0.3f);
		Assert.Contains(o.chomp, au.played);
		Assert.True(o.anim.GetBool("close"));
		Assert.False(mouth.enabled);
		// Eat and, further down, Spit are called on the body directly instead of waiting for the
		// animator to reach them.
		body.SendMessage("Eat");
		Assert.True(fish.shReciever.isHidden);
		Host.Run(0.2f);
		Assert.True(o.anim.GetBool("spit"));
		// transform.right.x of -1 means the oyster has turned half a turn. At flipAnimSpeed 900
		// this takes only part of the 0.2 s.
		Assert.Equal(-1, o.transform.right.x, 3);

		body.SendMessage("Spit");
		Assert.False(fish.shReciever.isHidden);
		// The exit point was placed at (-3, 2). Once the oyster has flipped, it lies mirrored at
		// (3, 2), and that is where the spat-out fish appears.
		Assert.Equal(new Vector3(3, 2), fish.transform.position);
		Assert.Contains(o.spit, au.played);
		Host.Run(1.1f);
		Vector2 v = fish.GetComponent<Rigidbody2D>().velocity;
		Assert.True(v.x > 5 && v.y > 5);
		Assert.True(mouth.enabled);
		Assert.False(o.anim.GetBool("close"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AlgaeCatchesTheFallingFishHoldsItStillAndLetsGoWhenItFlingsAway() {
		// The fish falls from y = 12 under gravity 1 onto the algae at the origin.
		FlingMovement fish = Fish(0, 12, 1);
		Rigidbody2D rb = fish.GetComponent<Rigidbody2D>();
		Algae a = Make<Algae>();
		With<Animator>(a); AudioSource au = With<AudioSource>(a);
		a.enter = new AudioClip(); a.exit = new AudioClip();
		a.leafPS = Make<ParticleSystem>("leaves", a.gameObject);

		Host.Run(3.5f);
		Assert.True(fish.isHold);
		// While held, the fish has a drag of 20 and no gravity, so over the next 0.5 s its height
		// stays the same to two decimals.
		Assert.Equal(20, rb.drag);
		Assert.Equal(0, rb.gravityScale);
		Assert.Contains(a.enter, au.played);
		Assert.True(a.leafPS.emitted > 0);
		float y = fish.transform.position.y;
		Host.Run(0.5f);
		Assert.Equal(y, fish.transform.position.y, 2);

		fish.breakAlgaeHold = true; // what a fling sets
		Host.Run(0.5f);
		Assert.False(fish.isHold);
		Assert.Equal(0, rb.drag);
		// On release, drag and gravity go back to 0 and 1, and the fish drops more than 0.5 units
		// within 0.5 s.
		Assert.Equal(1, rb.gravityScale);
		Assert.Contains(a.exit, au.played);
		Assert.True(fish.transform.position.y < y - 0.5f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CurrentTurnsToARandomDirectionAndPushesTheFishAlongIt() {
		FlingMovement fish = Fish(0, 0);
		Current c = Make<Current>();
		BoxCollider2D area = With<BoxCollider2D>(c); area.isTrigger = true; area.size = new Vector2(40, 40);
		// Minimum and maximum are both 30, so only the direction is random. The checks below cover
		// the direction (not straight up, and the fish moving along it) and the speed (over 20).
		c.minStrength = c.maxStrength = 30;
		ParticleSystem flow = Make<ParticleSystem>("bluestuff", c.gameObject); With<Renderer>(flow);

		Host.Run(1f);
		Vector2 v = fish.GetComponent<Rigidbody2D>().velocity;
		Assert.True(c.transform.up.y < 0.9f);
		Assert.True(Vector2.Dot(v.normalized, c.transform.up) > 0.99f);
		Assert.True(v.magnitude > 20);
		Assert.Equal(15, flow.startSpeed);
		// Turning the object off and on again makes the current set up its flow particles anew,
		// and the emission rate afterwards is checked as 15.
		c.gameObject.SetActive(false);
		c.gameObject.SetActive(true);
		Assert.Equal(15, flow.emissionRate);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// A floor is 100 wide and 1 high, centred at x = 0 and at height y, and tagged Floor.
	/// </summary>
	static void Floor(float y) {
		BoxCollider2D f = Make<BoxCollider2D>("Floor");
		f.tag = "Floor"; f.size = new Vector2(100, 1); f.transform.position = new Vector3(0, y);
	}

	static Platform Plat(GameObject terrain, float x, float brokenChance) {
		Platform p = Make<Platform>("Platform", terrain);
		p.brokenChance = brokenChance; p.regularColor = Color.green; p.brokenColor = Color.red;
		With<PolygonCollider2D>(p).points = new[] { new Vector2(-5, -0.5f), new Vector2(5, 0.5f) };
		// Kinematic, so the platform stays put until breaking makes it fall, as the test checks
		// through isKinematic.
		With<Rigidbody2D>(p).isKinematic = true;
		p.spriteContainer = Make<SpriteRenderer>("sprite", p.gameObject).gameObject;
		p.particleList.Add(Make<ParticleSystem>("crumbs", p.gameObject));
		p.transform.position = new Vector3(x, 0);
		return p;
	}

	[Fact]
	public void PlatformsSpawnWhatTheLevelRulesAllowAndABrokenOneBreaksUnderTheFishFallsAndFades() {
		FlingMovement fish = Fish(0, 3, 1);
		GameObject terrain = new GameObject("Terrain") { tag = "TerrainDisplayer" };
		TerrainDisplayer td = terrain.AddComponent<TerrainDisplayer>();
		// This rule only covers levels 1000 to 2000, and the test asserts that no clone of it
		// appears. The Urchin rule below, with MaxLevel 1000, does spawn.
		td.PrefabRules.Add(new Endless2DTerrain.PrefabRule { PrefabToClone = Host.Prefab(new GameObject("Later")), MinLevel = 1000, MaxLevel = 2000 });
		td.PrefabRules.Add(new Endless2DTerrain.PrefabRule { PrefabToClone = Host.Prefab(new GameObject("Urchin")), MaxLevel = 1000 });
		// The broken platform sits under the fish, which falls from y = 3. The whole one sits at x
		// = 20, out of the fish's way.
		Platform broken = Plat(terrain, 0, 102), whole = Plat(terrain, 20, 0);
		whole.prefabInfos.Add(new platformPrefabInfo { name = "Later", spawnChance = 102 });
		whole.prefabInfos.Add(new platformPrefabInfo { name = "Urchin", spawnChance = 102, yOffset = 2 });
		Floor(-6);
		ParticleSystem crumbs = broken.particleList[0];

		Host.Run(1f);
		Assert.Equal(Color.green, whole.spriteContainer.GetComponent<SpriteRenderer>().sharedMaterial.color);
		Assert.Null(GameObject.Find("Later(Clone)"));
		GameObject spawned = GameObject.Find("Urchin(Clone)");
		Assert.Equal(terrain.transform, spawned.transform.parent);
		// The platform is at y = 0 and the prefab info's yOffset is 2, so the urchin clone is
		// placed at y = 2 and parented to the terrain.
		Assert.Equal(2, spawned.transform.position.y, 3);
		Assert.Equal(Color.red, broken.spriteContainer.GetComponent<SpriteRenderer>().sharedMaterial.color);
		Assert.True(crumbs.emitted >= 1);
		Assert.True(broken.GetComponent<Rigidbody2D>().isKinematic);

		Host.Run(4f);
		// After 5 s the broken platform is no longer kinematic, has its collider off, keeps
		// shedding crumbs and has started to fade, while the whole one stays at y = 0.
		Assert.False(broken.GetComponent<Rigidbody2D>().isKinematic);
		Assert.False(broken.GetComponent<PolygonCollider2D>().enabled);
		Assert.True(crumbs.emitted >= 17);
		Assert.True(Alpha(broken.spriteContainer.transform) < 1);
		Assert.Equal(0, whole.transform.position.y);
		// reused by the terrain, the faded platform shows again
		broken.gameObject.SetActive(false);
		broken.gameObject.SetActive(true);
		Host.Run(0.2f);
		Assert.Equal(1, Alpha(broken.spriteContainer.transform));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BarrelDropsStonesThatTurnDeadlyOnLeavingItAndKillTheFishBelow() {
		// The fish waits 5 units below the barrel, in the path of anything that drops from its
		// hatch.
		FlingMovement fish = Fish(0, -5);
		Barrel b = Make<Barrel>();
		BoxCollider2D hatch = With<BoxCollider2D>(b); hatch.isTrigger = true; hatch.size = new Vector2(2, 2);
		With<AudioSource>(b);
		b.maxStones = 2;
		// The stone prefab has gravity 1, so each clone falls out of the barrel toward the fish.
		RadioactiveStone st = Body<RadioactiveStone>("stone", 0, 0, 1);
		st.tag = "RadioactiveStone";
		With<CircleCollider2D>(st).radius = 0.3f; With<AudioSource>(st);
		st.stoneParticles = Make<ParticleSystem>("glow", st.gameObject); With<Renderer>(st.stoneParticles);
		b.radStone = Host.Prefab(st.gameObject);

		Host.Run(2f);
		GameObject[] stones = GameObject.FindGameObjectsWithTag("RadioactiveStone");
		// maxStones is 2, so exactly two stones exist after 2 s, even though the barrel would
		// otherwise keep dropping them.
		Assert.Equal(2, stones.Length);
		Assert.True(stones[0].GetComponent<RadioactiveStone>().stoneParticles.isPlaying);
		Assert.Equal("Stuff", stones[0].GetComponent<RadioactiveStone>().stoneParticles.GetComponent<Renderer>().sortingLayerName);
		Assert.True(fish.isDead);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RocksClatterAndThudTrashFadesAwayAndSpikesSparkle() {
		Floor(-1);
		AudioClip impact = new AudioClip(), thud = new AudioClip();
		Rock rock = Body<Rock>("rock", 0, 1, 1);
		With<CircleCollider2D>(rock); AudioSource ra = With<AudioSource>(rock);
		rock.impact1 = rock.impact2 = rock.impact3 = impact; rock.thud1 = rock.thud2 = rock.thud3 = thud;
		// The rock hits the floor at y = -1 hard, at 20 units/s. Its sound list must be exactly
		// one impact followed by one thud.
		rock.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -20);
		Trash trash = Body<Trash>("trash", 5, 1, 1);
		With<CircleCollider2D>(trash); With<SpriteRenderer>(trash); AudioSource ta = With<AudioSource>(trash);
		trash.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -5);
		Spike spike = Make<Spike>();
		spike.ps = Make<ParticleSystem>("sparkle", spike.gameObject);

		Host.Run(0.5f);
		Assert.Equal(new[] { impact, thud }, ra.played);
		// The trash falls gently, at 5 units/s, and makes a single sound.
		Assert.Single(ta.played);
		Host.Run(5f);
		Assert.False(trash.GetComponent<CircleCollider2D>().enabled);
		Assert.True(Alpha(trash) < 1);
		Host.Run(1f);
		// Unity's == compares true against null once the object has been destroyed, so this passes
		// when the trash has removed itself within 6.5 s.
		Assert.True(trash == null);
		Assert.True(spike.ps.emitted >= 1);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void OctopusWavesOnceAtThePassingFishAndTheSeaUrchinKillsIt() {
		// The fish starts at x = -10 and moves right at 10 units/s. It reaches the octopus box at
		// x = -5 after about 0.5 s and the sea urchin at the origin after about 1 s.
		FlingMovement fish = Fish(-10, 0);
		fish.GetComponent<Rigidbody2D>().velocity = new Vector2(10, 0);
		octopus oc = Make<octopus>("Octopus");
		Animator anim = With<Animator>(oc);
		oc.lineMaterial = new Material();
		oc.flag = new GameObject("flag"); oc.trophy = new GameObject("trophy");
		oc.flag.SetActive(false); oc.trophy.SetActive(false);
		OctopusBoxCollider box = Make<OctopusBoxCollider>("box", oc.gameObject);
		BoxCollider2D bc = With<BoxCollider2D>(box); bc.isTrigger = true; bc.size = new Vector2(2, 10);
		oc.transform.position = new Vector3(-5, 0);
		SeaUrchin urchin = Make<SeaUrchin>();
		With<CircleCollider2D>(urchin).isTrigger = true;

		Host.Run(0.6f);
		Assert.True(anim.GetBool("wave"));
		Assert.True(oc.trophy.activeSelf);
		// The octopus's LineRenderer reaches from it up to (-5, 50).
		Assert.Equal(new Vector3(-5, 50), oc.GetComponent<LineRenderer>().positions[1]);
		oc.SendMessage("ResetFlagWave");
		// After ResetFlagWave, a second Wave leaves the flag down, so the wave happens only once.
		oc.Wave();
		Assert.False(anim.GetBool("wave"));
		Host.Run(0.4f);
		Assert.True(fish.isDead);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void JellyfishSwimsOnEachStrokeSqueaksAtMostOnceASecondAndTurnsBackAfterABump() {
		Jellyfish j = Body<Jellyfish>("Jelly", 0, 0);
		With<CircleCollider2D>(j); AudioSource au = With<AudioSource>(j);
		j.squeak = new AudioClip(); j.rotationSpeed = 900; j.swimSpeed = 100;
		Host.Frame();
		// Two strokes in the same frame still produce only one squeak.
		j.SendMessage("Accel", 1f); j.SendMessage("Accel", 1f);
		Host.Frame();
		Assert.True(j.GetComponent<Rigidbody2D>().velocity.y > 3);
		Assert.Single(au.played);

		// The rock starts 3 units above the jellyfish and moves down at 10 units/s to bump it.
		// Within 1 s the jellyfish faces downward, since its rotationSpeed is 900.
		CircleCollider2D rock = Body<CircleCollider2D>("rock", 0, 3);
		rock.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -10);
		Host.Run(1f);
		Assert.True(j.transform.up.y < -0.99f);
		// More than a second has passed since the first squeak, so this stroke squeaks again.
		j.SendMessage("Accel", 1f);
		Assert.Equal(2, au.played.Count);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MantaRayTipsOffAFishThatStaysOnItThenTurnsBack() {
		// The fish is dropped from y = 1.5 onto the ray's wing, which runs from x = -3 to x = 3.
		FlingMovement fish = Fish(0, 1.5f, 1);
		MantaRay m = Make<MantaRay>();
		m.flipAnimSpeed = 360;
		PolygonCollider2D wing = With<PolygonCollider2D>(m);
		wing.points = new[] { new Vector2(-3, -0.5f), new Vector2(3, 0.5f) };
		With<Rigidbody2D>(m).isKinematic = true;

		Host.Run(2.5f);
		Assert.True(wing.enabled);
		Assert.True(fish.transform.position.y > 0.9f);
		// By 4 s the fish has stayed on too long. The wing collider is off, the ray faces down and
		// the fish has fallen below 0.
		Host.Run(1.5f);
		Assert.False(wing.enabled);
		Assert.True(m.transform.up.y < -0.99f);
		Assert.True(fish.transform.position.y < 0);
		// By 8.5 s the ray has turned back upright with its wing enabled again.
		Host.Run(4.5f);
		Assert.True(wing.enabled);
		Assert.True(m.transform.up.y > 0.99f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TurtleLaunchesWhatBouncesOffItAndSlimeSpreadsOnlyAtRest() {
		Make<Turtle>().gameObject.AddComponent<BoxCollider2D>();
		// The ball is dropped from y = 2 with bounciness 0.5 and ends above 5, higher than it
		// started, so the turtle must have added to the bounce.
		CircleCollider2D ball = Body<CircleCollider2D>("ball", 0, 2, 1);
		ball.sharedMaterial = new PhysicsMaterial2D { bounciness = 0.5f };
		Slime sl = Body<Slime>("slime", 20, 0);
		sl.retractionSpeed = sl.expandSpeed = 0.1f;
		sl.topSlime = new GameObject("top"); sl.bottomSlime = new GameObject("bottom");
		sl.topSlime.transform.localScale = sl.bottomSlime.transform.localScale = new Vector3(1, 0.5f, 1);
		// The slime at x = 20 starts half width. While it rests it spreads to full width, with the
		// top layer at 0 and the bottom at 1. Once it moves, it goes back to half.
		sl.transform.localScale = new Vector3(0.5f, 1, 1);

		Host.Run(1f);
		Assert.True(ball.transform.position.y > 5);
		Assert.Equal(0, sl.topSlime.transform.localScale.y);
		Assert.Equal(1, sl.bottomSlime.transform.localScale.y);
		Assert.Equal(1, sl.transform.localScale.x);
		sl.GetComponent<Rigidbody2D>().velocity = new Vector2(5, 0);
		Host.Run(0.2f);
		Assert.Equal(0.5f, sl.topSlime.transform.localScale.y, 3);
		Assert.Equal(0.5f, sl.transform.localScale.x, 3);
		Assert.Empty(Host.Errors);
	}
}
