/*
 * Turns a manta ray over when the player stays on it: 3 seconds after contact, if still touched,
 * its collider turns off and it rotates about the x axis to 180 degrees, waits 3 seconds, rotates
 * back to 0, and restores the collider a second later.
 */
using UnityEngine;

public class MantaRay : MonoBehaviour {

	private PolygonCollider2D polCollider;
	private bool playerTouch; 
	public float torque = 5;
	public float flipAnimSpeed = 1;
	private bool flipDown = false;
	private bool flipUp = false;
	private float currentRotation;
	
	// Use this for initialization
	void Start () {
		polCollider  = GetComponent<PolygonCollider2D>();
	}
	
	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.tag == "Player")
		{
			// Each player contact schedules its own Flip.
			Invoke ("Flip", 3);
			playerTouch = true;
		}
	}
	
	void Update () 
	{
		
		if(flipDown)
		{
			// Rotation advances flipAnimSpeed degrees per second, so the default of 1 takes 180
			// seconds per half turn.
			currentRotation += Time.deltaTime * flipAnimSpeed;
			
			if(currentRotation > 180) 
			{
				currentRotation = 180;
				flipDown = false;
				Invoke ("FlipUp", 3);
			}
			transform.rotation = Quaternion.AngleAxis(currentRotation, Vector3.right);
		}
		if(flipUp)
		{
			currentRotation -= Time.deltaTime * flipAnimSpeed;
			
			if(currentRotation < 0) 
			{
				currentRotation = 0;
				flipDown = false;
				flipUp = false;
				Invoke ("RestoreCollider", 1);
			}
			transform.rotation = Quaternion.AngleAxis(currentRotation, Vector3.right);
		}
	}
	
	void OnCollisionExit2D(Collision2D coll)
	{
		if (coll.gameObject.tag == "Player")
		{
			playerTouch = false;
		}
		
		if (coll.gameObject.tag == "Floor")
		{
			// Pushes away from floor objects along the line between their pivots, with force 10
			// per contact step.
			Vector2 force = transform.position - coll.transform.position;
			GetComponent<Rigidbody2D>().AddForce(force.normalized * 10);
		}
	}
	void OnCollisionStay2D(Collision2D coll)
	{
		if (coll.gameObject.tag == "Floor")
		{
			Vector2 force = transform.position - coll.transform.position;
			GetComponent<Rigidbody2D>().AddForce(force.normalized * 10);
		}
	}
	
	void Flip()
	{
		if(playerTouch) 
		{
			polCollider.enabled = false;
			flipDown = true;
			flipUp = false;
		}
	}
	
	void FlipUp()
	{
		flipUp = true;
	}
	
	void RestoreCollider()
	{
		polCollider.enabled = true;
	}
}
