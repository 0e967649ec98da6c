/*
 * Shows the cosmetic item currently chosen for one UnlockableType as a child instance, and lets
 * the player cycle through the unlocked items of that type. The selected id lives on
 * GameStateControl. LoadItem reads it once the state object is ready, and SwitchItem writes the
 * new choice back. ChangeItem replaces the shown instance. In ModelMode, it also moves the item's
 * renderers to the UI model layer and updates a position counter.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DisplayItem : MonoBehaviour
{

	public UnlockableType type;
	private GameObject currentItem;
	public GameStateControl gsc;
	public bool ModelMode;
	public Text counterText;
	/// <summary>
	/// Id of the item on display. SwitchItem uses it to find the current position in the sorted
	/// list.
	/// </summary>
	private int currentItemId;

	// Use this for initialization
	void Start ()
	{
		LoadItem ();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void LoadItem ()
	{
		// Polls every 0.01 s until gsc is assigned and initialized, so the item loads only after
		// the saved selection exists.
		if (gsc != null) {
			if (gsc.isInitialized) {
				int idToLoad;
				GameObject itemToLoad;
				switch (type) {
					case UnlockableType.Hat:
						idToLoad = gsc.currentHatId;
						break;
					case UnlockableType.Clothing:
						idToLoad = gsc.currentClothingId;
						break;
					case UnlockableType.Glasses:
						idToLoad = gsc.currentGlassesId;
						break;
					case UnlockableType.Beard:
						idToLoad = gsc.currentBeardId;
						break;
					case UnlockableType.Accessoire:
						idToLoad = gsc.currentAccessoireId;
						break;
					default:
						idToLoad = -1;
						itemToLoad = null;
						break;
				}
				// Looks up the catalogue entry with the selected id and uses its prefab. Nothing
				// is shown if that prefab is null.
				itemToLoad = gsc.AllAvailableItems.Find (x => x.id == idToLoad).associatedPrefab;
				if (itemToLoad != null) {
					currentItemId = idToLoad;
					ChangeItem (itemToLoad);
				}
			} else
				Invoke ("LoadItem", 0.01f);
		} else
			Invoke ("LoadItem", 0.01f);
	}

	void ChangeItem (GameObject newItem)
	{
		// Only one instance is shown at a time, so the previous one is destroyed before the new
		// one is created.
		if (currentItem != null)
			Destroy (currentItem);
		currentItem = Instantiate (newItem, transform.position, new Quaternion ()) as GameObject;
		currentItem.transform.parent = transform;
		// In model mode, sprites and particles are moved to "UI_Modelfish" so they draw on the
		// preview layer.
		if (ModelMode) {
			foreach (SpriteRenderer sr in currentItem.GetComponentsInChildren<SpriteRenderer>()) {
				sr.sortingLayerName = "UI_Modelfish";
			}
			foreach (ParticleSystem ps in currentItem.GetComponentsInChildren<ParticleSystem>()) {
				ps.GetComponent<Renderer> ().sortingLayerName = "UI_Modelfish";
			}
			List<UnlockableItem> order = gsc.AllAvailableItems.FindAll (x => x.type == type);
			order.Sort ();
			// The counter shows a 1-based position among all available items of the type, sorted
			// by UnlockableItem's own ordering. For example, the third of seven reads "3 / 7".
			counterText.text = ((order.FindIndex (x => x.id == currentItemId) + 1).ToString () + " / " + gsc.AllAvailableItems.FindAll (x => x.type == type).Count.ToString ());
		}
	}

	void SwitchItem (int direction)
	{
		if (currentItem != null) {
			GameObject otherItem;
			// Cycling uses only unlocked items of this type, in the same sorted order as the
			// counter.
			List<UnlockableItem> order = gsc.UnlockedItems.FindAll (x => x.type == type);
			order.Sort ();
			int newIndex = order.FindIndex (x => x.id == currentItemId) + direction;
			// Moving forward past the end wraps to the first item. With 4 unlocked items and the
			// current one at index 3, newIndex is 4, equal to Count, so index 0 is chosen.
			if (direction == 1) {
				if (newIndex != order.Count) {
					otherItem = order [newIndex].associatedPrefab;
					currentItemId = order [newIndex].id;
				} else {
					otherItem = order [0].associatedPrefab;
					currentItemId = order [0].id;
				}
			} else {
				// Any direction other than 1 moves backward. Stepping before index 0 wraps to the
				// last item.
				if (newIndex != -1) {
					otherItem = order [newIndex].associatedPrefab;
					currentItemId = order [newIndex].id;
				} else {
					otherItem = order [order.Count - 1].associatedPrefab;
					currentItemId = order [order.Count - 1].id;
				}
			}

			if (otherItem != null) {
				ChangeItem (otherItem);
				// Stores the new id in the matching selection field on gsc, so later loads pick up
				// the change.
				switch (type) {
					case UnlockableType.Hat:
						gsc.currentHatId = currentItemId;
						break;
					case UnlockableType.Clothing:
						gsc.currentClothingId = currentItemId;
						break;
					case UnlockableType.Glasses:
						gsc.currentGlassesId = currentItemId;
						break;
					case UnlockableType.Beard:
						gsc.currentBeardId = currentItemId;
						break;
					case UnlockableType.Accessoire:
						gsc.currentAccessoireId = currentItemId;
						break;
				}

			}
		}
	}

	/// <summary>
	/// Thin wrappers that fix the direction passed to SwitchItem.
	/// </summary>
	void PreviousItem ()
	{
		SwitchItem (-1);
	}

	void NextItem ()
	{
		SwitchItem (1);
	}
}
