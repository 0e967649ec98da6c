using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class RewardTests : Stage {

	// loads a scene (registering the example's scenes and a pachinko scene first) with placeholder item prefabs
	static PlayScene Load(string level) {
		if (Application.loadedLevel < 0) { Scenes.Register(); Host.AddScene("Pachinko", Pachinko); }
		Application.LoadLevel(level);
		foreach (FieldInfo f in typeof(GameStateControl).GetFields())
			if (f.FieldType == typeof(GameObject)) f.SetValue(Scenes.Current.gsc, Host.Prefab(new GameObject(f.Name)));
		Host.Frame();
		return Scenes.Current;
	}

	static Transform Spot(string name, float x, float y, GameObject parent = null) {
		Transform t = Make<Transform>(name, parent);
		t.position = new Vector3(x, y, 0);
		return t;
	}

	// the play scene plus the camera's tour targets and three prize holders, trigger columns at x = 40, 70, 100
	static void Pachinko() {
		PlayScene s = Scenes.Current = Scenes.Play();
		s.cam.pachinkoTarget1 = Spot("Target1", 40, 25);
		s.cam.pachinkoTarget2 = Spot("Target2", 55, 25);
		s.cam.pachinkoTarget4 = Spot("Target4", 40, 10);
		PrizeSpawner ps = Make<PrizeSpawner>();
		ps.gsc = s.gsc;
		ps.score = s.score;
		ps.guiEvents = s.gui;
		ps.itemText = Make<Text>("ItemText", s.gui.pachinkoWinPanel.gameObject);
		Transform win = Spot("PrizeWinTarget", 0, 0, s.gui.pachinkoWinPanel.gameObject);
		Transform[] spots = new Transform[3];
		for (int i = 0; i < 3; i++) {
			GameObject holder = Make<Animator>("Prize" + (i + 1)).gameObject;
			PrizeTarget t = Make<PrizeTarget>("PrizeSpot", holder);
			t.ps = ps;
			t.prizeNumber = i + 1;
			t.prizeWinTarget = win;
			BoxCollider2D c = t.gameObject.AddComponent<BoxCollider2D>();
			c.isTrigger = true;
			c.size = new Vector2(4, 100);
			holder.transform.position = new Vector3(40 + 30 * i, 0, 0);
			spots[i] = t.transform;
		}
		ps.ps1 = spots[0];
		ps.ps2 = spots[1];
		ps.ps3 = spots[2];
	}

	static void Fling(Vector2 drag) {
		Vector3 press = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Host.MousePosition = press;
		Host.MouseHeld = true;
		for (int k = 1; k <= 10; k++) {
			Host.MousePosition = press + (Vector3)(drag * (k / 10f));
			Host.Frame();
		}
		Host.MouseHeld = false;
	}

	static int[] Prizes(GameStateControl gsc) { return new[] { gsc.prize1Id, gsc.prize2Id, gsc.prize3Id }; }

	static int Worn(GameStateControl gsc, UnlockableType type) {
		return new[] { gsc.currentHatId, gsc.currentClothingId, gsc.currentGlassesId, gsc.currentBeardId, gsc.currentAccessoireId }[(int)type];
	}

	[Fact]
	public void PachinkoToursThenPaysTheFeeAndTheTouchedPrizeIsWonAndShown() {
		UnityEngine.Random.seed = 3;
		int[] rolled = Prizes(Load("Pachinko").gsc);
		PlayScene s = Load("Pachinko");
		GameStateControl gsc = s.gsc;
		Assert.Equal(rolled, Prizes(gsc));
		Assert.Equal(3, rolled.Distinct().Count());
		Assert.DoesNotContain(gsc.UnlockedItems, i => rolled.Contains(i.id));
		Assert.True(s.gui.pachinkoLocked);

		for (int t = 0; t < 750 && !s.gui.pachinkoPanel.gameObject.activeSelf; t++) Host.Frame();
		Assert.True(s.gui.pachinkoPanel.gameObject.activeSelf);
		Assert.InRange(Vector2.Distance(s.cam.transform.position, s.cam.pachinkoTarget4.position), 0, 10);
		Host.Run(1.5f);
		s.gui.SendMessage("UnlockPachinko");
		Assert.Equal(100, gsc.starfishCount);
		Assert.False(s.gui.pachinkoLocked);

		UnlockableItem won = gsc.AllAvailableItems.Find(i => i.id == rolled[0]);
		Fling(new Vector2(-300, -200));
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
}
