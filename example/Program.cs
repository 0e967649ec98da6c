/*
 * The start: does the engine's part for the game. It registers the scenes, starts at the title, which
 * loads the saved mode, and flings the fish once for each DX,DY given (the drag in screen pixels; the fish
 * flies the opposite way), printing where each fling ends.
 *   dotnet run --project example/Example.csproj -- [--data DIR] [DX,DY ...]
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program {

	public static int Main(string[] args) {
		Host.DataPath = Path.Combine(Environment.CurrentDirectory, "GameData");
		List<Vector2> flings = new List<Vector2>();
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--data" && i + 1 < args.Length) Host.DataPath = args[++i];
			else {
				string[] d = args[i].Split(',');
				if (d.Length != 2) { Console.Error.WriteLine("usage: [--data DIR] [DX,DY ...]"); return 2; }
				flings.Add(new Vector2(float.Parse(d[0], CultureInfo.InvariantCulture), float.Parse(d[1], CultureInfo.InvariantCulture)));
			}
		}
		if (flings.Count == 0) flings.AddRange(new[] { new Vector2(-300, -200), new Vector2(-300, -150), new Vector2(-250, -250) });

		Host.Reset();
		Scenes.Register();
		Application.LoadLevel(0);
		Host.Run(1.2f);
		PlayScene s = Scenes.Current;
		if (s == null) { Console.Error.WriteLine("the title loaded no play scene"); return 1; }
		Console.WriteLine("mode {0}, level {1}, starfish {2}, deaths {3}", Application.loadedLevelName, s.score.currentLevel, s.gsc.starfishCount, s.gsc.numberOfDeaths);

		for (int n = 0; n < flings.Count; n++) {
			FlingMovement fish = s.fish;
			for (int t = 0; t < 500 && !fish.isGrounded; t++) Host.Frame();
			Vector3 press = new Vector3(Screen.width / 2, Screen.height / 2, 0);
			Host.MousePosition = press;
			Host.MouseHeld = true;
			for (int k = 1; k <= 10; k++) {
				Host.MousePosition = press + (Vector3)(flings[n] * (k / 10f));
				Host.Frame();
			}
			Host.MouseHeld = false;
			Host.Run(4f);
			Vector3 p = fish.transform.position;
			Console.WriteLine("fling {0}: fish at ({1:F1}, {2:F1}), score {3}, level {4}, starfish {5}, {6}", n + 1, p.x, p.y,
				s.score.scoreText.text, s.score.currentLevel, s.gsc.starfishCount, fish.isDead ? "dead" : fish.isGrounded ? "grounded" : "in the air");
			if (fish.isDead) {
				Host.Run(2f);
				GUIEvents gui = s.gui;
				Console.WriteLine("game over panel {0}: {1}, deaths {2}, tip \"{3}\"", gui.gameOverPanel.gameObject.activeSelf ? "shown" : "hidden",
					gui.gambleText.text, s.gsc.numberOfDeaths, s.gameOver.tipText.GetComponent<TipTextGroup>().tipText.text);
				break;
			}
		}
		return 0;
	}
}
