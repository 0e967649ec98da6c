using UnityEngine;

public class Oyster : MonoBehaviour {

	[Header("Audio clips")]
	public AudioClip chomp;
	public AudioClip spit;
	public AudioClip racket;

	public Transform exitPoint;
	public Animator anim;
	public GameObject pearl;
	public Transform pearlPosition;
	public float flipAnimSpeed = 10;
	public float spitStrength = 10;
	private float currentRotation = 0;
	private SpriteRenderer sr;
	private bool caughtSomething;
	private bool flipRight = false;
	private bool flipLeft = false;
	private bool pearlCollected;
	public float xCompensation = 2;

	public float pearlChance = 10;
	private CircleCollider2D cc;
	private AudioSource auSo;

	
	// Use this for initialization
	void Start () {
		cc = GetComponent<CircleCollider2D>();
		auSo = GetComponent<AudioSource>();
	}
	void OnEnable()
	{
		//Reset the oyster opening
		transform.rotation = Quaternion.AngleAxis (0, Vector3.up);
		currentRotation = 0;

		if(Random.Range(1.0f,100.0f) < pearlChance+10)
		{
			//Init the pearl because there's a chance
			//Delayed by 0.2 seconds because the prefab seems to move badly on spawn (for some reason)
			Invoke("SpawnPearl", 0.2f);
		}
	}

	void SpawnPearl()
	{
		//Check if the object is in the UI layer (ie.) part of the menu (or other stuff)
		if(gameObject.layer != LayerMask.NameToLayer("UI"))
		{
			pearlInstance = (GameObject) Instantiate (pearl, new Vector3(pearlPosition.position.x, pearlPosition.position.y), new Quaternion());
			pearlInstance.transform.parent = transform.parent;
			pearlCollected = false;
		}
	}
	void FixedUpdate()
	{
		//To make it look like it's animating on both sides - flip towards right
		if(flipRight)
		{
			currentRotation -= Time.deltaTime * flipAnimSpeed;
			
			if(currentRotation < -180) 
			{
				currentRotation = -180;
				flipRight = false;
				anim.SetBool("spit", true);
			}
			//Rotate on different axis (right left)
			transform.rotation = Quaternion.AngleAxis(currentRotation, Vector3.up);
		}
		//To make it look like it's animating on both sides - flip towards left
		if(flipLeft)
		{
			currentRotation += Time.deltaTime * flipAnimSpeed;
			
			if(currentRotation > 0) 
			{
				currentRotation = 0;
				flipLeft = false;
				anim.SetBool("spit", true);
			}
			//Rotate on different axis (right left)
			transform.rotation = Quaternion.AngleAxis(currentRotation, Vector3.up);
		}
	}

	//Called from animator on spit frame
	void EatSprite()
	{
		//Hide the captured sprite
		capturedRigidbody.SendMessageUpwards("HideSprites");

		//Cancel captured object force
		StopForce(capturedRigidbody);		
			
		auSo.PlayOneShot(racket, 0.5f);
	}

	Rigidbody2D capturedRigidbody;


	void OnTriggerEnter2D(Collider2D other) 
	{


		//If the oyster isn't already holding something
		//And it can actually eat it
		if(!caughtSomething && !other.isTrigger && (other.GetComponent<ShowHideReciever>() != null || other.GetComponentInParent<ShowHideReciever>() != null))

		{
				//Reward achievement
				if(other.tag == "Player" && pearlInstance != null)
				{
					
					pearlInstance.SendMessage("TriggerCollect");
					pearlCollected = true;
					GameStateControl.IncrementAchievementByName("pearlCollector", 1);
				}
				//Despawn the captured object
				//Try to notify parent for the player (we want the whole structure to disappear)
				if(other.tag == "Player" )
				{

					other.SendMessageUpwards("SwallowedBySeashell");
				}
				if(other.tag == "Ramfish")
				{
				
					other.SendMessage("EatenBySeashell");
				}
				caughtSomething = true;
				cc.enabled = false;
				anim.SetBool("close", true);
				auSo.PlayOneShot(chomp, 0.75f);
				if(currentRotation <= -180) {
				flipLeft = true;
				}
				else
				flipRight = true;

				//Try to get rigidbody
				if(other.GetComponent<Rigidbody2D>() != null)
				{
					capturedRigidbody = other.GetComponent<Rigidbody2D>();
				}
				else if(other.GetComponentInParent<Rigidbody2D>() != null)
				{

					capturedRigidbody = other.GetComponentInParent<Rigidbody2D>();
				}
		}
	}


GameObject pearlInstance;
	void HidePearl()
	{
		if(pearlInstance != null && !pearlCollected)
		{
			Destroy(pearlInstance);
		}
	}

	void ShowPearl()
	{
		if(pearlInstance != null){
		pearlInstance.transform.position = pearlPosition.position;
		pearlInstance.GetComponent<SpriteRenderer>().enabled = true;
		}
	}

	void OnTriggerStay2D(Collider2D other)
	{
		if(caughtSomething)
		{
			//Cancel an captured object force
			StopForce(capturedRigidbody);
		}
	}

	void SpitOut()
	{
	caughtSomething = false;
	capturedRigidbody.GetComponentInParent<Transform>().position = new Vector3(exitPoint.position.x,exitPoint.position.y, capturedRigidbody.GetComponentInParent<Transform>().position.z);
		//Show the object (If it has a show hide reciever)	
		if(capturedRigidbody.GetComponent<ShowHideReciever>() != null)
		{
			//If the object is the child - show it
			capturedRigidbody.SendMessage("ShowSprites");
		}
	
		//Show the parent of a child reciever (if this is the case then the layer was disabled and UI layer has been applied)
		if(capturedRigidbody.GetComponentInParent<ShowHideReciever>() != null)
		{
			capturedRigidbody.SendMessageUpwards("ShowSprites");

			if(capturedRigidbody.tag == "Player")
			{
				capturedRigidbody.SendMessageUpwards("SpitOutBySeashell");
			}
		}
		//Reenable the rigidbody
		capturedRigidbody.isKinematic = false;
		//Propel the object indirection of the jaws
		//Check which side the oyster is facing
		if(currentRotation < -90)
		{
			capturedRigidbody.AddForce(new Vector2(1.0f, 1.0f) * spitStrength);
		}
		else
		{
			capturedRigidbody.AddForce(new Vector2(-1.0f, 1.0f) * spitStrength);
		}

		auSo.PlayOneShot(spit);

		
		//Enable trigger collider
		Invoke("ResetCollider", 1);


		
	}

	void ResetCollider()
	{
		anim.SetBool("spit", false);
		anim.SetBool("close", false);
		cc.enabled = true;
	}

	void StopForce(Rigidbody2D rb)
	{
		//Stop using the rigidbody
		rb.isKinematic = true;
	}


}
