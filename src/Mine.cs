using UnityEngine;

public class Mine : MonoBehaviour {

	[Header("Audio clips")]
	public AudioClip beep;
	public AudioClip boom;
	public AudioClip thud;

	
	public GameObject explosion;
	public ParticleSystem explosionPS;
	public ParticleSystem shardPS;
	public DynamicCamera dynCam;
	public GameObject parent;

	//Values used to determine how long until explosion
	public float movementTolerance = 2;
	public float explosionBuildUp = 10;
	public float blinkTolerance = 5;

	public float massTolerance = 0.1f;

	private	bool  exploded = false;

	public Sprite mineRegular;
	public Sprite mineFlashing;
	private SpriteRenderer sr;
	
	private float lastBlinkTimeStamp;
	private float blinkInterval;

	//Determines how close things have been to it
	private float collectedPotential = 0;

	private float currentScale = 1.0f;

	private AudioSource auSo;

	void Start ()
	{
		exploded = false;
		sr = GetComponent<SpriteRenderer>();
		auSo = GetComponent<AudioSource>();
		lastBlinkTimeStamp = Time.time;

		blinkInterval= 0;

		AutoSway();


		GameObject[] gos;
		gos = GameObject.FindGameObjectsWithTag("MainCamera");
		foreach(GameObject go in gos){
		dynCam = go.transform.parent.GetComponent<DynamicCamera>();
		}
		GameObject[] players;
		players = GameObject.FindGameObjectsWithTag("Player");
		foreach(GameObject t  in players){
		player = t.transform;
		
		}
	}



	void FixedUpdate ()
	{
		//Explode when the collected potential reaches the build up
		if(collectedPotential >= explosionBuildUp && !exploded)
		{
			exploded = true;
			currentScale = 1.5f;
			Invoke("StartExplosion", 0.15f);
		}

		if(!exploded)
		{
			//Beep and blink when collectedPotential goes beyond the tolerance
			if(collectedPotential >= blinkTolerance)
			{
				//The time stamp is updated and the beep sound is played if the blinkInterval threshold is crossed 
				if(Time.time > blinkInterval + lastBlinkTimeStamp)
				{
					lastBlinkTimeStamp = Time.time;
					if(sr.sprite == mineRegular)
					{
						auSo.PlayOneShot(beep, 0.8f);
						sr.sprite = mineFlashing;
						blinkInterval = 0.1f;
					}
					else
					{
						sr.sprite = mineRegular;
						blinkInterval = (explosionBuildUp - collectedPotential) / 10;
					}
				}
				if(playerStartedBlinking && Time.time > playerStartBlinkTimestamp + 5)
				{
					//Whisperer achievement (Flash for 5 seconds)
					GameStateControl.UnlockAchievementByName("mineWhisperer");
				}
			}
			else
			{
				//Reset the sprite and counter if the tolerance isn't breached
				sr.sprite = mineRegular;
				lastBlinkTimeStamp = Time.time;
				blinkInterval = 0;
				playerStartedBlinking = false;
			}
		}
		//Shrink the mine
		if(exploded && currentScale > 0)
		{
			currentScale -= 0.3f;
			transform.localScale = new Vector3(currentScale, currentScale, transform.localScale.z);
		}

		//Wind down potential
		collectedPotential = Mathf.Max(collectedPotential - 0.01f, 0);
	}

	void StartExplosion()
	{
		Instantiate (explosion, transform.position, new Quaternion());

		auSo.PlayOneShot(boom, 0.4f);
		explosionPS.Play ();
		shardPS.Emit(4);
		//Get all objects that are grouped with this mine
		foreach(Transform child in parent.transform)
		{
			//Send Exploded message to child
			child.gameObject.SendMessage("MineExploded");
		}

		GetComponent<SpriteRenderer>().enabled = false;
		//Camera shake
		dynCam.screenshake += 0.5f;
		GetComponent<CircleCollider2D>().enabled = false;
		Invoke("CleanUp", 20);

		Invoke ("MessagePlayer",3);

		
	}
	
	private bool playerStartedBlinking = false;
	private float playerStartBlinkTimestamp = 0.0f;
	 Transform player;
	
	void MessagePlayer(){
		
		if(player != null && player.GetComponent<FlingMovement>() != null && !player.GetComponent<FlingMovement>().isDead){	
		//Explosion achievement
		GameStateControl.UnlockAchievementByName("boom");
		
		}
	}
	void CleanUp()
	{
		Destroy(transform.parent.gameObject);
	}
	
	void MineExploded()
	{
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		if(!exploded)
			{
				if(coll.collider.GetComponent<Rigidbody2D>() != null)
				{
					if(coll.collider.GetComponent<Rigidbody2D>().mass > massTolerance) 
					{
						collectedPotential += Mathf.Abs(coll.relativeVelocity.magnitude) / 5;
						if(coll.relativeVelocity.magnitude > 2) 
						{
							auSo.PlayOneShot(thud, Mathf.Clamp(coll.relativeVelocity.magnitude / 25,0.1f,0.9f));
						}
					}
				}
				else if(coll.collider.transform.parent != null && coll.collider.transform.parent.GetComponent<Rigidbody2D>() != null)
				{
					
					if(coll.collider.transform.parent.GetComponent<Rigidbody2D>().mass > massTolerance) 
					{
						//if player bumped then start a timer
						if(coll.gameObject.tag == "Player" && !playerStartedBlinking){
						playerStartedBlinking = true;
						playerStartBlinkTimestamp = Time.time;
						}
						
						collectedPotential += Mathf.Abs(coll.relativeVelocity.magnitude) / 5;
						if(coll.relativeVelocity.magnitude > 2) 
						{
							auSo.PlayOneShot(thud, Mathf.Clamp(coll.relativeVelocity.magnitude / 25,0.1f,0.9f));
						}
					}
				}
		}
	}

	void AutoSway()
	{
		if(GetComponent<Rigidbody2D>() != null)
		{
			GetComponent<Rigidbody2D>().AddForce(Vector2.right * Random.Range(-80.0f, 80.0f));
			Invoke("AutoSway", Random.Range(3.0f, 10.0f));
		}
	}

}
