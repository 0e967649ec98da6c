/*
 * When a 3D collider enters this trigger, finds the scene's TerrainDisplayer and removes this
 * object from its prefab manager's pool, checking each link for null.
 */
using UnityEngine;

public class CoinPickup :  MonoBehaviour {
	
	void OnTriggerEnter(Collider item)
	{   
		TerrainDisplayer td = FindObjectOfType(typeof(TerrainDisplayer)) as TerrainDisplayer;
		if (td!=null && td.PrefabManager!=null && td.PrefabManager.Pool!=null) {
			td.PrefabManager.Pool.Remove(gameObject);
		}
	}
}
