/*
 * Gives an electric shock on contact. Any rigidbody entering the trigger, or the parent rigidbody
 * of a collider without one, loses all its speed and spin and is pushed in a random direction.
 */
using UnityEngine;

public class ElectricEel : MonoBehaviour
{

	public float shockStrength = 5f;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnTriggerEnter2D (Collider2D other)
	{
	
		if (other.gameObject.GetComponent<Rigidbody2D> () != null) {
			StopForce (other.gameObject.GetComponent<Rigidbody2D> ());
		} else if (other.gameObject.GetComponentInParent<Rigidbody2D> () != null) {
			StopForce (other.gameObject.GetComponentInParent<Rigidbody2D> ());
		}

	}

	void StopForce (Rigidbody2D rb)
	{
		rb.velocity = Vector3.zero;
		rb.angularVelocity = 0; 
		// Each axis of the push is in −1 to 1, so its size is at most about 1.41 times
		// shockStrength.
		rb.AddForce (new Vector2 (Random.Range (-1f, 1f), Random.Range (-1f, 1f)) * shockStrength);
	}
}
