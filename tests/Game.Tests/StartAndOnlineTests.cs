/*
 * Tests of start-up, saving and loading, mode switching, Newgrounds medals, sign-in, Kongregate
 * login, keyboard controls and the fader, all run on the Stage host. Each test either loads scenes
 * through Scenes and Application.LoadLevel or makes a GameStateControl directly. It then advances
 * time with Host.Frame or Host.Run and checks component state, PlayerPrefs, Host.ExternalCalls and
 * Host.Errors. GameStateControl keeps statics that outlive a scene, such as distribution, the
 * Kongregate login and AllAchievements, so this class resets them after each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Listing IDisposable again makes the explicit Dispose below the one the test runner reaches
/// through the interface. It resets GameStateControl's statics and then calls Stage's public
/// Dispose, which resets the host and deletes the data folder.
/// </summary>
public class StartAndOnlineTests : Stage, IDisposable {

	// GameStateControl's statics outlive a scene: leave them as a fresh start would
	void IDisposable.Dispose() {
		GameStateControl.distribution = WebDistribution.Kongregate;
		GameStateControl.isKongregate = false;
		GameStateControl.kongUsername = "Guest";
		GameStateControl.kongUserId = 0;
		GameStateControl.kongGameAuthToken = string.Empty;
		Dispose();
	}

	/// <summary>
	/// Registers the scenes, loads the named one and runs one frame before reading Scenes.Current,
	/// so the returned scene has already had a frame to set itself up.
	/// </summary>
	static PlayScene Play(string mode = "Main") {
		Scenes.Register();
		Application.LoadLevel(mode);
		Host.Frame();
		return Scenes.Current;
	}

	/// <summary>
	/// After one frame the new controller's state reflects whatever PlayerPrefs holds; the save
	/// tests depend on this.
	/// </summary>
	static GameStateControl StartGsc() {
		GameStateControl gsc = Make<GameStateControl>("SceneScripts");
		Host.Frame();
		return gsc;
	}

	/// <summary>
	/// Order is clothing, hat, glasses, beard, accessory, so a fresh start reads 0, 1, 2, 3, 4.
	/// </summary>
	static int[] Worn(GameStateControl g) {
		return new[] { g.currentClothingId, g.currentHatId, g.currentGlassesId, g.currentBeardId, g.currentAccessoireId };
	}

	// medal pictures come from a file this test writes, never the network
	static void LocalMedalImages() {
		// The bytes 1, 2, 3 are checked again once the texture loads; AbsoluteUri turns the path
		// into a file URI.
		string img = Path.Combine(Application.persistentDataPath, "medal.jpg");
		File.WriteAllBytes(img, new byte[] { 1, 2, 3 });
		foreach (BFAchievement a in GameStateControl.AllAchievements) a.imgURL = new Uri(img).AbsoluteUri;
	}

	/// <summary>
	/// The achievement list can hold one entry per platform for the same name, so only the
	/// Newgrounds entry is picked.
	/// </summary>
	static BFAchievement Medal(string name) {
		return GameStateControl.AllAchievements.Find(a => a.name == name && a.platform == AchievementPlatform.Newgrounds);
	}

	[Fact]
	public void TitleFirstStartWearsFiveNoItemsSavesAndLoadsMainThenTheSavedEndlessMode() {
		Scenes.Register();
		Application.LoadLevel(0);
		Title title = UnityEngine.Object.FindObjectOfType<Title>();
		Host.Frame();
		GameStateControl gsc = title.gsc;
		// A first start unlocks items 0 to 4 and wears them, gives 200 starfish and a present
		// delay of 5, and writes BaseData at once.
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, gsc.UnlockedItems.Select(i => i.id));
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Worn(gsc));
		Assert.Equal(200, gsc.starfishCount);
		Assert.Equal(5, gsc.currentPresentDelay);
		Assert.NotEqual("", PlayerPrefs.GetString("BaseData"));
		Assert.False(title.clickToStartText.enabled);
		Assert.Equal("Loading", title.loadingText.text);
		// At 0.4 s the loading text has gained one dot and Title is still loaded; by 1.1 s in
		// total Main has loaded.
		Host.Run(0.4f);
		Assert.Equal("Loading.", title.loadingText.text);
		Assert.Equal("Title", Application.loadedLevelName);
		Host.Run(0.7f);
		Assert.Equal("Main", Application.loadedLevelName);

		// Saving while in Endless records it as the last mode, so a restarted Title loads Endless
		// instead of Main.
		Application.LoadLevel("Endless");
		Host.Frame();
		Scenes.Current.gsc.Save();
		Application.LoadLevel(0);
		Host.Run(1.1f);
		Assert.Equal("Endless", Application.loadedLevelName);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SaveAndLoadRoundTripItemsWornAndPrizeIdsProgressPresentDeathsAndRating() {
		GameStateControl a = StartGsc();
		// Item 8 is added before item 5, and the loaded list must keep that order.
		a.UnlockedItems.Add(a.AllAvailableItems[8]);
		a.UnlockedItems.Add(a.AllAvailableItems[5]);
		a.currentClothingId = 8; a.currentHatId = 5;
		a.prize1Id = 12; a.prize2Id = 13; a.prize3Id = 14;
		a.maxLevel = 7; a.endlessHighScore = 321; a.starfishCount = 55;
		Medal("electricBoogaloo").currentScore = 30;
		Medal("boom").unlocked = true;
		a.presentAvailableTime = 1234.5; a.currentPresentDelay = 25;
		a.numberOfDeaths = 9; a.lastRatingDeaths = 4; a.userHasRated = true;
		a.Save();

		// A second controller reads back only what the first one saved.
		GameStateControl b = StartGsc();
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 8, 5 }, b.UnlockedItems.Select(i => i.id));
		// Only clothing and hat were changed, so glasses, beard and accessory keep their defaults
		// 2, 3 and 4.
		Assert.Equal(new[] { 8, 5, 2, 3, 4 }, Worn(b));
		Assert.Equal(new[] { 12, 13, 14 }, new[] { b.prize1Id, b.prize2Id, b.prize3Id });
		Assert.Equal(new[] { 7, 321, 55 }, new[] { b.maxLevel, b.endlessHighScore, b.starfishCount });
		Assert.Equal(30, Medal("electricBoogaloo").currentScore);
		Assert.True(Medal("boom").unlocked);
		// Exactly two achievements carry state, so the save and load marked no others.
		Assert.Equal(2, GameStateControl.AllAchievements.Count(x => x.unlocked || x.currentScore != 0));
		Assert.Equal(1234.5, b.presentAvailableTime);
		Assert.Equal(new[] { 25, 9, 4 }, new[] { b.currentPresentDelay, b.numberOfDeaths, b.lastRatingDeaths });
		Assert.True(b.userHasRated);
	}

	[Fact]
	public void LoadOfASaveFromBeforeTheWornIdsWearsTheNoItemsAndPicksMain() {
		// This save is built by hand with BinaryFormatter and Base64 under BaseData, the same key
		// a first start writes. It has no worn ids and a null last mode.
		SaveData old = new SaveData { lastModeName = null };
		old.UnlockedItemIds.AddRange(new[] { 0, 1, 2, 3, 4, 5 });
		MemoryStream ms = new MemoryStream();
		new BinaryFormatter().Serialize(ms, old);
		PlayerPrefs.SetString("BaseData", Convert.ToBase64String(ms.ToArray()));

		GameStateControl gsc = StartGsc();
		// With no worn ids stored, the no-items 0 to 4 are worn, all six unlocked items are kept,
		// and the mode falls back to Main.
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Worn(gsc));
		Assert.Equal(6, gsc.UnlockedItems.Count);
		Assert.Equal("Main", gsc.lastModeName);
	}

	[Fact]
	public void FileStoreWritesSavedGamesUnderThePersistentPathAndReadsTheItemsBack() {
		GameState gs = new GameState();
		gs.Save();
		gs.Load();
		// A save and load with nothing unlocked gives an empty list.
		Assert.Empty(gs.UnlockedItems);
		gs.UnlockedItems = new System.Collections.Generic.List<UnlockableItem> { gs.AllAvailableItems[0], gs.AllAvailableItems[2] };
		gs.Save();
		// The file lands in the per-test folder that Stage set as Host.DataPath.
		Assert.True(File.Exists(Path.Combine(dataPath, "savedGames.gd")));

		// The SaveLoadTest component must run a frame without logging errors.
		Make<SaveLoadTest>();
		Host.Frame();
		Assert.Empty(Host.Errors);
		GameState back = new GameState();
		back.Load();
		// Items 0 and 2 come back by name from a fresh GameState.
		Assert.Equal(new[] { "tophat", "hair" }, back.UnlockedItems.Select(i => i.name));
	}

	[Fact]
	public void ModeSwitchScreenNamesTheOtherModeAndLoadsItAfterOneSecond() {
		Play("Main");
		// The loop goes from Main to Endless and back, checking the screen both ways.
		foreach (string next in new[] { "Endless", "Main" }) {
			Scenes.Current.restart.SendMessage("SceneSwitch");
			SceneChange sc = UnityEngine.Object.FindObjectOfType<SceneChange>();
			Host.Frame();
			Assert.Equal(next == "Endless" ? "Endless Mode" : "Level Mode", sc.gameModeText.text);
			// Times add up: not loaded at 0.9 s, "Loading" by 1.1 s, one dot by 1.5 s, still not
			// loaded, and loaded by 2.1 s.
			Host.Run(0.9f);
			Assert.NotEqual(next, Application.loadedLevelName);
			Host.Run(0.2f);
			Assert.Equal("Loading", sc.loadingText.text);
			Host.Run(0.4f);
			Assert.Equal("Loading.", sc.loadingText.text);
			Assert.NotEqual(next, Application.loadedLevelName);
			Host.Run(0.6f);
			Assert.Equal(next, Application.loadedLevelName);
			// One more frame lets the new scene set up before its restart object is used.
			Host.Frame();
		}
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void NewgroundsMedalIsUnlockedCalledOnThePageAndShownWithItsImage() {
		PlayScene s = Play();
		GameStateControl.distribution = WebDistribution.Newgrounds;
		LocalMedalImages();
		Transform panel = s.gui.NGPanel, target = s.gui.NGPanelTarget;
		// The starting horizontal gap is measured so that later the panel can be checked to be
		// within a tenth of it.
		float away = Math.Abs(panel.position.x - target.position.x);

		GameStateControl.UnlockAchievementByName("boom");
		Assert.True(Medal("boom").unlocked);
		// The page call uses the medal's display name, "Boom", not its lookup name "boom".
		Assert.Equal("NG.unlockMedal(\"Boom\")", Host.ExternalCalls.Last());
		Assert.True(panel.gameObject.activeSelf);
		Assert.Equal("Boom", s.ngPanel.medalText.text);
		for (int i = 0; i < 150; i++) {
			if (s.ngPanel.img.texture == null) System.Threading.Thread.Sleep(20); // the file loads on another thread
			Host.Frame();
		}
		Assert.Equal(new byte[] { 1, 2, 3 }, ((Texture2D)s.ngPanel.img.texture).data);
		Assert.InRange(Math.Abs(panel.position.x - target.position.x), 0, away / 10);
		// After 4.5 s more the panel has hidden itself.
		Host.Run(4.5f);
		Assert.False(panel.gameObject.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void IncrementStopsAtTheRequiredScoreAndNothingUnlocksOutsideNewgrounds() {
		// Distribution is back to Kongregate here, so neither unlocking nor incrementing changes a
		// medal or sends an NG call.
		PlayScene s = Play();
		LocalMedalImages();
		GameStateControl.UnlockAchievementByName("boom");
		GameStateControl.IncrementAchievementByName("electricBoogaloo", 60);
		Assert.False(Medal("boom").unlocked || Medal("electricBoogaloo").unlocked);
		Assert.DoesNotContain(Host.ExternalCalls, c => c.StartsWith("NG."));

		GameStateControl.distribution = WebDistribution.Newgrounds;
		// 30 is below the required score, so nothing unlocks yet.
		GameStateControl.IncrementAchievementByName("electricBoogaloo", 30);
		Assert.Equal(30, Medal("electricBoogaloo").currentScore);
		Assert.False(Medal("electricBoogaloo").unlocked);
		Assert.DoesNotContain(Host.ExternalCalls, c => c.StartsWith("NG."));
		GameStateControl.IncrementAchievementByName("electricBoogaloo", 30);
		GameStateControl.IncrementAchievementByName("electricBoogaloo", 5);
		// 30 + 30 + 5 is capped at 50, the required score.
		Assert.Equal(50, Medal("electricBoogaloo").currentScore);
		Assert.True(Medal("electricBoogaloo").unlocked);
		Assert.Equal("Electric Boogaloo", s.ngPanel.medalText.text);
		// Two calls are counted: one from the increment that reaches 50 and one from the +5 after
		// it.
		Assert.Equal(2, Host.ExternalCalls.Count(c => c == "NG.unlockMedal(\"Electric Boogaloo\")"));
	}

	/// <summary>
	/// Captures what ShowAchievements and ShowLeaderboards write to Console, then puts the old
	/// writer back.
	/// </summary>
	static string Shown(GameStateControl g) {
		TextWriter was = Console.Out;
		StringWriter o = new StringWriter();
		Console.SetOut(o);
		g.ShowAchievements();
		g.ShowLeaderboards();
		Console.SetOut(was);
		return o.ToString();
	}

	[Fact]
	public void AchievementsButtonTellsOfAFailedSignInThenSignsInAndShowsTheLists() {
		// A null sign-in name makes the host's sign-in fail.
		Social.SignInUserName = null;
		PlayScene s = Play();
		s.gui.gameObject.SendMessage("DisplayAchievements");
		Host.Run(1.1f);
		Assert.True(s.gui.achievementPanel.gameObject.activeSelf);
		Assert.Equal("Sign-in failed", s.achievements.statusText.text);
		Assert.False(s.gsc.userWasLoggedInToGP || s.gsc.UserIsAuthenticated());
		// Without sign-in, neither list writes anything.
		Assert.Equal("", Shown(s.gsc));

		Social.SignInUserName = "Ann";
		s.gui.gameObject.SendMessage("DisplayAchievements");
		Host.Run(1.1f);
		Assert.Equal("Signed in as Ann", s.achievements.statusText.text);
		Assert.True(s.gsc.userWasLoggedInToGP && s.gsc.UserIsAuthenticated());
		// Reloading Main checks that the sign-in carries over to a new scene.
		Application.LoadLevel("Main");
		Host.Frame();
		s = Scenes.Current;
		s.gui.gameObject.SendMessage("DisplayAchievements");
		Host.Run(1.1f);
		Assert.Equal("Signed in as Ann", s.achievements.statusText.text);
		string shown = Shown(s.gsc);
		Assert.Contains("achievements of Ann", shown);
		Assert.Contains("leaderboards of Ann", shown);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void KongregateLoginFromThePageLetsTheHighScoreBeSubmitted() {
		PlayScene s = Play();
		// Scene start asks the page to load the API, naming "Scene Scripts" and its callback.
		Assert.Contains(Host.ExternalCalls, c => c.Contains("initAPI('Scene Scripts', 'OnKongregateAPILoaded')"));
		s.gsc.PostLeaderBoardScore(120);
		Assert.Equal("console.log(\"Not logged in to Kongregate\")", Host.ExternalCalls.Last());

		// The payload "id|name|token" is split into the three static login fields.
		GameObject.Find("Scene Scripts").SendMessage("OnKongregateAPILoaded", "42|Ann|tok");
		Assert.True(GameStateControl.isKongregate);
		Assert.Equal(42, GameStateControl.kongUserId);
		Assert.Equal("Ann", GameStateControl.kongUsername);
		Assert.Equal("tok", GameStateControl.kongGameAuthToken);
		s.gsc.PostLeaderBoardScore(120);
		Assert.Equal("kongregate.stats.submit(\"EndlessMode\", 120)", Host.ExternalCalls.Last());
	}

	[Fact]
	public void KeysPauseRestartOpenTheCheckpointToggleFullscreenAndQuit() {
		PlayScene s = Play();
		// P pauses and sets timeScale to 0. R restarts into a new scene and sets it back to 1.
		Host.PressKey(KeyCode.P);
		Host.Frame();
		Assert.True(s.gui.paused && s.gui.pausePanel.gameObject.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Host.PressKey(KeyCode.R);
		Host.Frame();
		Assert.Equal(1, Time.timeScale);
		Assert.NotSame(s, Scenes.Current);
		s = Scenes.Current;
		Host.Frame();

		Host.PressKey(KeyCode.C);
		Host.Frame();
		Assert.True(s.gui.checkpointPanel.gameObject.activeSelf);
		Host.PressKey(KeyCode.F);
		Host.Frame();
		Assert.True(Screen.fullScreen);
		Button full = Make<Button>("FullscreenButton");
		full.gameObject.AddComponent<FullscreenButton>();
		Host.Frame();
		full.onClick.Invoke();
		Assert.False(Screen.fullScreen);

		// The first Escape only pauses; the second one requests quitting.
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		Assert.True(s.gui.paused);
		Assert.False(Host.QuitRequested);
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		Assert.True(Host.QuitRequested);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FaderClearsFlashesWhiteFadesToBlackEndsTheSceneAndTheCheckpointPanelFliesInAndBack() {
		PlayScene s = Play();
		RawImage img = s.fader.GetComponent<RawImage>();
		// The fader starts opaque and is disabled once it clears within 6 s.
		Assert.True(img.enabled && img.color.a > 0.9f);
		Host.Run(6f);
		Assert.False(img.enabled);
		s.fader.FadeToWhite();
		Host.Run(0.1f);
		Assert.True(img.enabled && img.color.a > 0.1f && img.color.r > 0.1f);
		// it clears after a flash of white and after a fade to black; ending the scene fades to black
		foreach (System.Action toBlack in new System.Action[] { s.fader.FadeToBlack, s.fader.EndScene }) {
			s.fader.FadeToClear();
			Host.Run(6f);
			Assert.False(img.enabled);
			toBlack();
			Host.Run(3f);
			Assert.True(img.enabled && img.color.a > 0.95f);
		}

		Transform cp = s.gui.checkpointPanel;
		// The checkpoint panel moves between its home height and the target height, so the two
		// must differ.
		float home = cp.position.y, target = s.gui.checkPointTarget.position.y;
		Assert.NotEqual(home, target);
		s.gui.DisplayCheckpointGUI();
		Host.Run(3f);
		Assert.InRange(cp.position.y, target - 1, target + 1);
		s.gui.HideCheckpointGUI();
		Host.Run(3f);
		Assert.InRange(cp.position.y, home - 1, home + 1);
		// EndScene loads Title at once, with no time run.
		s.fader.EndScene();
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.Empty(Host.Errors);
	}
}
