/*
 * Drives the reward features of loaded scenes (the pachinko board, the present oyster, ad and
 * rating rewards, the reminder switch and the inventory) by sending messages and stepping
 * simulated frames. It then asserts on game state, UI text and what a fresh load of the scene
 * reads back. Each test gets its scene through Load, and reloading Main is how a test shows that a
 * change was saved. Fixed random seeds make the rolled prizes and presents repeat from run to run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class RewardTests : Stage {

	/// <summary>
	/// Registers the scenes only while no level is loaded yet (loadedLevel below zero), then loads
	/// the named level and steps one frame before handing back Scenes.Current.
	/// </summary>
	static PlayScene Load(string level) {
		if (Application.loadedLevel < 0) Scenes.Register();
		Application.LoadLevel(level);
		Host.Frame();
		return Scenes.Current;
	}

	/// <summary>
	/// Reads the three prize slots in order; once a prize is taken, the tests expect all three to
	/// read -1.
	/// </summary>
	static int[] Prizes(GameStateControl gsc) { return new[] { gsc.prize1Id, gsc.prize2Id, gsc.prize3Id }; }

	/// <summary>
	/// Indexes by the numeric value of the item type, so the order hat, clothing, glasses, beard,
	/// accessoire must follow the order of UnlockableType.
	/// </summary>
	static int Worn(GameStateControl gsc, UnlockableType type) {
		return new[] { gsc.currentHatId, gsc.currentClothingId, gsc.currentGlassesId, gsc.currentBeardId, gsc.currentAccessoireId }[(int)type];
	}

	[Fact]
	public void PachinkoToursThenPaysTheFeeAndTheTouchedPrizeIsWonAndShown() {
		// The seed is set once and the scene is loaded twice, so equal prizes on the second load
		// show that rolled prizes are kept between loads rather than rolled again.
		UnityEngine.Random.seed = 3;
		int[] rolled = Prizes(Load("Pachinko").gsc);
		PlayScene s = Load("Pachinko");
		GameStateControl gsc = s.gsc;
		Assert.Equal(rolled, Prizes(gsc));
		Assert.Equal(3, rolled.Distinct().Count());
		Assert.DoesNotContain(gsc.UnlockedItems, i => rolled.Contains(i.id));
		Assert.True(s.gui.pachinkoLocked);

		// Waits up to 750 frames for the camera tour to end on the pachinko panel and stops as
		// soon as the panel is active; the assert below fails if the tour never finishes.
		for (int t = 0; t < 750 && !s.gui.pachinkoPanel.gameObject.activeSelf; t++) Host.Frame();
		Assert.True(s.gui.pachinkoPanel.gameObject.activeSelf);
		Assert.InRange(Vector2.Distance(s.cam.transform.position, s.cam.pachinkoTarget4.position), 0, 10);
		Host.Run(1.5f);
		// From the default 200 starfish, the expected 100 means unlocking costs 100.
		s.gui.SendMessage("UnlockPachinko");
		Assert.Equal(100, gsc.starfishCount);
		Assert.False(s.gui.pachinkoLocked);

		// The fling is expected to land on the first rolled prize; a consolation only adds
		// starfish, and any other item is unlocked and worn at once.
		UnlockableItem won = gsc.AllAvailableItems.Find(i => i.id == rolled[0]);
		Program.Fling(new Vector2(-300, -200));
		Host.Run(2f);
		if (won.type == UnlockableType.Consolation) Assert.True(gsc.starfishCount > 100);
		else {
			Assert.Contains(won, gsc.UnlockedItems);
			Assert.Equal(won.id, Worn(gsc, won.type));
		}
		Assert.Equal(new[] { -1, -1, -1 }, Prizes(gsc));
		Assert.True(s.gui.pachinkoWinPanel.gameObject.activeSelf);
		Assert.True(s.pachinkoWin.ps.emitted > 0);
		Assert.Equal(won.DisplayName, s.gui.pachinkoWinPanel.Find("ItemText").GetComponent<Text>().text);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void WithEveryItemOwnedThePrizesAreTheThreeConsolationsAndEachPaysItsStarfish() {
		UnityEngine.Random.seed = 2;
		GameStateControl first = Load("Main").gsc;
		// Owning every non-consolation item leaves only the consolations, so each roll must be
		// exactly ids 9, 10 and 11; Save makes each Pachinko load read this.
		first.UnlockedItems = first.AllAvailableItems.FindAll(i => i.type != UnlockableType.Consolation);
		first.Save();
		// Maps each consolation id to the starfish it is expected to pay.
		var pay = new Dictionary<int, int> { { 9, 10 }, { 10, 25 }, { 11, 50 } };
		foreach (int id in pay.Keys) {
			PlayScene s = Load("Pachinko");
			int[] rolled = Prizes(s.gsc);
			Assert.Equal(pay.Keys, rolled.OrderBy(i => i));
			int before = s.gsc.starfishCount;
			// Places the fish on the slot holding the tested prize: slots sit 30 apart from x 40,
			// so index 2 puts it at x 100.
			s.fish.transform.position = new Vector3(40 + 30 * System.Array.IndexOf(rolled, id), 10, 0);
			Host.Run(0.1f);
			Assert.Equal(before + pay[id], s.gsc.starfishCount);
			Assert.Equal(new[] { -1, -1, -1 }, Prizes(s.gsc));
		}
		Assert.Empty(Host.Errors);
	}

	static PresentOyster Oyster(PlayScene s) { return s.pachinkoWin.presentOyster.GetComponent<PresentOyster>(); }

	[Fact]
	public void PresentOysterGivesAPresentSetsTheNextPresentTimeGrowsTheDelayAndSaves() {
		UnityEngine.Random.seed = 5;
		PlayScene s = Load("Main");
		PresentOyster o = Oyster(s);
		// Six deaths is the set-up under which the restart screen is expected to show the oyster.
		s.gsc.numberOfDeaths = 6;
		s.gui.DisplayRestartGUI();
		Host.Frame();
		Assert.True(o.gameObject.activeInHierarchy);
		int starfish = s.gsc.starfishCount, items = s.gsc.UnlockedItems.Count;

		o.SendMessage("OysterPressed");
		Assert.True(o.anim.GetBool("open"));
		Assert.False(o.button1.interactable);
		o.anim.SendMessage("PresentRevealed");
		double now = GameStateControl.getUnixTimestamp();
		// The next present is due 300 s from now, the "5 m" shown below, with slack for elapsed
		// time; the delay then reads 25, so it grows by 20 minutes per present.
		Assert.InRange(s.gsc.presentAvailableTime, now + 299, now + 300.5);
		Assert.Matches("^(Unlocked: .+|[A-Z][a-z]+ Pearl! Worth: [0-9]+)$", o.topText.text);
		Assert.Equal("Next present: 0 h 5 m ", o.bottomText.text);
		Assert.Equal(25, s.gsc.currentPresentDelay);
		Host.Run(2.5f);
		Assert.True(o.button1.interactable);
		Assert.True(s.gsc.UnlockedItems.Count > items || s.gsc.starfishCount > starfish);
		Assert.Empty(Host.Errors);
		Assert.Equal(25, Load("Main").gsc.currentPresentDelay);
	}

	[Fact]
	public void PresentsAreAboutOneInElevenAnUnownedItemWornAtOnceElsePearlsFromBrownMostToBlackLeast() {
		UnityEngine.Random.seed = 11;
		GameStateControl gsc = Load("Main").gsc;
		PresentOyster o = Oyster(Scenes.Current);
		var got = new List<string>();
		// Presses 400 fresh copies of the oyster; the name of the child spawned under
		// presentPosition tells which present was given.
		for (int i = 0; i < 400; i++) {
			GameObject c = (GameObject)Object.Instantiate(o.gameObject);
			c.SendMessage("OysterPressed");
			got.Add(c.GetComponent<PresentOyster>().presentPosition.GetChild(0).name);
		}
		// The first five unlocked items are the default "no" items, so the rest were won; 20 to 55
		// of 400 brackets one in eleven, about 36.
		List<UnlockableItem> won = gsc.UnlockedItems.Skip(5).ToList();
		Assert.InRange(won.Count, 20, 55);
		Assert.Equal(won.Count, won.Distinct().Count());
		Assert.DoesNotContain(won, i => i.type == UnlockableType.Consolation);
		Assert.Equal(won.Last().id, Worn(gsc, won.Last().type));
		int[] pearls = new[] { "brown", "red", "green", "blue", "black" }.Select(c => got.Count(n => n == c + "Pearl(Clone)")).ToArray();
		Assert.Equal(400 - won.Count, pearls.Sum());
		// Pearl counts must fall strictly from brown to black and none may be zero.
		for (int i = 0; i < 4; i++) Assert.True(pearls[i] > pearls[i + 1] && pearls[i + 1] > 0);
	}

	[Fact]
	public void PresentDelayGrowsBy20MinutesUpToSixHours() {
		PlayScene s = Load("Main");
		PresentOyster o = Oyster(s);
		// From 350 minutes, the first present shows 5 h 50 m and the delay is capped at 360; the
		// second shows 6 h 0 m and the delay stays at 360 rather than reaching 380.
		s.gsc.currentPresentDelay = 350;
		foreach (string text in new[] { "Next present: 5 h 50 m ", "Next present: 6 h 0 m " }) {
			PresentOyster c = ((GameObject)Object.Instantiate(o.gameObject)).GetComponent<PresentOyster>();
			c.SendMessage("OysterPressed");
			c.anim.SendMessage("PresentRevealed");
			Assert.Equal(text, c.bottomText.text);
			Assert.Equal(360, s.gsc.currentPresentDelay);
		}
	}

	[Fact]
	public void WatchedAdGivesTwentyStarfishAndTheWinPanelASkippedOneNothing() {
		PlayScene s = Load("Main");
		// A skipped ad leaves the default 200 starfish, while a finished one adds 20.
		Advertisement.Result = ShowResult.Skipped;
		s.gui.SendMessage("ShowAd");
		Assert.Equal(200, s.gsc.starfishCount);
		Advertisement.Result = ShowResult.Finished;
		s.gui.SendMessage("ShowAd");
		Assert.Equal(220, s.gsc.starfishCount);
		Assert.Equal("220", s.score.starfishText.text);
		Assert.True(s.gui.pachinkoWinPanel.gameObject.activeSelf);
		Assert.True(s.pachinkoWin.adReward.activeSelf);
		Assert.Equal("You earned 20 starfish!", s.pachinkoWin.textBottom.text);
		Assert.Equal(220, Load("Main").gsc.starfishCount);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RatingAnswersSaveTheChoiceAndShowTheGameOverPanelOrRewardTheRating() {
		PlayScene s = Load("Main");
		GameStateControl gsc = s.gsc;
		// Each answer also adds one death. "1" stores the current deaths in lastRatingDeaths
		// without marking the game rated, "0" marks it rated, and "2" marks it rated and pays 100
		// starfish.
		s.gui.SendMessage("ProcessRatingResult", "not logged in");
		Assert.True(s.gui.gameOverPanel.gameObject.activeSelf);
		Assert.Equal(1, gsc.numberOfDeaths);
		s.gui.SendMessage("ProcessRatingResult", "1");
		Assert.Equal(1, gsc.lastRatingDeaths);
		Assert.False(gsc.userHasRated);
		Assert.Equal(2, gsc.numberOfDeaths);
		s.gui.SendMessage("ProcessRatingResult", "0");
		Assert.True(gsc.userHasRated);
		Assert.Equal(3, gsc.numberOfDeaths);
		// Cleared again so that answer "2" can be seen setting it.
		gsc.userHasRated = false;
		s.gui.SendMessage("ProcessRatingResult", "2");
		Assert.True(gsc.userHasRated);
		Assert.Equal(300, gsc.starfishCount);
		Host.Run(0.5f);
		Assert.True(s.gui.pachinkoWinPanel.gameObject.activeSelf);
		Assert.Equal("x 100", s.pachinkoWin.consolationPriceText.text);
		Assert.Equal("300", s.score.starfishText.text);
		Assert.Empty(Host.Errors);
		GameStateControl saved = Load("Main").gsc;
		Assert.Equal(new object[] { true, 1, 300 }, new object[] { saved.userHasRated, saved.lastRatingDeaths, saved.starfishCount });
	}

	[Fact]
	public void NotificationButtonSwitchesThePresentReminderAndSaves() {
		PachinkoWin w = Load("Main").pachinkoWin;
		// Given a known sprite so that the swap can be checked by reference with Assert.Same.
		w.notificationDisabledButtonImage = new Sprite();
		Assert.True(w.gsc.presentNotifcationsEnabled);
		w.SwitchNotification();
		Assert.False(w.gsc.presentNotifcationsEnabled);
		Assert.Equal("Reminder disabled!", w.textBottom.text);
		Assert.Same(w.notificationDisabledButtonImage, w.NotificationButton.GetComponent<Image>().overrideSprite);
		w = Load("Main").pachinkoWin;
		Assert.False(w.gsc.presentNotifcationsEnabled);
		w.SwitchNotification();
		Assert.True(w.gsc.presentNotifcationsEnabled);
		Assert.Equal("Reminder enabled!", w.textBottom.text);
	}

	// the model fish's hat slot with its "n / m" counter; hats 5 and 6 unlocked besides "no hat" (1)
	static DisplayItem Hat(PlayScene s) {
		DisplayItem d = s.gui.modelFish.transform.Find("Hat").GetComponent<DisplayItem>();
		s.gsc.UnlockedItems.AddRange(s.gsc.AllAvailableItems.FindAll(i => i.id == 5 || i.id == 6));
		return d;
	}

	/// <summary>
	/// Steps a frame, then joins the name of the slot's first child with its counter text, e.g.
	/// "topHat(Clone) 2 / n".
	/// </summary>
	static string Shown(DisplayItem d) { Host.Frame(); return d.transform.GetChild(0).name + " " + d.counterText.text; }

	[Fact]
	public void InventoryShowsTheWornHatNextItemWearsTheNextUnlockedHatAndLeavingSaves() {
		PlayScene s = Load("Main");
		DisplayItem hat = Hat(s);
		int hats = s.gsc.AllAvailableItems.Count(i => i.type == UnlockableType.Hat);
		s.gui.SendMessage("DisplayInventory");
		Assert.True(s.gui.inventoryPanel.gameObject.activeSelf);
		Assert.False(s.gui.scoreGroup.activeSelf);
		// The counter's total counts every available hat, not only the three unlocked ones.
		Assert.Equal("noItem(Clone) 1 / " + hats, Shown(hat));
		hat.SendMessage("NextItem");
		Assert.Equal("topHat(Clone) 2 / " + hats, Shown(hat));
		Assert.Equal(5, s.gsc.currentHatId);
		s.gui.SendMessage("LeaveInventory");
		Assert.True(s.gui.scoreGroup.activeSelf);
		Assert.Empty(Host.Errors);
		Assert.Equal(5, Load("Main").gsc.currentHatId);
	}

	[Fact]
	public void ItemCyclingWrapsAroundTheUnlockedItemsOfItsType() {
		PlayScene s = Load("Main");
		DisplayItem hat = Hat(s);
		s.gui.SendMessage("DisplayInventory");
		Shown(hat);
		// Going back from the first hat wraps to the last unlocked one (id 6, position 3), and
		// going forward from there wraps back to no hat.
		hat.SendMessage("PreviousItem");
		Assert.StartsWith("redHat(Clone) 3 / ", Shown(hat));
		Assert.Equal(6, s.gsc.currentHatId);
		hat.SendMessage("NextItem");
		Assert.StartsWith("noItem(Clone) 1 / ", Shown(hat));
		Assert.Equal(1, s.gsc.currentHatId);
	}
}
