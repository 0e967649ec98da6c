/*
 * Zeroes this object's rotation on enable and 0.1 seconds after start, and sends Wave upward when
 * the player enters its trigger.
 */
using UnityEngine;

public class OctopusBoxCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Invoke("ResetBox", 0.1f);
	}
 void OnEnable()
 {
 
 ResetBox();
 }
	void ResetBox () 
	{
		transform.rotation = Quaternion.AngleAxis (0, Vector3.forward);
	}
	
	void OnTriggerEnter2D(Collider2D other) 
	{
		if(other.tag == "Player")
		{
			SendMessageUpwards("Wave");
		}
	}
}
