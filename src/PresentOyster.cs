/*
 * Hands out one free present when the oyster is pressed: the player either wins an outfit item
 * they don't yet own or gets one of five pearls. OysterPressed opens the oyster, picks the
 * present, spawns its prefab under presentPosition, and locks the three buttons. ProcessPresent
 * then shows what was won, sets the next present time, and saves the game state. For pearls it
 * schedules CollectPearl, which collects the pearl and unlocks the buttons again. The won item,
 * the prefab and its instance are kept in fields so these steps can share them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PresentOyster : MonoBehaviour {

	public Animator anim;
	public Text topText;
	public Text bottomText;

	public Transform presentPosition;

	public GameObject pearl1;
	public GameObject pearl2;
	public GameObject pearl3;
	public GameObject pearl4;
	public GameObject pearl5;

	public GameStateControl gsc;

	public Button button1;
	public Button button2;
	public Button button3;

	public AudioClip presentTune;

	private GameObject present;
	private GameObject presentInstance;
	private UnlockableItem wonItem;

	/// <summary>
	/// This flag is set on the first press and never cleared in this class, so later presses on the
	/// same instance do nothing.
	/// </summary>
	private bool oysterOpened;

	private void Start() {

	}
	
	private void Update() {

	}

	public void PlayAudioClip() {
		AudioSource.PlayClipAtPoint(presentTune, Camera.main.transform.position, 0.75f);
	}

	public void OysterPressed() {

		if(!oysterOpened) {
			oysterOpened = true;
			anim.SetBool("open", true);

			topText.text = string.Empty;
			bottomText.text = string.Empty;

			button1.interactable = false;
			button2.interactable = false;
			button3.interactable = false;

			// Holds every non-Consolation item the player does not own yet. When everything is
			// owned it is empty, and the present is always a pearl.
			var unlockableItems = new List<UnlockableItem>();
			for(int i = 0; i < gsc.AllAvailableItems.Count; i++) {
				if(gsc.AllAvailableItems[i].type != UnlockableType.Consolation) {
					unlockableItems.Add(gsc.AllAvailableItems[i]);
				}
			}
			foreach(var item in gsc.UnlockedItems) {
				unlockableItems.Remove(item);
			}

			// The integer Range excludes its upper bound, so this gives 1 to 100. Values below 10
			// mean a 9% chance of an item.
			var randomNumber = UnityEngine.Random.Range(1, 101);
			if(randomNumber < 10 && unlockableItems.Count > 0) {
				wonItem = unlockableItems[UnityEngine.Random.Range(0, unlockableItems.Count)];
				present = wonItem.associatedPrefab;
				gsc.UnlockedItems.Add(wonItem);
				GameStateControl.IncrementAchievementByName("fashionAddict", 1);
				// The won item is also equipped at once in the slot that matches its type. Any
				// other type leaves the outfit unchanged.
				switch(wonItem.type) {
					case UnlockableType.Hat:
						gsc.currentHatId = wonItem.id;
						break;
					case UnlockableType.Glasses:
						gsc.currentGlassesId = wonItem.id;
						break;
					case UnlockableType.Clothing:
						gsc.currentClothingId = wonItem.id;
						break;
					case UnlockableType.Beard:
						gsc.currentBeardId = wonItem.id;
						break;
					case UnlockableType.Accessoire:
						gsc.currentAccessoireId = wonItem.id;
						break;
					default:
						break;
				}
			} else {
				// The pearl tiers come out as 50%, 20%, 15%, 10% and 5%. For example, a roll of 72
				// falls past 70 but not past 85, so it gives pearl3.
				var chance = UnityEngine.Random.Range(1, 101);
				if(chance <= 50) {
					present = pearl1;
				} else if(chance <= 70) {
					present = pearl2;
				} else if(chance <= 85) {
					present = pearl3;
				} else if(chance <= 95) {
					present = pearl4;
				} else if(chance > 95) {
					present = pearl5;
				}
			}
			// The instance is parented to the anchor, and its local scale is reset so it keeps its
			// prefab size inside the UI.
			presentInstance = Instantiate(present, presentPosition.position, new Quaternion()) as GameObject;
			presentInstance.transform.parent = presentPosition;
			presentInstance.transform.localScale = new Vector3(1, 1, 1);

			var particleSystems = presentInstance.GetComponentsInChildren<ParticleSystem>();
			foreach(var ps in particleSystems) {
				ps.GetComponent<Renderer>().sortingLayerName = "UI_Modelfish";
			}

			var renderers = presentInstance.GetComponentsInChildren<Renderer>();
			foreach(var r in renderers) {
				r.sortingLayerName = "UI_Modelfish";
			}
		}

	}

	private void ProcessPresent() {
		SendMessageUpwards("Activate");
		// This switch matches the prefab's name. The instance name would carry a "(Clone)" suffix.
		// Any name that is not listed is treated as a won item.
		switch(present.name) {
			case "brownPearl":
				topText.text = "Brown Pearl! Worth: 50";
				Invoke("CollectPearl", 2f);
				break;
			case "redPearl":
				topText.text = "Red Pearl! Worth: 100";
				Invoke("CollectPearl", 2f);
				break;
			case "greenPearl":
				topText.text = "Green Pearl! Worth: 150";
				Invoke("CollectPearl", 2f);
				break;
			case "bluePearl":
				topText.text = "Blue Pearl! Worth: 200";
				Invoke("CollectPearl", 2f);
				break;
			case "blackPearl":
				topText.text = "Black Pearl! Worth: 300";
				Invoke("CollectPearl", 2f);
				break;
			default:
				topText.text = "Unlocked: " + wonItem.DisplayName;
				button1.interactable = true;
				button2.interactable = true;
				button3.interactable = true;
				break;
		}
		// currentPresentDelay counts minutes. With a delay of 80, the next present comes 4800
		// seconds from now and the text reads "1 h 20 m ".
		gsc.presentAvailableTime = GameStateControl.getUnixTimestamp() + (gsc.currentPresentDelay * 60);
		bottomText.text = "Next present: ";
		bottomText.text += Mathf.FloorToInt(gsc.currentPresentDelay / 60.0f) + " h ";
		bottomText.text += (gsc.currentPresentDelay % 60) + " m ";
		// The delay grows only after the text is built, so the text shows the wait that was just
		// set. For example, 350 becomes 360 and then stays at 360.
		gsc.currentPresentDelay = Mathf.Min(360, gsc.currentPresentDelay + 20); // cap at 6 hours
		gsc.Save();
	}

	/// <summary>
	/// This runs 2 s after a pearl is shown. It draws the pearl on top, hands it to its Starfish
	/// component, saves, and unlocks the buttons.
	/// </summary>
	private void CollectPearl() {
		var renderers = presentInstance.GetComponentsInChildren<Renderer>();
		foreach(var r in renderers) {
			r.sortingLayerName = "UI_Modelfish";
			r.sortingOrder = 100;
		}
		presentInstance.GetComponent<Starfish>().TriggerCollect();
		gsc.Save();

		button1.interactable = true;
		button2.interactable = true;
		button3.interactable = true;
	}

}
