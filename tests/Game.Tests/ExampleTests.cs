// The start as a user drives it: the example's Program with its inputs, on a data folder of the test's own.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ExampleTests : Stage {

	// runs the start with these inputs and returns its report lines by input
	string[] Start(params string[] inputs) {
		// Console output is caught in a StringWriter. The finally block puts the old writer back
		// even when Main throws or the exit-code assertion fails.
		TextWriter was = Console.Out;
		StringWriter o = new StringWriter();
		Console.SetOut(o);
		try { Assert.Equal(0, Program.Main(new[] { "--data", dataPath }.Concat(inputs).ToArray())); }
		finally { Console.SetOut(was); }
		string[] lines = o.ToString().Split('\n');
		// For each input, takes the last output line that begins with that input and ": ". A
		// repeated input therefore gets its latest report. An input with no report makes Last
		// throw.
		return inputs.Select(i => lines.Last(l => l.StartsWith(i + ": "))).ToArray();
	}

	// the numbers a report line gives after "starfish" or "worn"
	static string Value(string line, string what) { return Regex.Match(line, what + " ([0-9 ]+)").Groups[1].Value; }

	[Fact]
	public void FromAFreshStartADeathThePresentAPachinkoPrizeShownInTheInventoryAndTheModeSwitch() {
		UnityEngine.Random.seed = 1;
		string[] r = Start("-300,-200", "ScreenSpaceCanvas.DisplayPresentGUI", "PresentOyster.OysterPressed", "OysterBody.PresentRevealed",
			"PachinkoWinPanel.ClosePresentPanel", "ScreenSpaceCanvas.StartGambling", "ScreenSpaceCanvas.UnlockPachinko", "-200,-100", "ScreenSpaceCanvas.DisplayInventory");
		Assert.Matches("Main, .* dead, .*panels: GameOverGroup$", r[0]);
		Assert.EndsWith("panels: PachinkoWinPanel", r[1]);
		// Opening the present changes the starfish count or the worn items.
		Assert.NotEqual(Value(r[2], "starfish") + Value(r[2], "worn"), Value(r[3], "starfish") + Value(r[3], "worn"));
		Assert.EndsWith("panels: GameOverGroup", r[4]);
		Assert.Matches("^[^:]+: Pachinko, .*panels: PachinkoPanel$", r[5]);
		// Unlocking Pachinko costs exactly 100 starfish.
		Assert.Equal(int.Parse(Value(r[5], "starfish")) - 100, int.Parse(Value(r[6], "starfish")));
		Assert.NotEqual(Value(r[6], "worn"), Value(r[7], "worn"));
		Assert.EndsWith("panels: PachinkoWinPanel InventoryPanel", r[8]);
		string worn = Value(r[8], "worn");
		GameStateControl gsc = Scenes.Current.gsc;
		UnlockableItem won = gsc.UnlockedItems.Last();
		Assert.Equal(won.associatedPrefab.name + "(Clone)", Scenes.Current.gui.modelFish.transform.Find(won.type.ToString()).GetChild(0).name);
		Assert.Empty(Host.Errors);

		// The second start uses the same data folder, so the worn item from the first run must
		// still be reported after the mode switch.
		r = Start("Scene Scripts.SceneSwitch");
		Assert.Matches("^[^:]+: Endless, ", r[0]);
		Assert.Equal(worn, Value(r[0], "worn"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ASavedGameAtLevel50PassesTheEndToTheEndSceneAndBackToLevel0() {
		// Saves a maxLevel of 50 into the data before the start runs. At level 50 the second fling
		// leads to the end scene, and after the cutscene the game returns to level 0.
		GameStateControl gsc = Make<GameStateControl>("SceneScripts");
		Host.Frame();
		gsc.maxLevel = 50;
		gsc.Save();
		string[] r = Start("-150,-300", "-300,-200", "Cutscene.Destroy");
		Assert.Matches("Main, .* grounded, .* level 50,", r[0]);
		Assert.Equal("-300,-200: EndScene", r[1]);
		Assert.Matches("^[^:]+: Main, .* level 0, starfish 700,", r[2]);
		Assert.Empty(Host.Errors);
	}
}
