/*
 * Fills the checkpoint panel and then hides it. In the Main scene, DisplayNewStuff finds the
 * terrain prefab rules active on the current level. For each it places a display copy under one of
 * four targets: the matching icon, or the prefab itself when no icon matches. The copies are made
 * static and drawn on a UI sorting layer. In other scenes it only shows the endless high score.
 * Three seconds later HidePanel asks GUIEvents to hide the GUI; after 1.5 more seconds
 * ReactivateText destroys the copies, restores the text objects and deactivates the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckpointPanel : MonoBehaviour {
	
	public TerrainDisplayer terrain;
	public Score score;
	public GameObject checkpointTextGroup;
	public Text checkpointText;
	public GameObject newText;
	public Transform newPrefabTarget1, newPrefabTarget2, newPrefabTarget3, newPrefabTarget4;
	/// <summary>
	/// Filled by DisplayNewStuff; DisplayNextItem reads it and relies on that call having run
	/// first.
	/// </summary>
	private System.Collections.Generic.List<Endless2DTerrain.PrefabRule> newPrefabs;
	/// <summary>
	/// The most recent copy; DisplayNextItem destroys the previous one before making the next.
	/// </summary>
	private GameObject newPrefab;
	public GUIEvents gui;
	private int currentPrefabIndex;
	
	public GameObject eelIcon;
	public GameObject piranhaIcon;
	public GameObject craterIcon;
	public GameObject currentIcon;
	public GameObject barrelIcon;
	public GameObject jellyfishIcon;
	public GameObject mineIcon;
	public GameObject oysterIcon;
	public GameObject ramfishIcon;
	public GameObject rockIcon;
	public GameObject spikeIcon;
	
	/// <summary>
	/// Copies made by DisplayNewStuff, kept so ReactivateText can destroy them all.
	/// </summary>
	System.Collections.Generic.List<GameObject> createdPrefabs = new System.Collections.Generic.List<GameObject>();
	
	void Start () {
		
	}
	
	void FixedUpdate () {
		
	}
	
	public void DisplayNewStuff()
	{
		if(Application.loadedLevelName=="Main")
		{
			checkpointTextGroup.SetActive(false);
			newText.SetActive(true);
			currentPrefabIndex = 0;
			// Keeps only rules whose ActiveLevels include the level just reached.
			newPrefabs = terrain.PrefabRules.FindAll(x => x.ActiveLevels.Contains(score.currentLevel));
			for (int i = 0; i <= newPrefabs.Count-1; i++) {
				if (newPrefabs[i]!=null) {
					
					Transform target;
					GameObject prefab;
					
					switch (i)
					{
					case 0: target = newPrefabTarget1;break;
					case 1: target = newPrefabTarget2;break;
					case 2: target = newPrefabTarget3;break;
					case 3: target = newPrefabTarget4;break;
					// There are four targets, so a fifth or later rule is placed on the first
					// target as well.
					default: target = newPrefabTarget1; break;
					}
					
					// Matching uses the prefab's name; a name not listed here shows a copy of the
					// terrain prefab itself.
					switch (newPrefabs[i].PrefabToClone.name)
					{
					case "Rock":prefab = rockIcon;break;
						case "Spike":prefab = spikeIcon;break;
						case "ElectricEel":prefab = eelIcon;break;
						case "Ramfish":prefab = ramfishIcon;break;
						case "Piranha":prefab = piranhaIcon;break;
						case "Oyster":prefab = oysterIcon;break;
						case "Mine":prefab = mineIcon;break;
						case "Crater":prefab = craterIcon;break;
						case "Jellyfish":prefab = jellyfishIcon;break;
						case "Barrel":prefab = barrelIcon;break;
						case "Current":prefab = currentIcon;break;
						default: prefab = newPrefabs[i].PrefabToClone; break;
					}
					
					newPrefab = Instantiate(prefab, new Vector3(target.position.x, target.position.y, target.position.z), new Quaternion()) as GameObject;
					newPrefab.transform.parent = target;
					newPrefab.layer = LayerMask.NameToLayer("UI");
					
					newPrefab.transform.localScale = new Vector3(0.6f, 0.6f, newPrefab.transform.localScale.z);
					
					// Oyster copies are raised 6 units and Piranha copies moved 3 units left from
					// their target.
					if(newPrefabs[i].PrefabToClone.name == "Oyster")
					{
						newPrefab.transform.position = new Vector3(target.position.x, target.position.y + 6f, target.position.z);
					}		
					
					if(newPrefabs[i].PrefabToClone.name == "Piranha")
					{
						newPrefab.transform.position = new Vector3(target.position.x - 3f, target.position.y, target.position.z);
					}	
					
					foreach (SpriteRenderer spriteRend in newPrefab.GetComponentsInChildren<SpriteRenderer>())
					{
						spriteRend.sortingLayerName = "UI_Modelfish";
					}
					
					foreach (Rigidbody2D rb in newPrefab.GetComponentsInChildren<Rigidbody2D>())
					{
						// Kinematic bodies keep the display copies from falling or being pushed by
						// physics.
						rb.isKinematic = true;
					}
					
					createdPrefabs.Add(newPrefab);
				}
			}
		}
		else
		{
			// Outside Main no copies are made and only the score text changes.
			checkpointText.text = score.currentEndlessHighScore.ToString();
		}
		
		// HidePanel is scheduled in both branches.
		Invoke("HidePanel", 3f);
	}
	
	void DisplayNextItem()
	{
		if(currentPrefabIndex < newPrefabs.Count)
		{
			newText.SetActive(true);
			
			if(newPrefab != null){
				Destroy(newPrefab);
			}
			
			// This path always uses the first target, parents the copy to the panel and clones the
			// terrain prefab rather than an icon.
			newPrefab = Instantiate(newPrefabs[currentPrefabIndex].PrefabToClone, new Vector3(newPrefabTarget1.position.x, newPrefabTarget1.position.y), new Quaternion()) as GameObject;
			newPrefab.transform.parent = transform;
			
			if(newPrefabs[currentPrefabIndex].PrefabToClone.name == "Oyster")
			{
				newPrefab.transform.position = new Vector3(newPrefab.transform.position.x, newPrefab.transform.position.y + 6f, newPrefab.transform.position.z);
			}
			
			foreach (SpriteRenderer spriteRend in newPrefab.GetComponentsInChildren<SpriteRenderer>())
			{
				spriteRend.sortingLayerName = "UI_Modelfish";
			}
			
			foreach (Rigidbody2D rb in newPrefab.GetComponentsInChildren<Rigidbody2D>())
			{
				rb.isKinematic = true;
			}
			
			currentPrefabIndex ++;
			
			// Repeats every two seconds until the list runs out, then hides the GUI and schedules
			// ReactivateText itself.
			Invoke("DisplayNextItem", 2f);
		}
		else
		{
			newText.SetActive(false);
			
			if(newPrefab != null){
				Destroy(newPrefab);
			}
			gui.HideCheckpointGUI();
			Invoke("ReactivateText", 1.5f);
		}
	}
	
	void HidePanel()
	{
		gui.HideCheckpointGUI();
		Invoke("ReactivateText", 1.5f);
	}
	
	void ReactivateText(){
		
		foreach(GameObject prefab in createdPrefabs)
		{
			Destroy (prefab);
		}
		
		createdPrefabs.Clear();
		
		newText.SetActive(false);
		checkpointTextGroup.SetActive(true);
		
		// The panel turns itself off, so it must be activated again before the next checkpoint
		// display.
		gameObject.SetActive(false);
	}
}
