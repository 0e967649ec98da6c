using UnityEngine;

public class LookAtPlayer : MonoBehaviour {
	public Transform player;
	// Use this for initialization
	void Start () {
		// Find the Transform of the object tagged as the player
		GameObject[] gos;
		gos = GameObject.FindGameObjectsWithTag("Player");
		foreach(GameObject go in gos)
		player = go.transform; 
	}
	

	void FixedUpdate() {
		if(player != null){
		Vector2 direction = new Vector2();
		direction.x = player.transform.position.x - transform.position.x;
		direction.y = player.transform.position.y - transform.position.y;
		
		
		float angle = Mathf.Atan2 (direction.normalized.y, direction.normalized.x) * Mathf.Rad2Deg;
		Quaternion rotation = Quaternion.AngleAxis (angle, Vector3.forward);
		
		transform.rotation = rotation;
		}
	}
}
