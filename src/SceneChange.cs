/*
 * Loading screen that switches between the two game modes. If the last level loaded was Main, it
 * loads Endless; otherwise it loads Main. The load starts after one second.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneChange : MonoBehaviour {

	public Text gameModeText;
	public Text loadingText;
	public ScreenFader sf;

	private void Start() {
		gameModeText.text = GameStateControl.lastLoadedLevelName == "Main" ? "Endless Mode" : "Level Mode";
		Invoke("BeginLoad", 1f);
	}
	
	private void Update() {

	}

	private void BeginLoad() {
		if(GameStateControl.lastLoadedLevelName == "Main") {
			Application.LoadLevelAsync("Endless");
		} else {
			Application.LoadLevelAsync("Main");
		}
		AnimateLoadingText();
	}

	/// <summary>
	/// Steps through Loading, Loading., Loading.. and Loading..., then starts over, every 0.3 s. It
	/// keeps rescheduling itself until this object goes away.
	/// </summary>
	private void AnimateLoadingText() {
		switch(loadingText.text) {
			case "Loading":
				loadingText.text = "Loading.";
				break;
			case "Loading.":
				loadingText.text = "Loading..";
				break;
			case "Loading..":
				loadingText.text = "Loading...";
				break;
			default:
				loadingText.text = "Loading";
				break;
		}
		Invoke("AnimateLoadingText", 0.3f);
	}

}
