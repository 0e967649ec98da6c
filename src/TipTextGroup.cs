/*
 * Shows a tip when the player has enough starfish to pay the gamble fee, or when the free present
 * timer has run out. Three seconds after a tip is shown, Activate starts the text's animator and
 * fades the logo.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TipTextGroup : MonoBehaviour {

	public Image logo;
	public Text tipText;
	public GameObject textObject;
	public GameStateControl gsc;

	private bool displayRequired;
	private float currentAlpha = 1f;

	private void Start() {

	}
	
	private void FixedUpdate() {
		if(displayRequired && currentAlpha > 0) {
			currentAlpha = Mathf.Max(0f, currentAlpha - 0.01f);
			logo.color = new Color(logo.color.r, logo.color.g, logo.color.b, currentAlpha);
		}
	}

	/// <summary>
	/// Once this is active, the logo's alpha drops by 0.01 each fixed step, so it fades from 1 to 0
	/// in 100 steps.
	/// </summary>
	private void Activate() {
		displayRequired = true;
		textObject.GetComponent<Animator>().enabled = true;
	}

	/// <summary>
	/// Resets the fade and hides the text first, so calling this again starts over.
	/// </summary>
	public void CheckState() {
		displayRequired = false;
		textObject.SetActive(false);
		currentAlpha = 1f;
		logo.color = new Color(logo.color.r, logo.color.g, logo.color.b, currentAlpha);
		if(gsc.starfishCount >= gsc.gambleFee) {
			tipText.text = "You have earned enough starfish to win new items! ";
			tipText.text += "Click";
			tipText.text += " the flashing button below to start!";
			textObject.SetActive(true);
			Invoke("Activate", 3f);
		}
		// This check runs second, so when both conditions hold the present tip replaces the
		// starfish tip, and Activate is scheduled twice.
		if(gsc.presentAvailableTime <= GameStateControl.getUnixTimestamp()) {
			tipText.text = "A free present is waiting for you! No strings attached. ";
			tipText.text += "Click";
			tipText.text += " the flashing button below to start!";
			textObject.SetActive(true);
			Invoke("Activate", 3f);
		}
	}

}
