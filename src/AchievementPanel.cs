/*
 * The achievements panel. GUIEvents sends SignIn a second after the panel flies in; the panel signs
 * the player in through GameStateControl, which answers with UserLoggedIn or LoginFailed.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementPanel : MonoBehaviour {

	public GameStateControl gsc;
	public Text statusText;

	void SignIn() {
		if (gsc.UserIsAuthenticated()) {
			UserLoggedIn();
		} else {
			gsc.LoginToGooglePlay(this);
		}
	}

	void UserLoggedIn() {
		statusText.text = "Signed in as " + Social.localUser.userName;
	}

	void LoginFailed() {
		statusText.text = "Sign-in failed";
	}
}
