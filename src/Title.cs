/*
 * Title screen that starts loading the last played mode as soon as the first fixed update runs.
 * The flag makes sure the load begins only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class Title : MonoBehaviour {

	public ScreenFader sf;
	public GameStateControl gsc;
	public Text clickToStartText;
	public Text loadingText;
	public ParticleSystem ps;

	private bool sceneChangeStarted;

	private void Start() {
		clickToStartText.text = "Click to start";
	}
	
	private void FixedUpdate() {
		if(!sceneChangeStarted) {
			ps.enableEmission = false;
			sceneChangeStarted = true;
			// Endless loads only when the saved mode is exactly "Endless". A null, empty or other
			// value loads Main.
			if(gsc.lastModeName != null && gsc.lastModeName != string.Empty) {
				if(gsc.lastModeName == "Endless") {
					Application.LoadLevelAsync(gsc.lastModeName);
				} else {
					Application.LoadLevelAsync("Main");
				}
			} else {
				Application.LoadLevelAsync("Main");
			}
			clickToStartText.enabled = false;
			AnimateLoadingText();
		}
	}

	/// <summary>
	/// Cycles the loading dots every 0.3 s, in the same way as the loading screen.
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
