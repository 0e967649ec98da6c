/*
 * Flies the player by physics: holding Fire1 climbs and raises speed to a per-level cap, releasing
 * sinks and lowers it to minSpeed, and every step pushes the rigidbody along direction. Bubbles
 * raise an inflation target that drains each step; the eased inflation drives the animator, mass
 * and bounciness. Hazards destroy the player and ask the canvas for the restart screen.
 */
using UnityEngine;

public class GoToMouse : MonoBehaviour {

	//Object references
	[Header("Object References")]
	public Camera playerCamera;
	public GameObject player;
	public CircleCollider2D bodyCollider;
	public Canvas 	canvas;
	
	public Score  score;
	//Movement variables
	[Header("Movement Speed")]
	public float 	initialSpeed 	= 3;
	public float 	minSpeed 		= 6;
	public float 	maxSpeed 		= 10;
	public float 	speedIncrement 	= 0.1f;

	public float 	overShootSpeed	= 8.0f;
	public float overShootDecrement = 0.1f;

	public float upwardMovementIncrease = 0.05f;
	public float downwardMovementIncrease = 0.01f;

	//Inflation variables
	[Header("Inflation")]
	public float 	inflateSpeed 	= 5.0f;
	public float 	deflateSpeed 	= 2.5f;
	
	public float 	deflateValue 	= 0.25f;

	private float 	speed;
	/// <summary>
	/// Both run from 0 to 1; currentFlate eases toward targetFlate, which bubbles raise and steps
	/// and bounces lower.
	/// </summary>
	private float 	currentFlate;
	private float 	targetFlate;
	
	private float 	animSpeed;
	private float 	speedLvlIncrement;
	private Animator anim;

	private Vector2 	direction = new Vector2();
	private bool    lookingRight = true;

	void Start()
	{
		bodyCollider.sharedMaterial.bounciness = 1;
		anim = GetComponent<Animator>();
		if(playerCamera == null)
		{
			playerCamera = Camera.main;
		}
		playerCamera.transparencySortMode = TransparencySortMode.Orthographic;
		speed = initialSpeed;

		// With the defaults and a maxLevel of 4, each level lifts the speed cap by (10 - 6) / 4 =
		// 1.
		speedLvlIncrement = (maxSpeed - minSpeed) / score.maxLevel;
	}

	void FixedUpdate () {

		if(Input.GetAxis("Fire1") == 1)
		{
			//If you were going in a downwards direction, set your downwards component to 0
			if(direction.y < 0)
			{
				direction.y = 0;
			}
			direction.y += upwardMovementIncrease;

			if(animSpeed < 1) 
			{
				animSpeed += 0.1f;
			}

			// speed starts at initialSpeed, below minSpeed, and only this branch can raise it.
			if(speed < minSpeed + (speedLvlIncrement * score.currentLevel))
			{
				speed += speedIncrement;
				if(speed > minSpeed + (speedLvlIncrement * score.currentLevel))
				{
					speed = minSpeed + (speedLvlIncrement * score.currentLevel);
				}
			}

			//Get the angle between the X axis and the direction then rotate the player to match it 
			float angle = Mathf.Atan2 (direction.normalized.y, direction.normalized.x) * Mathf.Rad2Deg;
			Quaternion rotation = Quaternion.AngleAxis (angle, Vector3.forward);


			transform.rotation = rotation;
	 
		}
		else
		{
			//If you were going in a upwards direction, set your upwards component to 0
			if(direction.y > 0)
			{
				direction.y = 0;
			}
			direction.y -= downwardMovementIncrease;

			if(speed > minSpeed)
			{
				speed -= speedIncrement;
				if(speed < minSpeed)
				{
					speed = minSpeed;
				}
			}

			// Inflation sets mass from 0.1 at 0 to 0.0375 at 1, giving sinking animation speeds
			// from 0 to 0.625.
			animSpeed = 1 - GetComponent<Rigidbody2D>().mass * 10;
			//Get the angle between the X axis and the direction then rotate the player to match it 

			float angle = Mathf.Atan2 (GetComponent<Rigidbody2D>().velocity.y, GetComponent<Rigidbody2D>().velocity.x) * Mathf.Rad2Deg;
			Quaternion rotation = Quaternion.AngleAxis (angle, Vector3.forward);
			
			transform.rotation = rotation;
		}
		// Between 90 and 270 degrees the body faces left; mirroring y keeps the sprite upright.
		if (transform.rotation.eulerAngles.z > 90.0f && 
		    transform.rotation.eulerAngles.z < 270.0f)
		{
			if(lookingRight)
			{
				Flip();
			}
		}
		else
		{
			if(!lookingRight)
			{
				Flip();
			}
		}

		// With x fixed at 5, twenty held steps bring y to 1 and tilt the push about 11 degrees
		// upward.
		direction.x = 5;
		player.GetComponent<Rigidbody2D>().AddForce(direction.normalized * speed);
		
		anim.SetFloat("Speed", animSpeed);
		// With 0.25, a target of 0.6 drains to 0.35, then 0.1, and stays there.
		if(targetFlate >= deflateValue)
		{
			targetFlate -= deflateValue;
			if(targetFlate < 0.0f) targetFlate = 0.0f;
		}

		if(currentFlate != targetFlate)
		{
			// The step scales with the remaining gap, so the value eases in and slows near the
			// target.
			float lerpValue = Mathf.Abs(targetFlate - currentFlate);

			if(currentFlate < targetFlate)
			{
				currentFlate += lerpValue * inflateSpeed * Time.deltaTime;
			}
			else
			{
				currentFlate -= lerpValue * deflateSpeed * Time.deltaTime;
			}

			if(currentFlate < 0) 
			{
				currentFlate = 0;
				targetFlate = 0;
			}
			if(currentFlate > 1) 
			{
				currentFlate = 1;
				targetFlate = 1;
			}


			anim.SetFloat("Inflate", currentFlate);
			GetComponent<Rigidbody2D>().mass = 0.1f - (currentFlate / 16);
			if(bodyCollider != null){
			bodyCollider.sharedMaterial.bounciness = 0.2f + (currentFlate);
			}
		}
	}
	void Flip(){
		
		lookingRight =!lookingRight;
		Vector3 theScale = transform.localScale;
		theScale.y *= -1;
		transform.localScale = theScale;
		
	}

	//BUBBLE COLLISION
	void OnTriggerEnter2D(Collider2D other) 
	{
		if(other.tag == "bubble")
		{
			if(targetFlate < 1.0f)
			{
				// A bubble of x scale 3 adds 0.3; bubbles are left alone once the target reaches
				// 1.
				targetFlate += other.transform.localScale.x/10;
				Destroy(other.gameObject);
				
				if(targetFlate > 1.0f)
				{
					targetFlate = 1.0f;
				}
			}
		}
		else if(other.tag != "MainCamera" && other.tag != "Untagged")
		{
			Kill();
		}
	}
	
	//NON STATIC COLLISION
	void OnCollisionEnter2D(Collision2D coll)
	{
		//Stop moving upwards
		direction.y = 0;
		//Death on collision with shark or scenery
		if(coll.collider.tag == "Shark" || coll.collider.tag == "Scenery")
		{
			Kill ();
		} 
		//Deflate on bounce
		else
		{
			if(targetFlate > 0)
			{
				targetFlate -= 0.2f;
				
				if(targetFlate < 0)
				{
					targetFlate = 0;
				}
			}
		}
	}

	void Kill()
	{
		// Destroy is deferred to the end of the frame, so the message still goes out.
		Destroy(transform.gameObject);
		canvas.SendMessage("DisplayRestartGUI");
	}
}
