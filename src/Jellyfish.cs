/*
 * Turns a jellyfish's up axis toward one of two patrol points 100 units above and below where it
 * was enabled, switching points on a collision at most once per 10 seconds. In this class thrust
 * comes only from Accel, which pushes along its facing and squeaks at most once a second.
 */
using UnityEngine;

public class Jellyfish : MonoBehaviour {

	[Header("Audio clips")]
	public AudioClip squeak;

	private Vector2 patrolUp;
	private Vector2 patrolDown;

	private float patrolDistance = 100;
	
	private bool moveUpwards = true;

	public float rotationSpeed = 1.0f;

	public float swimSpeed = 10;

	private bool squeakPlayed = false;
	private bool collisionLock = false;

	private AudioSource auSo;

	void OnEnable()
	{
		InitPatrol();
	}
	// Use this for initialization
	void Start () 
	{
		InitPatrol();
		auSo = GetComponent<AudioSource>();
	}

	/// <summary>
	/// Runs on both OnEnable and Start, so a reused object patrols around its new position, always
	/// starting upward.
	/// </summary>
	void InitPatrol()
	{
		patrolUp.x = transform.position.x;
		patrolUp.y = transform.position.y + patrolDistance;
		
		patrolDown.x = transform.position.x;
		patrolDown.y = transform.position.y - patrolDistance;

		moveUpwards = true;
	}
	
	void FixedUpdate()
	{

		Vector2 direction = new Vector2();
		//Direction
		if(moveUpwards)
		{
			direction.x = patrolUp.x - transform.position.x;
			direction.y = patrolUp.y - transform.position.y;
			Debug.DrawLine(transform.position, patrolUp);
		}
		else
		{
			direction.x = patrolDown.x - transform.position.x;
			direction.y = patrolDown.y - transform.position.y;
			Debug.DrawLine(transform.position, patrolDown);
		}

		Debug.DrawRay(transform.position, direction, Color.red, 0.1f);

		
		//Determine the step size for this frame
		float step = rotationSpeed * Time.deltaTime;
		//Determine the angle to face
		float angle = Mathf.Atan2 (direction.normalized.x, direction.normalized.y) * Mathf.Rad2Deg;
		// Atan2(x, y) measures from the up axis, and turning about Vector3.back makes positive
		// angles clockwise, so transform.up ends up facing direction; e.g. (1, 0) gives 90.
		Quaternion rotateTowards = Quaternion.AngleAxis (angle, Vector3.back);
		
		//Rotate towards the angle
		transform.rotation = Quaternion.RotateTowards(transform.rotation, rotateTowards, step);
	}


void OnCollisionEnter2D(Collision2D other) {
		if(!collisionLock){
		collisionLock = true;
		
		//Bounce off
		moveUpwards = !moveUpwards;
		Invoke ("UnlockCollision", 10);
		}
	}
		
		void UnlockCollision(){
		collisionLock = false;
		}

	void resetSqueak()
	{
	squeakPlayed = false;
	}
	

	void Accel(float amount)
	{
		
		
		// amount scales the thrust; a negative value pushes backward.
		GetComponent<Rigidbody2D>().AddForce(transform.up * swimSpeed * amount); 

		if(!squeakPlayed)
		{
			auSo.PlayOneShot(squeak,0.1f);	
			squeakPlayed = true;
			Invoke("resetSqueak", 1f);

		}
	}
}
