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
		g.AddComponent<Rigidbody2D>().gravityScale = gravity;
		g.AddComponent<Animator>(); g.AddComponent<TrailRenderer>();
		f.airstreamAS = g.AddComponent<AudioSource>();
		f.shReciever = g.AddComponent<ShowHideReciever>();
		f.bodyCollider = Make<CircleCollider2D>("body", g);
		f.bodyCollider.tag = "Player";
		f.bodyCollider.sharedMaterial = new PhysicsMaterial2D();
		f.bodyTransform = f.bodyCollider.transform;
		f.jumpClouds = f.bounceClouds = f.bounceStones = Make<ParticleSystem>("clouds", g);
		f.jumpClouds.gameObject.AddComponent<Renderer>();
		f.spDisplay = Make<StretchPercentage>(); f.spDisplay.enabled = false;
		f.irisGroup = f.deadEyeLeft = f.deadEyeRight = f.normalMouth = f.deadMouth = f.eyelids = f.eyelids_closed = new GameObject("face");
		f.guiEvents = Make<GUIEvents>(); f.guiEvents.enabled = false;
		f.selCircle = Make<SelectionCircle>(); f.selCircle.gameObject.AddComponent<SpriteRenderer>();
		f.selCircle.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
		f.sF = Make<RawImage>("fader").gameObject.AddComponent<ScreenFader>();
		f.dynCam = Make<DynamicCamera>("CameraRig"); f.dynCam.enabled = false;
		Make<Camera>("Main Camera", f.dynCam.gameObject).tag = "MainCamera";
		g.transform.position = new Vector3(x, y);
		return f;
	}

	static T Body<T>(string name, float x, float y, float gravity = 0) where T : Component {
		T c = Make<T>(name);
		c.transform.position = new Vector3(x, y);
		c.gameObject.AddComponent<Rigidbody2D>().gravityScale = gravity;
		return c;
	}

	static T With<T>(Component c) where T : Component { return c.gameObject.AddComponent<T>(); }
	static float Alpha(Component c) { return c.GetComponent<SpriteRenderer>().sharedMaterial.color.a; }

	[Fact]
	public void MineHitHardExplodesShakesTheCameraFadesItsChainAndKillsTheFishNearby() {
		FlingMovement fish = Fish(-3, 0);
		GameObject group = new GameObject("MineGroup");
		Mine mine = Make<Mine>("Mine", group);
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
		CircleCollider2D blast = With<CircleCollider2D>(ex); blast.isTrigger = true; blast.radius = 8;
		mine.explosion = Host.Prefab(ex.gameObject);
		fish.GetComponent<Rigidbody2D>().velocity = new Vector2(60, 0);

		Host.Run(0.6f);

		Assert.Empty(Host.Errors);
		Assert.Contains(mine.boom, au.played);
		Assert.True(mine.explosionPS.isPlaying);
		Assert.Equal(4, mine.shardPS.emitted);
		Assert.False(mine.GetComponent<SpriteRenderer>().enabled);
		Assert.False(mine.GetComponent<CircleCollider2D>().enabled);
		Assert.True(fish.dynCam.screenshake >= 0.5f);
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
		FlingMovement fish = Fish(40, 0);
		Piranha p = Body<Piranha>("Piranha", 0, 6);
		Animator anim = With<Animator>(p); AudioSource au = With<AudioSource>(p);
		p.detectionRadius = 20; p.speed = 50; p.munch = new AudioClip();
		p.zzz1 = Z(); p.zzz2 = Z(); p.zzz3 = Z();
		PiranhaCatch mouth = Make<PiranhaCatch>("mouth", p.gameObject);
		mouth.transform.localPosition = new Vector3(0, -6);
		With<CircleCollider2D>(mouth).isTrigger = true;

		Host.Frame();
		p.SendMessage("ResetZ1");
		Host.Run(0.4f);
		Assert.False(anim.GetBool("Awake"));
		Assert.True(Alpha(p.zzz1) > 0);
		Assert.True(p.zzz1.transform.position.y > 7.5f);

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
}
