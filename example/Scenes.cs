/*
 * The scenes the game loads, built in code in place of the engine's scene files: the title (index 0),
 * "Main", "Endless", "Pachinko", "SceneChanger" and "EndScene". Each holds what its scripts look up,
 * wired as they look it up; blank placeholders stand in for art and sound.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The references that one built play scene hands out: Play fills every field, and Program's Busy
/// and Report read them through Scenes.Current.
/// </summary>
public class PlayScene {
	public GameStateControl gsc;
	public Score score;
	public SceneRestart restart;
	public GUIEvents gui;
	public FlingMovement fish;
	public DynamicCamera cam;
	public GameOverPanel gameOver;
	public CheckpointPanel checkpoint;
	public PachinkoWin pachinkoWin;
	public AchievementPanel achievements;
	public NewGroundsPanel ngPanel;
	public ScreenFader fader;
	public TerrainDisplayer terrain;
	public SeaUrchin urchin;
}

public static class Scenes {

	/// <summary>
	/// Main, Endless and Pachinko store the scene they build here; Title, SceneChanger and EndScene
	/// set it to null, which Program reads as "no play scene loaded".
	/// </summary>
	public static PlayScene Current;

	/// <summary>
	/// Main and Endless run the same builder, so the two modes differ only in the loaded level's
	/// name, which Program prints as the mode.
	/// </summary>
	public static void Register() {
		Host.AddScene("Title", Title);
		Host.AddScene("Main", () => Current = Play());
		Host.AddScene("Endless", () => Current = Play());
		Host.AddScene("Pachinko", () => Current = Pachinko());
		Host.AddScene("SceneChanger", SceneChanger);
		Host.AddScene("EndScene", EndScene);
	}

	/// <summary>
	/// Creates a named, tagged object under parent; the local position is zeroed after parenting,
	/// so a child starts at its parent's origin.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, string tag = "Untagged") {
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	static T Add<T>(string name, Transform parent = null, string tag = "Untagged") where T : Component {
		return Obj(name, parent, tag).AddComponent<T>();
	}

	// a UI element: a RectTransform with a CanvasRenderer and T
	static T UI<T>(string name, Transform parent) where T : Component {
		GameObject go = new GameObject(name, typeof(RectTransform), typeof(CanvasRenderer));
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		return go.AddComponent<T>();
	}

	// a panel that flies by forces: no gravity, damped
	static Transform Panel(string name, Transform parent, bool withRect = false) {
		// Only the medal and checkpoint panels ask for a RectTransform.
		GameObject go = withRect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
		// With no gravity and a drag of 6, a panel moves only while something pushes it and soon
		// comes to rest.
		rb.gravityScale = 0;
		rb.drag = 6;
		// Every panel starts inactive; Program's Shown counts a panel only while it is active and
		// within 50 units of the canvas.
		go.SetActive(false);
		return go.transform;
	}

	/// <summary>
	/// A blank sprite object made into a prefab, used wherever a script needs art to clone or show.
	/// </summary>
	static GameObject Placeholder(string name) { return Host.Prefab(Add<SpriteRenderer>(name).gameObject); }

	static ScreenFader Fader(Transform canvas) {
		// The RawImage is added before ScreenFader on the same object, so the fader has an image
		// beside it.
		return UI<RawImage>("ScreenFader", canvas).gameObject.AddComponent<ScreenFader>();
	}

	// an item slot that wears the current item of its type
	static DisplayItem Slot(string name, Transform parent, UnlockableType type, GameStateControl gsc) {
		DisplayItem d = Add<DisplayItem>(name, parent);
		d.type = type;
		d.gsc = gsc;
		return d;
	}

	// a pearl the present oyster gives: a pickup of type pearl that flies to the counter
	static GameObject Pearl(string name) {
		Starfish p = Add<Starfish>(name);
		p.type = CollectibleType.pearl;
		p.gameObject.AddComponent<SpriteRenderer>();
		p.gameObject.AddComponent<AudioSource>();
		// Gravity is off, so the pearl does not fall while it travels to the counter.
		p.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
		p.starParticles = Add<ParticleSystem>("Stars", p.transform);
		p.glitterParticles = Add<ParticleSystem>("Glitter", p.transform);
		foreach (ParticleSystem ps in new[] { p.starParticles, p.glitterParticles }) ps.gameObject.AddComponent<Renderer>();
		return Host.Prefab(p.gameObject);
	}

	/// <summary>
	/// Creates an empty root object at world (x, y, 0), used as a fixed target.
	/// </summary>
	static Transform Spot(string name, float x, float y) {
		Transform t = Obj(name).transform;
		t.position = new Vector3(x, y, 0);
		return t;
	}

	// the play scene plus the camera's tour targets and three prize bins: trigger columns at x = 40, 70, 100
	static PlayScene Pachinko() {
		PlayScene s = Play();
		// The camera's tour targets are stationary points above the bins.
		s.cam.pachinkoTarget1 = Spot("PachinkoTarget1", 40, 25);
		s.cam.pachinkoTarget2 = Spot("PachinkoTarget2", 55, 25);
		s.cam.pachinkoTarget4 = Spot("PachinkoTarget4", 40, 10);
		PrizeSpawner ps = Add<PrizeSpawner>("PrizeSpawner");
		ps.gsc = s.gsc;
		ps.score = s.score;
		ps.guiEvents = s.gui;
		ps.itemText = UI<Text>("ItemText", s.gui.pachinkoWinPanel);
		Transform win = Obj("PrizeWinTarget", s.gui.pachinkoWinPanel).transform;
		Transform[] spots = new Transform[3];
		for (int i = 0; i < 3; i++) {
			// The Animator sits on the holder and the PrizeTarget on its child "PrizeSpot", which
			// is what PrizeSpawner's ps1 to ps3 point at.
			Transform holder = Add<Animator>("Prize" + (i + 1)).transform;
			PrizeTarget t = Add<PrizeTarget>("PrizeSpot", holder);
			t.ps = ps;
			t.prizeNumber = i + 1;
			t.prizeWinTarget = win;
			BoxCollider2D c = t.gameObject.AddComponent<BoxCollider2D>();
			c.isTrigger = true;
			// A 4 by 100 trigger box: for i = 0 the holder sits at x = 40, so the column covers x
			// 38 to 42 and y -50 to 50.
			c.size = new Vector2(4, 100);
			// The holder is placed after its child was added; the child's local position is zero,
			// so it moves with the holder.
			holder.position = new Vector3(40 + 30 * i, 0, 0);
			spots[i] = t.transform;
		}
		ps.ps1 = spots[0];
		ps.ps2 = spots[1];
		ps.ps3 = spots[2];
		return s;
	}

	// the mode-switch screen
	static void SceneChanger() {
		// Program's Busy treats this scene as busy by its name alone, so Settle keeps running
		// frames until the frame limit or a scene change.
		Current = null;
		// A root canvas with no parent holds the mode and loading texts.
		Transform canvas = UI<Canvas>("Canvas", null).transform;
		SceneChange sc = Add<SceneChange>("SceneChange");
		sc.gameModeText = UI<Text>("GameMode", canvas);
		sc.loadingText = UI<Text>("Loading", canvas);
	}

	// the end of level mode: the cutscene's fish drops a weight, then the canvas shows its texts
	static void EndScene() {
		// Program's Busy reports this scene busy while no object named "Cutscene" exists.
		Current = null;
		Add<Camera>("Main Camera", null, "MainCamera");
		EndCanvas end = Add<EndCanvas>("EndCanvas");
		end.displayText = UI<Text>("Text", end.transform);
		// The three texts the end canvas shows.
		end.Texts = new List<string> { "You reached the end of the sea.", "Thank you for playing!", "The end." };
		Cutscene cut = Add<Cutscene>("Cutscene");
		cut.canvas = end;
		CutsceneFish fish = Add<CutsceneFish>("Fish");
		fish.gameObject.AddComponent<Animator>();
		cut.fish = fish.gameObject;
		cut.clouds = Add<ParticleSystem>("Clouds");
		cut.jumpClouds = Add<ParticleSystem>("JumpClouds");
		// The weight is a placeholder prefab given a body and the weight script, scaled to a
		// tenth, and the cutscene fish holds it at WeightPosition (2, 3).
		GameObject w = Placeholder("Weight");
		w.AddComponent<Rigidbody2D>();
		w.AddComponent<weight>();
		w.transform.localScale = new Vector3(0.1f, 0.1f, 1);
		fish.weight = w;
		fish.weightPosition = Spot("WeightPosition", 2, 3);
	}

	static void Title() {
		// Program reads the saved mode after this scene, so the title carries a GameStateControl
		// on the same name and tag as Play's scene scripts.
		Current = null;
		Transform canvas = UI<Canvas>("Canvas", null).transform;
		Title title = Add<Title>("Title");
		title.gsc = Add<GameStateControl>("Scene Scripts", null, "SceneScripts");
		title.sf = Fader(canvas);
		title.clickToStartText = UI<Text>("ClickToStart", canvas);
		title.loadingText = UI<Text>("Loading", canvas);
		// The title's bubble particles.
		title.ps = Add<ParticleSystem>("Bubbles");
	}

	public static PlayScene Play() {
		// Builds the whole play scene in code; every reference a script reads is set here before
		// the scene is returned.
		PlayScene s = new PlayScene();

		// scene scripts
		GameObject scripts = Obj("Scene Scripts", null, "SceneScripts");
		s.gsc = scripts.AddComponent<GameStateControl>();
		s.score = scripts.AddComponent<Score>();
		s.restart = scripts.AddComponent<SceneRestart>();
		// Each public GameObject field of GameStateControl gets its own placeholder prefab named
		// after the field; fields of other types are left alone, and score and gui are set at the
		// end.
		foreach (FieldInfo f in typeof(GameStateControl).GetFields())
			if (f.FieldType == typeof(GameObject)) f.SetValue(s.gsc, Placeholder(f.Name));

		// terrain with a few prefab rules
		s.terrain = Add<TerrainDisplayer>("TerrainDisplayer", null, "TerrainDisplayer");
		GameObject rock = Placeholder("Rock"), spike = Placeholder("Spike");
		// Rocks are active at level 1 and spikes at level 2; both rules end at level 50, the same
		// as score.maxLevel below.
		s.terrain.PrefabRules.Add(new Endless2DTerrain.PrefabRule { PrefabToClone = rock, ActiveLevels = new List<int> { 1 }, MinLevel = 1, MaxLevel = 50 });
		s.terrain.PrefabRules.Add(new Endless2DTerrain.PrefabRule { PrefabToClone = spike, ActiveLevels = new List<int> { 2 }, MinLevel = 2, MaxLevel = 50 });

		// the sea floor and a sea urchin ahead
		BoxCollider2D floor = Add<BoxCollider2D>("Floor", null, "Floor");
		// A 5000 by 10 box centred at (2000, -5): its top is at y = 0 and it reaches from x = -500
		// to 4500.
		floor.size = new Vector2(5000, 10);
		floor.transform.position = new Vector3(2000, -5, 0);
		s.urchin = Add<SeaUrchin>("SeaUrchin");
		// The urchin at (230, 2) with a radius-2 trigger covers x 228 to 232 and y 0 to 4, so it
		// sits on the floor.
		s.urchin.transform.position = new Vector3(230, 2, 0);
		CircleCollider2D spines = s.urchin.gameObject.AddComponent<CircleCollider2D>();
		spines.radius = 2;
		spines.isTrigger = true;

		// the canvas with GUIEvents and its panels
		GameObject canvasGo = new GameObject("ScreenSpaceCanvas", typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster)) { tag = "ScreenSpaceCanvas" };
		Transform canvas = canvasGo.transform;
		GUIEvents gui = s.gui = canvasGo.AddComponent<GUIEvents>();
		gui.overlayCanvas = canvasGo;
		gui.gsc = s.gsc;
		gui.score = s.score;
		gui.modelFish = Obj("ModelFish", canvas);
		// The model fish starts hidden; the model slots are built under it later.
		gui.modelFish.SetActive(false);
		gui.scoreGroup = Obj("ScoreGroup", canvas);
		gui.starfishGroup = Obj("StarfishGroup", canvas);
		gui.starfishGroup.AddComponent<Animator>();
		gui.NGPanelTarget = Obj("NGPanelTarget", canvas).transform;
		gui.checkPointTarget = Obj("CheckpointTarget", canvas).transform;
		gui.pausePanel = Obj("PausePanel", canvas).transform;
		gui.pausePanel.gameObject.SetActive(false);
		gui.polaroid = UI<PolaroidImage>("Polaroid", canvas);
		gui.polaroid.FXimage = gui.polaroid.gameObject.AddComponent<RawImage>();
		gui.scoreValueText = UI<Text>("ScoreValue", canvas);
		gui.highScoreValueText = UI<Text>("HighScoreValue", canvas);
		s.fader = Fader(canvas);

		// game-over panel: the panel, its "GameOverPanel" child and the tip text
		gui.gameOverPanel = Panel("GameOverGroup", canvas);
		gui.gameOverPanel.gameObject.AddComponent<GameOverPanelContents>();
		gui.gameOverPanel.gameObject.AddComponent<Animator>();
		s.gameOver = Add<GameOverPanel>("GameOverPanel", gui.gameOverPanel);
		s.gameOver.gsc = s.gsc;
		// Program prints the tip through s.gameOver.tipText, so the TipTextGroup and its Text must
		// stay on this object.
		TipTextGroup tips = UI<TipTextGroup>("TipText", gui.gameOverPanel);
		tips.gsc = s.gsc;
		tips.logo = UI<Image>("Logo", tips.transform);
		tips.textObject = Obj("TipTextObject", tips.transform);
		tips.textObject.AddComponent<Animator>().enabled = false;
		tips.tipText = tips.textObject.AddComponent<Text>();
		// The tip group starts inactive.
		tips.gameObject.SetActive(false);
		s.gameOver.tipText = tips.gameObject;
		s.gameOver.AndroidPromotion = Obj("AndroidPromotion", gui.gameOverPanel);
		s.gameOver.AdPromotion = Obj("AdPromotion", gui.gameOverPanel);
		s.gameOver.fullscreenButton = UI<Button>("FullscreenButton", gui.gameOverPanel).gameObject;
		s.gameOver.fullscreenButton.AddComponent<FullscreenButton>();
		s.gameOver.backButton = UI<Button>("BackButton", gui.gameOverPanel).gameObject;
		s.gameOver.WinGroup = Obj("WinGroup", gui.gameOverPanel);
		s.gameOver.PresentGroup = Obj("PresentGroup", gui.gameOverPanel);
		// The promotions and the fullscreen button start hidden.
		foreach (GameObject g in new[] { s.gameOver.AndroidPromotion, s.gameOver.AdPromotion, s.gameOver.fullscreenButton }) g.SetActive(false);
		// The gamble button, arrows and text sit under WinGroup.
		gui.gambleButton = UI<Button>("GambleButton", s.gameOver.WinGroup.transform);
		gui.gambleButton.gameObject.AddComponent<Animator>();
		gui.gambleArrows = Obj("GambleArrows", s.gameOver.WinGroup.transform);
		gui.gambleText = UI<Text>("GambleText", s.gameOver.WinGroup.transform);

		// pachinko panels
		gui.pachinkoPanel = Panel("PachinkoPanel", canvas);
		gui.gamblePachinkoButton = UI<Button>("GamblePachinkoButton", gui.pachinkoPanel);
		gui.gamblePachinkoButton.gameObject.AddComponent<Animator>();
		gui.pachinkoWinPanel = Panel("PachinkoWinPanel", canvas);
		// The canvas position is never set here and stays at the origin; at (-120, 0) the panel is
		// 120 units away, beyond Shown's 50, so it counts as not shown even when active, until it
		// flies in.
		gui.pachinkoWinPanel.position = new Vector3(-120, 0, 0);
		PachinkoWin win = s.pachinkoWin = gui.pachinkoWinPanel.gameObject.AddComponent<PachinkoWin>();
		win.gsc = s.gsc;
		win.gui = gui;
		win.ps = Add<ParticleSystem>("Fireworks", gui.pachinkoWinPanel);
		win.shinySpinner = Obj("ShinySpinner", gui.pachinkoWinPanel).transform;
		win.adReward = Obj("AdReward", gui.pachinkoWinPanel);
		win.presentOyster = Obj("PresentOyster", gui.pachinkoWinPanel);
		win.AdReturnButton = UI<Button>("AdReturnButton", gui.pachinkoWinPanel);
		win.PresentReturnButton = UI<Button>("PresentReturnButton", gui.pachinkoWinPanel);
		win.NotificationButton = UI<Button>("NotificationButton", gui.pachinkoWinPanel);
		win.NotificationButton.gameObject.AddComponent<Image>();
		// Both notification button images are empty sprites with no texture.
		win.notificationEnabledButtonImage = new Sprite();
		win.notificationDisabledButtonImage = new Sprite();
		win.consolationPriceText = UI<Text>("ConsolationPrice", gui.pachinkoWinPanel);
		win.textTop = UI<Text>("TextTop", gui.pachinkoWinPanel);
		win.textBottom = UI<Text>("TextBottom", gui.pachinkoWinPanel);
		gui.gamblePachinkoWinButton = UI<Button>("GamblePachinkoWinButton", gui.pachinkoWinPanel);
		PresentOyster oyster = win.presentOyster.AddComponent<PresentOyster>();
		oyster.gsc = s.gsc;
		oyster.topText = win.textTop;
		oyster.bottomText = win.textBottom;
		oyster.anim = Add<Animator>("OysterBody", oyster.transform);
		oyster.anim.gameObject.AddComponent<OysterBody>();
		oyster.presentPosition = Obj("PresentPosition", oyster.transform).transform;
		// The oyster reuses the win panel's three buttons rather than having its own.
		oyster.button1 = win.AdReturnButton;
		oyster.button2 = win.PresentReturnButton;
		oyster.button3 = win.NotificationButton;
		// Five pearl prefabs, each built by Pearl as a pearl pickup.
		oyster.pearl1 = Pearl("brownPearl");
		oyster.pearl2 = Pearl("redPearl");
		oyster.pearl3 = Pearl("greenPearl");
		oyster.pearl4 = Pearl("bluePearl");
		oyster.pearl5 = Pearl("blackPearl");

		// inventory and achievements
		gui.inventoryPanel = Panel("InventoryPanel", canvas);
		// Like the win panel, the inventory panel at (0, -120) and the achievement panel at (0,
		// 120) start 120 units from the canvas.
		gui.inventoryPanel.position = new Vector3(0, -120, 0);
		gui.achievementPanel = Panel("AchievementPanel", canvas);
		gui.achievementPanel.position = new Vector3(0, 120, 0);
		s.achievements = gui.achievementPanel.gameObject.AddComponent<AchievementPanel>();
		s.achievements.gsc = s.gsc;
		s.achievements.statusText = UI<Text>("Status", gui.achievementPanel);

		// medal panel
		gui.NGPanel = Panel("NGPanel", canvas, true);
		s.ngPanel = gui.NGPanel.gameObject.AddComponent<NewGroundsPanel>();
		s.ngPanel.img = UI<RawImage>("Medal", gui.NGPanel);
		s.ngPanel.medalText = UI<Text>("MedalName", gui.NGPanel);

		// checkpoint panel with the icons of the rules' prefabs
		gui.checkpointPanel = Panel("CheckpointPanel", canvas, true);
		CheckpointPanel cp = s.checkpoint = gui.checkpointPanel.gameObject.AddComponent<CheckpointPanel>();
		cp.terrain = s.terrain;
		cp.score = s.score;
		cp.gui = gui;
		cp.checkpointTextGroup = Obj("CheckpointTextGroup", gui.checkpointPanel);
		cp.checkpointText = UI<Text>("CheckpointText", cp.checkpointTextGroup.transform);
		// CheckpointText writes to the same Text the panel holds.
		cp.checkpointTextGroup.AddComponent<CheckpointText>().checkpointText = cp.checkpointText;
		cp.newText = Obj("NewText", gui.checkpointPanel);
		// Four empty targets, all at the panel's origin, where new prefab icons are placed.
		cp.newPrefabTarget1 = Obj("Target1", gui.checkpointPanel).transform;
		cp.newPrefabTarget2 = Obj("Target2", gui.checkpointPanel).transform;
		cp.newPrefabTarget3 = Obj("Target3", gui.checkpointPanel).transform;
		cp.newPrefabTarget4 = Obj("Target4", gui.checkpointPanel).transform;
		// The icons of the rock and spike rules set above.
		cp.rockIcon = Placeholder("RockIcon");
		cp.spikeIcon = Placeholder("SpikeIcon");

		// stretch percentage and touch indicator
		StretchPercentage sp = UI<StretchPercentage>("StretchPercentage", canvas);
		sp.gameObject.AddComponent<Text>();
		// Equal gain and loss of 0.05 alpha.
		sp.alphaGain = 0.05f;
		sp.alphaLoss = 0.05f;
		// The stretch percentage starts hidden.
		sp.gameObject.SetActive(false);
		TouchIndicator touch = UI<TouchIndicator>("TouchIndicator", canvas);
		touch.gameObject.AddComponent<Image>();
		touch.fadeInTime = 0.2f;
		touch.fadeRegularTime = 0.5f;
		touch.fadeOutTime = 0.2f;
		// The indicator's highlight is 90% opaque and its regular colour 50%.
		touch.highlightColor = new Color(1, 1, 1, 0.9f);
		touch.regularColor = new Color(1, 1, 1, 0.5f);

		// the fish
		GameObject fishGo = Obj("Fish", null, "Player");
		// The body collider has radius 2, so the fish's lowest point starts at y = 1, one unit
		// above the floor's top, and the fish drops onto the floor.
		fishGo.transform.position = new Vector3(20, 3, 0);
		Rigidbody2D body = fishGo.AddComponent<Rigidbody2D>();
		body.drag = 0.1f;
		// the Player-tagged body collider sits on a child: pickups and catchers read its parent's Rigidbody2D
		CircleCollider2D bodyCollider = Add<CircleCollider2D>("Body", fishGo.transform, "Player");
		bodyCollider.radius = 2;
		// A fresh physics material for the body collider.
		bodyCollider.sharedMaterial = new PhysicsMaterial2D();
		fishGo.AddComponent<Animator>();
		fishGo.AddComponent<TrailRenderer>();
		fishGo.AddComponent<AudioSource>();
		FlingMovement fl = s.fish = fishGo.AddComponent<FlingMovement>();
		// The fling speed is 20.
		fl.flingSpeed = 20;
		fl.guiEvents = gui;
		fl.sF = s.fader;
		fl.bodyCollider = bodyCollider;
		fl.bodyTransform = bodyCollider.transform;
		bodyCollider.gameObject.AddComponent<SpriteRenderer>();
		// This reads the SpriteRenderer added on the line above, so the two lines must stay in
		// this order.
		fl.sprite = fl.bodyTransform.GetComponent<SpriteRenderer>();
		fl.tail = Obj("Tail", fishGo.transform).transform;
		// Each item type from Hat up to but not including Consolation gets a worn slot on the body
		// and a model slot under the model fish, with its counter text on the inventory panel.
		for (UnlockableType type = UnlockableType.Hat; type < UnlockableType.Consolation; type++) {
			Slot("Worn" + type, fl.bodyTransform, type, s.gsc);
			DisplayItem model = Slot(type.ToString(), gui.modelFish.transform, type, s.gsc);
			model.ModelMode = true;
			model.counterText = UI<Text>(type + "Counter", gui.inventoryPanel);
		}
		fl.airstreamAS = Add<AudioSource>("Airstream", fishGo.transform);
		fl.lineRend = Add<LineRenderer>("DragLine", fishGo.transform);
		// The drag line starts disabled.
		fl.lineRend.enabled = false;
		fl.jumpClouds = Add<ParticleSystem>("JumpClouds", fishGo.transform);
		// Unlike the jump clouds, the bounce clouds and stones are root objects, so they do not
		// follow the fish.
		fl.bounceClouds = Add<ParticleSystem>("BounceClouds");
		fl.bounceStones = Add<ParticleSystem>("BounceStones");
		foreach (ParticleSystem ps in new[] { fl.jumpClouds, fl.bounceClouds, fl.bounceStones }) ps.gameObject.AddComponent<Renderer>();
		fl.irisGroup = Obj("Iris", fl.bodyTransform);
		fl.deadEyeLeft = Obj("DeadEyeLeft", fl.bodyTransform);
		fl.deadEyeRight = Obj("DeadEyeRight", fl.bodyTransform);
		fl.normalMouth = Obj("Mouth", fl.bodyTransform);
		fl.deadMouth = Obj("DeadMouth", fl.bodyTransform);
		fl.eyelids = Obj("Eyelids", fl.bodyTransform);
		fl.eyelids_closed = Obj("EyelidsClosed", fl.bodyTransform);
		// The dead eyes, dead mouth and closed eyelids start hidden, so the fish begins alive.
		foreach (GameObject g in new[] { fl.deadEyeLeft, fl.deadEyeRight, fl.deadMouth, fl.eyelids_closed }) g.SetActive(false);
		fl.shReciever = fishGo.AddComponent<ShowHideReciever>();
		fl.shockReciever = fishGo.AddComponent<ShockReciever>();
		// The shock receiver plays through the AudioSource added to the fish above.
		fl.shockReciever.auSo = fishGo.GetComponent<AudioSource>();
		fl.shockReciever.shockPS = Add<ParticleSystem>("ShockFX", fishGo.transform);
		fl.spDisplay = sp;
		fl.touchInd = touch;
		// Fish and indicator point at each other, and the stretch percentage follows the fish.
		touch.flmov = fl;
		sp.parent = fishGo.transform;
		GameObject finger = Add<TutorialFinger>("TutorialFinger").gameObject;
		finger.AddComponent<SpriteRenderer>();
		finger.AddComponent<Rigidbody2D>().gravityScale = 0;
		finger.GetComponent<TutorialFinger>().fingerTip = Add<TrailRenderer>("Tip", finger.transform).transform;
		// The finger is built in the scene and then turned into the prefab the fish holds.
		fl.tutorialFinger = Host.Prefab(finger);

		SelectionCircle circle = Add<SelectionCircle>("SelectionCircle");
		circle.gameObject.AddComponent<SpriteRenderer>();
		// The selection circle is kinematic.
		circle.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
		circle.parent = fishGo.transform;
		circle.body = fl.bodyTransform;
		circle.guiEvents = gui;
		fl.selCircle = circle;

		// the camera and the end of the world behind the fish
		EndOfWorldCollider eow = Add<EndOfWorldCollider>("EndOfWorld");
		eow.player = fishGo.transform;
		// A 10 by 200 box at x = -10, ten units behind the start of the floor and 30 behind the
		// fish.
		eow.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(10, 200);
		eow.transform.position = new Vector3(-10, 0, 0);
		// the camera rig: DynamicCamera and the shake Animator on the rig, the camera on its child
		GameObject rig = Obj("CameraRig");
		rig.AddComponent<Animator>();
		// With an orthographic size of 30, the camera sees 60 units from top to bottom.
		Add<Camera>("Main Camera", rig.transform, "MainCamera").orthographicSize = 30;
		// The camera child sits at the rig's origin, so the camera is at (40, 10, -10).
		rig.transform.position = new Vector3(40, 10, -10);
		DynamicCamera cam = s.cam = rig.AddComponent<DynamicCamera>();
		cam.player = fishGo;
		cam.EOWCollider = eow.gameObject;
		cam.guiEvents = gui;
		cam.sp = sp;
		fl.dynCam = cam;

		// what the scene scripts point at
		Score score = s.score;
		score.gui = gui;
		score.player = fishGo.transform;
		score.flMov = fl;
		score.gsc = s.gsc;
		score.sf = s.fader;
		// The maximum level is 50, the same as the terrain rules' MaxLevel.
		score.maxLevel = 50;
		score.scoreText = UI<Text>("ScoreText", gui.scoreGroup.transform);
		score.levelText = UI<Text>("LevelText", gui.scoreGroup.transform);
		score.starfishText = UI<Text>("StarfishText", gui.starfishGroup.transform);
		score.starfishGroup = gui.starfishGroup.transform;
		// The GameObject fields were filled by reflection above; score and gui are wired here.
		s.gsc.score = score;
		s.gsc.gui = gui;
		s.restart.score = score;
		s.restart.gsc = s.gsc;
		s.restart.gui = gui;
		return s;
	}
}
