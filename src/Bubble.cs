/*
 * Drives a rising bubble. It applies an upward force every physics step and small random sideways
 * nudges at random intervals. Its collider is turned on only after IgnoreCollisonDelay. parent is
 * destroyed when the bubble touches the ceiling or after maxLifeTime seconds.
 */
using UnityEngine;

public class Bubble : MonoBehaviour {

	public float upSpeed = 500;
	public float swayMin;
	public float swayMax;
	public GameObject parent;
	public float maxLifeTime = 15;
	public float IgnoreCollisonDelay = 2;

	void Start () {
		// Sway schedules itself again each time, so the nudges continue until the object is
		// destroyed.
		Invoke("Sway", Random.Range(swayMin, swayMax));
		GetComponent<Rigidbody2D>().AddForce(new Vector2(0, upSpeed));
		Invoke("Kill", maxLifeTime);
		Invoke("EnableCollisions", IgnoreCollisonDelay);
	}
	
	void FixedUpdate () {
		GetComponent<Rigidbody2D>().AddForce(new Vector2(0, upSpeed));
	}
	
	void Sway()
	{
		transform.GetComponent<Rigidbody2D>().AddForce(Vector2.right * (Random.Range(-0.03f, 0.03f)));
		Invoke("Sway", Random.Range(swayMin, swayMax));
	}
	
	void EnableCollisions()
	{
		GetComponent<CircleCollider2D>().enabled = true;
	}
	
	void OnCollisionEnter2D (Collision2D coll) {
		if(coll.collider.tag=="ceiling")
		{
			Destroy (parent);
		}
	}
	
	void Kill()
	{
		Destroy (parent);
	}
}
