/*
 * Moves an eel head by pushing it with a constant-size force toward a random target point. The
 * target is picked again every 1–10 seconds and after any collision. A self-rescheduling Invoke
 * loop blinks the eyelid, and it skips blinking while EelMain reports an active shock.
 */
using UnityEngine;

public class EelHead : MonoBehaviour
{

	Vector2 target;
	public SpriteRenderer eyelidSR;
	public EelMain eelMainScript;
	public float speed = 5f;
	public float rotationSpeed = 5f;
	Vector2 direction;
	// Use this for initialization
	void Start ()
	{
		SetNextTarget ();
		Invoke ("StartBlink", Random.Range (1f, 5f));
	}
	
	// Update is called once per frame
	void FixedUpdate ()
	{
		direction.x = target.x - transform.position.x;
		direction.y = target.y - transform.position.y;

		// Normalising the direction makes the force the same size at any distance; only its
		// direction changes.
		GetComponent<Rigidbody2D> ().AddForce (direction.normalized * speed);
	}

	void StartBlink ()
	{
		// During a shock, the eyelid is not shown, and the blink cycle tries again after 1 second.
		if (!eelMainScript.shockFXActive) {
			eyelidSR.enabled = true;
			Invoke ("StopBlink", 0.2f);
		} else {
			Invoke ("StopBlink", 1);
		}
	}

	void StopBlink ()
	{
		eyelidSR.enabled = false;
		// After a 0.2 s blink, the next one comes 0.5 to 8 seconds later.
		Invoke ("StartBlink", Random.Range (0.5f, 8));
	}

	void SetNextTarget ()
	{
		
		// Targets lie within 50 units of the head's current position on each axis.
		target = new Vector2 (Random.Range (transform.position.x - 50, transform.position.x + 50), Random.Range (transform.position.y - 50, transform.position.y + 50));
		Invoke ("SetNextTarget", Random.Range (1f, 10f));
	}

	void OnCollisionEnter2D (Collision2D coll)
	{
		// A collision picks a new target right away, so the head turns away from the obstacle.
		target = new Vector2 (Random.Range (transform.position.x - 50, transform.position.x + 50), Random.Range (transform.position.y - 50, transform.position.y + 50));
	}
}
