/*
 * The start: does the engine's part for the game. It registers the scenes, starts at the title, which
 * loads the saved mode, then feeds the user's inputs in order, each followed by the frames it needs and
 * one line on what the game shows:
 *   DX,DY           a fling: the drag in screen pixels from the screen's centre (the fish flies the opposite way)
 *   OBJECT.MESSAGE  a click (or an Animator event): the message the scene's button sends, to the object of that name
 *   KEY             a key by its KeyCode name (R, P, C, F, Escape)
 *   dotnet run --project example/Example.csproj -- [--data DIR] [INPUT ...]
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program {

	public static int Main(string[] args) {
		Host.DataPath = Path.Combine(Environment.CurrentDirectory, "GameData");
		List<string> inputs = new List<string>();
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--data" && i + 1 < args.Length) Host.DataPath = args[++i];
			else inputs.Add(args[i]);
		}
		if (inputs.Count == 0) inputs.AddRange(new[] { "-300,-200", "-300,-150", "-250,-250" });

		Host.Reset();
		Scenes.Register();
		Application.LoadLevel(0);
		Settle();
		PlayScene s = Scenes.Current;
		if (s == null) { Console.Error.WriteLine("the title loaded no play scene"); return 1; }
		Console.WriteLine("mode {0}, level {1}, starfish {2}, deaths {3}", Application.loadedLevelName, s.score.currentLevel, s.gsc.starfishCount, s.gsc.numberOfDeaths);

		foreach (string input in inputs) {
			if (Host.QuitRequested) break;
			bool dead = Scenes.Current != null && Scenes.Current.fish.isDead;
			string[] d = input.Split(',');
			KeyCode key;
			int dot = input.LastIndexOf('.');
			GameObject target = dot > 0 ? GameObject.Find(input.Substring(0, dot)) : null;
			if (d.Length == 2) Fling(new Vector2(float.Parse(d[0], CultureInfo.InvariantCulture), float.Parse(d[1], CultureInfo.InvariantCulture)));
			else if (Enum.TryParse(input, out key)) Host.PressKey(key);
			else if (target != null) target.SendMessage(input.Substring(dot + 1));
			else { Console.Error.WriteLine("no such input here: {0} (usage: [--data DIR] [DX,DY | OBJECT.MESSAGE | KEY ...])", input); return 2; }
			Settle();
			Report(input);
			s = Scenes.Current;
			if (s != null && s.fish.isDead && !dead && Shown(s.gui, s.gui.gameOverPanel))
				Console.WriteLine("game over panel: {0}, deaths {1}, tip \"{2}\"", s.gui.gambleText.text, s.gsc.numberOfDeaths,
					s.gameOver.tipText.GetComponent<TipTextGroup>().tipText.text);
		}
		return 0;
	}

	// presses the fish where it rests and drags it by d in ten frames, then lets go
	public static void Fling(Vector2 d) {
		Vector3 press = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Host.MousePosition = press;
		Host.MouseHeld = true;
		for (int k = 1; k <= 10; k++) {
			Host.MousePosition = press + (Vector3)(d * (k / 10f));
			Host.Frame();
		}
		Host.MouseHeld = false;
	}

	// runs the frames an input needs: until two seconds pass with no loading screen, end texts, moving fish, death or pachinko tour going on
	static void Settle() {
		for (int t = 0, calm = 0; t < 3000 && calm < 100 && !Host.QuitRequested; t++) {
			Host.Frame();
			calm = Busy() ? 0 : calm + 1;
		}
	}

	static bool Busy() {
		switch (Application.loadedLevelName) {
			case "Title": case "SceneChanger": return true;
			case "EndScene": return GameObject.Find("Cutscene") == null;
		}
		PlayScene s = Scenes.Current;
		GUIEvents gui = s.gui;
		return s.fish.isDead ? !gui.panelsDisplayed && !gui.pachinkoWinPanel.gameObject.activeSelf
			: !s.fish.isGrounded || s.fish.GetComponent<Rigidbody2D>().velocity.magnitude > 0.5f || gui.pachinkoLocked && !gui.pachinkoPanel.gameObject.activeSelf;
	}

	// a panel is shown while it is active and on the canvas; flown out, it waits off screen
	static bool Shown(GUIEvents gui, Transform panel) {
		return panel.gameObject.activeInHierarchy && Vector2.Distance(panel.position, gui.transform.position) < 50;
	}

	static void Report(string input) {
		PlayScene s = Scenes.Current;
		if (s == null) { Console.WriteLine("{0}: {1}", input, Application.loadedLevelName); return; }
		GameStateControl g = s.gsc;
		FlingMovement f = s.fish;
		GUIEvents gui = s.gui;
		Transform[] panels = { gui.gameOverPanel, gui.pachinkoPanel, gui.pachinkoWinPanel, gui.inventoryPanel, gui.achievementPanel, gui.checkpointPanel, gui.pausePanel, gui.NGPanel };
		// a dead fish is removed five seconds after its death
		string fish = f ? string.Format("fish at ({0:F1}, {1:F1}) {2}", f.transform.position.x, f.transform.position.y, f.isDead ? "dead" : f.isGrounded ? "grounded" : "in the air") : "fish removed";
		Console.WriteLine("{0}: {1}, {2}, score {3}, level {4}, starfish {5}, worn {6}, panels: {7}", input, Application.loadedLevelName,
			fish, s.score.scoreText.text, s.score.currentLevel, g.starfishCount,
			string.Join(" ", new[] { g.currentHatId, g.currentClothingId, g.currentGlassesId, g.currentBeardId, g.currentAccessoireId }),
			string.Join(" ", panels.Where(p => Shown(gui, p)).Select(p => p.name).DefaultIfEmpty("none")));
	}
}
