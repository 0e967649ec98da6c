/*
 * Checks that a GameStateControl started on a fresh object fills in the defaults and stores them
 * under BaseData, and that a second instance reads back what Save wrote.
 */
using UnityEngine;
using Xunit;

public class SavedStateTests : Stage {

	static GameStateControl StartGameState() {
		// Steps one frame so the new component's start-up runs before it is read.
		GameStateControl gsc = Make<GameStateControl>("SceneScripts");
		Host.Frame();
		return gsc;
	}

	[Fact]
	public void FirstStartGivesDefaultsAndASecondStartReadsTheSavedCount() {
		GameStateControl first = StartGameState();
		Assert.True(first.isInitialized);
		Assert.Equal(200, first.starfishCount);
		Assert.Equal(new[] { "noClothing", "noHat", "noGlasses", "noBeard", "noAccessoire" }, first.UnlockedItems.ConvertAll(i => i.name));
		Assert.NotEqual("", PlayerPrefs.GetString("BaseData"));

		first.starfishCount = 321;
		first.Save();

		GameStateControl second = StartGameState();
		Assert.Equal(321, second.starfishCount);
		Assert.Equal(5, second.UnlockedItems.Count);
	}
}
