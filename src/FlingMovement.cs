/*
 * Drives a character that is flung like a slingshot. While it is grounded or held and nearly
 * still, pressing Fire1 starts a drag. The drag distance sets a stretch percentage, and releasing
 * pushes the body opposite the drag, scaled by that percentage. FixedUpdate does all the work each
 * physics step: input polling, a circle-overlap ground probe, braking, audio, animator parameters
 * and inflation easing. The collision and trigger handlers feed shared flags back into it. They
 * can kill the character, force a release, or change targetFlate, which FixedUpdate eases
 * currentFlate toward. Achievement counters live alongside this state and are reset on grounding.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FlingMovement:MonoBehaviour {

	[Header("Audio clips")]
	public AudioClip jump1;
	public AudioClip jump2;
	public AudioClip jump3;
	public AudioClip stretch1;
	public AudioClip stretch2;
	public AudioClip stretch3;
	public AudioClip stretch4;
	public AudioClip stretch5;
	public AudioClip stretch6;
	public AudioClip stretch7;
	public AudioClip stretch8;
	public AudioClip stretch9;
	public AudioClip stretch10;
	public AudioClip gravel1;
	public AudioClip gravel2;
	public AudioClip gravel3;
	public AudioClip gravel4;
	public AudioClip gravel5;
	public AudioClip thud1;
	public AudioClip thud2;
	public AudioClip thud3;
	public AudioClip thud4;
	public AudioClip thud5;
	public AudioClip pebbles;
	public AudioClip kill;
	public AudioClip inhale1;
	public AudioClip inhale2;
	public AudioClip airstream;
	public AudioClip death1;
	public AudioClip death2;
	public AudioClip death3;
	public AudioClip death4;
	public AudioClip death5;
	public AudioClip death6;
	public AudioClip death7;
	public AudioClip death8;
	public AudioClip death9;
	public AudioClip death10;
	/// <summary>
	/// Separate source for the airstream loop, so FixedUpdate can stop it and fade its volume
	/// without cutting off the one-shot effects played through auSo.
	/// </summary>
	public AudioSource airstreamAS;

	[Header("Object References")]
	public GUIEvents guiEvents;
	public DynamicCamera dynCam;
	public ScreenFader sF;
	public CircleCollider2D bodyCollider;
	public Transform bodyTransform;
	public Transform tail;
	public SelectionCircle selCircle;
	public SpriteRenderer sprite;
	public ParticleSystem jumpClouds;
	public ParticleSystem bounceClouds;
	public ParticleSystem bounceStones;
	public GameObject tutorialFinger;
	public ShowHideReciever shReciever;
	public ShockReciever shockReciever;
	public LineRenderer lineRend;
	public TouchIndicator touchInd;
	RenderTexture rendText;

	[Header("Death stuff")]
	public GameObject irisGroup;
	public GameObject deadEyeLeft;
	public GameObject deadEyeRight;
	public GameObject normalMouth;
	public GameObject deadMouth;
	public GameObject eyelids;
	public GameObject eyelids_closed;

	public Text groundedText;
	public Text dragStartedText;
	public StretchPercentage spDisplay;

	[Header("Movement")]
	public float flingSpeed = 1.0f;
	public float ignoreCollisionDelay = 0.2f;
	public float unGroundDelay = 0.2f;
	public float groundDragIncrease = 0.01f;
	public float lastMovementDelayTolerance = 0.5f;
	public float TutorialFingerDelay = 8.0f;

	[Header("Inflation")]
	public float inflateSpeed = 5.0f;
	public float deflateSpeed = 2.5f;
	/// <summary>
	/// deflateValue is not read anywhere in this class; deflation amounts come from collisions and
	/// ReduceFlateByDistance.
	/// </summary>
	public float deflateValue = 0.25f;
	
	
	public bool dragStarted = false;
	public bool breakAlgaeHold = false;
	bool lookingRight = true;
	SceneMode currentMode;
	Vector2 mouseDirection;
	Vector3 mouseBeginDragPoint;

	/// <summary>
	/// Inflation level in 0..1 that FixedUpdate eases toward targetFlate. It drives the Inflate
	/// animator value, mass, bounciness and trail width.
	/// </summary>
	float currentFlate;
	float targetFlate;

	float originalColliderRadius;
	
	Vector3 beginOfDragBodyScale;
	
	float originalDrag;
	float originalAngularDrag;
	float originalGravityScale;
	
	Animator anim;
	
	TrailRenderer tr;
	
	float releaseTimeStamp;
	
	/// <summary>
	/// Stretch percentage at which the last stretch sound played. A new sound needs a rise of more
	/// than 5 points over it.
	/// </summary>
	float lastSoundStretchPercentage = 0.0f;
	
	bool groundCircleDisplayed = false;

	public bool isDead = false;
	public bool isGrounded = false;
	public bool isHold = false;
	
	/// <summary>
	/// Set when an eel or ramfish interrupts a drag. It blocks the drag branch so the next
	/// FixedUpdate runs the release path even while Fire1 is still held.
	/// </summary>
	bool forceRelease = false;
	float animSpeed;
	
	Vector3 lastCollisionPosition;
	
	bool tutorialFingerRequested = false;
	float tutorialFingerTimeStamp;
	GameObject currentTutorialFinger;
	int brakeCloudCount = 0;
	
	AudioSource auSo;
	
	bool airstreamPlaying = false;
	/// <summary>
	/// True from a seashell spit-out until the next grounding or hold. SwallowedBySeashell checks
	/// it.
	/// </summary>
	bool wasJustSpitOut = false;
	
	int lavaAchievementCount = 0;
	
	float beginJumpX = 0; // used for "I BELIEVE" achievement
	
	public int jumpCount = 0;

	void Start() {
		// The scene name chooses the mode. Only a scene named exactly "Pachinko" gets Pachinko
		// mode.
		if (Application.loadedLevelName == "Pachinko"){
			currentMode = SceneMode.Pachinko;
		} else {
			currentMode = SceneMode.Regular;
		}

		// The original physics values are cached here because braking, release, eels and
		// ShowSprites all change them and later restore them from these fields.
		originalDrag = this.GetComponent<Rigidbody2D>().drag;
		originalAngularDrag = this.GetComponent<Rigidbody2D>().angularDrag;
		originalGravityScale = this.GetComponent<Rigidbody2D>().gravityScale;

		originalColliderRadius = bodyCollider.radius;
		// sharedMaterial is the physics material asset, so this bounciness reset and the inflation
		// changes below apply to every collider that uses the same material.
		bodyCollider.sharedMaterial.bounciness = 0.2f;

		anim = GetComponent<Animator>();
		// -9.1 is the bottom of the stretch range used in FixedUpdate, meaning no stretch.
		anim.SetFloat("Stretch",-9.1f);

		jumpClouds.GetComponent<Renderer>().sortingLayerName = "Stuff";
		bounceClouds.GetComponent<Renderer>().sortingLayerName = "Stuff";
		bounceStones.GetComponent<Renderer>().sortingLayerName = "Stuff";

		tr = GetComponent<TrailRenderer>();
		tr.sortingLayerName = "Stuff";
		tr.sortingOrder = -20;
		
		dragStarted = false;
		
		lastSoundStretchPercentage = 0.0f;
		
		auSo = GetComponent<AudioSource>();
		
		spDisplay.gameObject.SetActive(true);
	}

	void FixedUpdate() {

		// Fire1 is polled here instead of through pointer events. PointerDown does its own
		// grounding, speed and death checks, so holding the button while airborne only starts a
		// drag once the body lands and slows below 2.
		if (Input.GetAxis("Fire1") == 1.0f && !dragStarted && !guiEvents.pachinkoLocked){
			PointerDown();
		}

		if (isGrounded || isHold){
			if (currentMode == SceneMode.Regular || guiEvents.pachinkoLocked) {
				// Still counts as angular speed at most 3 and linear speed at most 0.75. Above
				// that, angular drag grows by groundDragIncrease every step, so a rolling body
				// brakes harder the longer it rolls, until the release or ungrounding paths
				// restore originalAngularDrag.
				if (Mathf.Abs(this.GetComponent<Rigidbody2D>().angularVelocity) > 3f || this.GetComponent<Rigidbody2D>().velocity.magnitude > 0.75f){
					this.GetComponent<Rigidbody2D>().angularDrag = this.GetComponent<Rigidbody2D>().angularDrag + groundDragIncrease;
					
					// The counter runs 0..5, so a cloud puff and a gravel sound fire on every
					// sixth braking step. Volume is speed/10 clamped to 0.01..0.05, so speed 0.3
					// still plays at 0.01.
					if (brakeCloudCount == 5){
						bounceClouds.transform.position = new Vector3(this.transform.position.x, this.transform.position.y - 2, bounceClouds.transform.position.z);
						bounceClouds.Emit(1);
						brakeCloudCount = 0;

						// playsound gravel break
						switch (UnityEngine.Random.Range(1,6)){
							case 1: auSo.PlayOneShot(gravel1, Mathf.Clamp(this.GetComponent<Rigidbody2D>().velocity.magnitude/10, 0.01f, 0.05f)); break;
							case 2: auSo.PlayOneShot(gravel2, Mathf.Clamp(this.GetComponent<Rigidbody2D>().velocity.magnitude/10, 0.01f, 0.05f)); break;
							case 3: auSo.PlayOneShot(gravel3, Mathf.Clamp(this.GetComponent<Rigidbody2D>().velocity.magnitude/10, 0.01f, 0.05f)); break;
							case 4: auSo.PlayOneShot(gravel4, Mathf.Clamp(this.GetComponent<Rigidbody2D>().velocity.magnitude/10, 0.01f, 0.05f)); break;
							case 5: auSo.PlayOneShot(gravel5, Mathf.Clamp(this.GetComponent<Rigidbody2D>().velocity.magnitude/10, 0.01f, 0.05f)); break;
							default: auSo.PlayOneShot(gravel1, Mathf.Clamp(this.GetComponent<Rigidbody2D>().velocity.magnitude/10, 0.01f, 0.05f)); break;
						}						
					} else {
						brakeCloudCount++;
					}
				} else {
					// Once slow enough, the body is put to sleep. A timer starts, and after
					// TutorialFingerDelay seconds of stillness a hint finger appears.
					this.GetComponent<Rigidbody2D>().Sleep();

					if (!tutorialFingerRequested && !guiEvents.pachinkoLocked){
						tutorialFingerRequested = true;
						tutorialFingerTimeStamp = Time.time;
					} else {
						if (tutorialFingerRequested && Time.time > (tutorialFingerTimeStamp + TutorialFingerDelay)){
							CreateTutorialFinger();
							// After the first hint, later hints always use 8 seconds, whatever
							// value the inspector set.
							TutorialFingerDelay = 8.0f;
						}
					}
				}
			}
		}


		// checking for ground in an alternative way
		// cast a sphere in the direction of the fall, and check if a "Floor" tagged object is in

		if (this.GetComponent<Rigidbody2D>().velocity.magnitude < 20f){
			isGrounded = false;

			// The ground probe circle sits below the body and drops further as speed rises: 0.8
			// units plus speed/20. Its radius is the scaled collider radius plus 0.5.
			// OnDrawGizmosSelected draws the same circle, so change both together.
			Collider2D[] colls = Physics2D.OverlapCircleAll(new Vector2(bodyTransform.position.x, bodyTransform.position.y - this.GetComponent<Rigidbody2D>().velocity.magnitude/20 - 0.8f),bodyCollider.radius * bodyCollider.transform.localScale.x + 0.5f);

			foreach (Collider2D col in colls){
				if (col.tag == "Floor"){
					wasJustSpitOut = false;
					lavaAchievementCount = 0;

					isGrounded = true;

					// iBelieve unlocks when the body lands more than 250 units right of
					// beginJumpX. Because beginJumpX is reset on every grounded step, this
					// measures from the last grounding, hold or release.
					if (this.transform.position.x - beginJumpX > 250.0f)
						GameStateControl.UnlockAchievementByName("iBelieve");

					beginJumpX = this.transform.position.x;
				}
			}

			if (!isGrounded){
				// Not grounded, so the braking drag and sleep from the block above are undone each
				// step.
				this.GetComponent<Rigidbody2D>().angularDrag = originalAngularDrag;
			 	this.GetComponent<Rigidbody2D>().drag = originalDrag;
			 	this.GetComponent<Rigidbody2D>().WakeUp();
			}
		} else {
			forceRelease = false;
			isGrounded = false;
		}

		// if not stretched or grounded, possibly (over)play airstream sfx
		if (!isGrounded && !isDead && !isHold && !airstreamPlaying){
			if (this.GetComponent<Rigidbody2D>().velocity.magnitude > 12.0f){
				airstreamAS.Stop();
				airstreamAS.volume = 0.75f;
				airstreamAS.PlayOneShot(airstream, 0.5f);
				airstreamPlaying = true;
			}
		}

		// resetting airstreamPlaying flag
		if (airstreamPlaying){
			if (this.GetComponent<Rigidbody2D>().velocity.magnitude < 12.0f){
				airstreamPlaying = false;
			}
		}

		// fading the sound out
		if (airstreamPlaying == false && airstreamAS.volume > 0.0f){
			airstreamAS.volume = Mathf.Max(0, airstreamAS.volume - 0.05f);
		}


		if(Input.GetAxis("Fire1") == 1.0f && dragStarted && !isDead && !forceRelease){
			// While dragging, the body is kinematic so it holds still and the rotation below is
			// not fought by physics.
			this.GetComponent<Rigidbody2D>().isKinematic = true;

			this.GetComponent<Rigidbody2D>().AddForce(this.GetComponent<Rigidbody2D>().velocity * -1.0f);
			this.GetComponent<Rigidbody2D>().AddTorque(-this.GetComponent<Rigidbody2D>().angularVelocity);

			if (currentTutorialFinger != null){
				currentTutorialFinger.SendMessage("FadeOut");
			}

			tutorialFingerRequested = false;

			// mouseDirection is in screen pixels, from the drag start to the current pointer.
			// Release flings opposite to it.
			mouseDirection.x = Input.mousePosition.x - mouseBeginDragPoint.x;
			mouseDirection.y = Input.mousePosition.y - mouseBeginDragPoint.y;

			// Below 5 pixels the direction is too noisy, so the rotation is kept. Subtracting 180
			// points the body away from the pointer, toward where it will fly.
			if (mouseDirection.magnitude > 5f){
				float angle = Mathf.Atan2( mouseDirection.normalized.y, mouseDirection.normalized.x ) * Mathf.Rad2Deg;
				this.transform.rotation = Quaternion.AngleAxis(angle - 180, Vector3.forward);
			}

			Vector3 begin = new Vector3(mouseBeginDragPoint.x, mouseBeginDragPoint.y, 20.0f);
			Vector3 end = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 20.0f);

			// Caps the drawn line at 310 pixels, the drag length that gives 100 percent. Lerp
			// clamps t to 1, so a drag of 200 pixels keeps the real pointer, while a drag of 620
			// gets t 0.5 and stops halfway.
			end = Vector3.Lerp(begin, end, 310.0f/(begin - end).magnitude);

			lineRend.SetPosition(0,Camera.main.ScreenToWorldPoint(begin));
			lineRend.SetPosition(1,Camera.main.ScreenToWorldPoint(end));

			// stretch indicator
			Vector2 screenPosition = Camera.main.WorldToViewportPoint(new Vector2(this.transform.position.x, this.transform.position.y - 15.0f));
			spDisplay.gameObject.GetComponent<RectTransform>().anchorMin = screenPosition;
			spDisplay.gameObject.GetComponent<RectTransform>().anchorMax = screenPosition;

			screenPosition = Camera.main.WorldToViewportPoint(Camera.main.ScreenToWorldPoint(end));
			touchInd.GetComponent<RectTransform>().anchorMin = screenPosition;
			touchInd.GetComponent<RectTransform>().anchorMax = screenPosition;

			// inhale stretch value lerped between -9.1 and 3.4
			float s = Mathf.Clamp(-9.1f + Vector2.Distance(mouseBeginDragPoint, Input.mousePosition)/25.0f , -9.1f , 3.4f);
			spDisplay.stretchPercentage = (int)(Mathf.InverseLerp(-9.1f, 3.3f, s) * 100);
			spDisplay.displayStretch = true;
			anim.SetFloat("Stretch",s);
			anim.SetFloat("Speed",0.0f);

			// If the stretch shrinks, the reference follows it down, so pulling back out again
			// plays sounds afresh.
			if (spDisplay.stretchPercentage < lastSoundStretchPercentage){
				lastSoundStretchPercentage = spDisplay.stretchPercentage;
			} else if (spDisplay.stretchPercentage - lastSoundStretchPercentage > 5) {
				switch (UnityEngine.Random.Range(1,11)){
					case 1: auSo.PlayOneShot(stretch1, 0.1f); break;
					case 2: auSo.PlayOneShot(stretch2, 0.1f); break;
					case 3: auSo.PlayOneShot(stretch3, 0.1f); break;
					case 4: auSo.PlayOneShot(stretch4, 0.1f); break;
					case 5: auSo.PlayOneShot(stretch5, 0.1f); break;
					case 6: auSo.PlayOneShot(stretch6, 0.1f); break;
					case 7: auSo.PlayOneShot(stretch7, 0.1f); break;
					case 8: auSo.PlayOneShot(stretch8, 0.1f); break;
					case 9: auSo.PlayOneShot(stretch9, 0.1f); break;
					case 10: auSo.PlayOneShot(stretch10, 0.1f); break;
					default: auSo.PlayOneShot(stretch1, 0.1f); break;
				}
				lastSoundStretchPercentage = spDisplay.stretchPercentage;
			}

			// Shrinks the collider while stretched. With an unchanged scale the ratio is 100,
			// giving one third of originalColliderRadius. If bodyTransform has grown 20 percent,
			// the ratio is 120, giving (100 - 10)/100/3, which is 0.3 of the original.
			bodyCollider.radius = originalColliderRadius * ((100.0f - (bodyTransform.localScale.x/(beginOfDragBodyScale.x/100)-100.0f)/2.0f)/100f)/3.0f;
		} else {
			// A drag was active but the button is up or the drag was forced off, so this step runs
			// the release once.
			if (dragStarted){
				// remove stretch display
				spDisplay.displayStretch = false;

				// make the body react to simulation again
				this.GetComponent<Rigidbody2D>().isKinematic = false;

				// stamp the time when movement was executed
				releaseTimeStamp = Time.time;

				// CLICK RELEASED
				dragStarted = false;
				isGrounded = false;

				// For ignoreCollisionDelay seconds after release the collider is a quarter size,
				// so the launch does not collide with nearby surfaces. The check below restores
				// the full radius.
				bodyCollider.radius = originalColliderRadius/4f;

				// change drag to let them move freely
				this.GetComponent<Rigidbody2D>().angularDrag = originalAngularDrag;
			 	this.GetComponent<Rigidbody2D>().drag = originalDrag;

				this.GetComponent<Rigidbody2D>().gravityScale = 1.0f;


			 	// fling
				this.GetComponent<Rigidbody2D>().AddForce((mouseDirection*-1).normalized * (flingSpeed * spDisplay.stretchPercentage));
								
				// reset stretch animation
				anim.SetFloat("Stretch", -9.1f);
				anim.SetFloat("Bounce", spDisplay.stretchPercentage/20.0f);
				jumpClouds.Emit(Mathf.RoundToInt(spDisplay.stretchPercentage/10f));
				breakAlgaeHold = true;
				// breakAlgaeHold stays true for half a second after each release, then
				// RestoreAlgae clears it.
				Invoke("RestoreAlgae", 0.5f);
				
				tutorialFingerRequested = false;

				groundCircleDisplayed = false;

				forceRelease = false;

				lastSoundStretchPercentage = 0.0f;
				
				// turn off line renderer
				lineRend.enabled = false;

				beginJumpX = this.transform.position.x; // tracks begin of jump after leaving obstacle! not any grounding

				jumpCount++;

				// fire special propellors during the jump
				var childObjs = GetComponentsInChildren<Transform>();
				// Every child tagged Rocket, at any depth, is sent StartEmission on each release.
				foreach (Transform current in childObjs){
					if (current != null){
						if (current.tag == "Rocket"){
							current.SendMessage("StartEmission");
						}
					}
				}

				// fire jump sound
				switch (UnityEngine.Random.Range(1,4)){
					case 1: auSo.PlayOneShot(jump1, spDisplay.stretchPercentage/100f); break;
					case 2: auSo.PlayOneShot(jump2, spDisplay.stretchPercentage/100f); break;
					case 3: auSo.PlayOneShot(jump3, spDisplay.stretchPercentage/100f); break;
					default: auSo.PlayOneShot(jump1, spDisplay.stretchPercentage/100f); break;
				}
			}

			if (Time.time - ignoreCollisionDelay > releaseTimeStamp && !isDead){
				bodyCollider.radius = originalColliderRadius;
			}
			if (isGrounded || isHold){
				// The grounded circle shows once the body is below speed 0.5. It hides above 1, or
				// when hidden or dead. The gap between the two stops flicker.
				if (!isDead && !shReciever.isHidden){
					if (this.GetComponent<Rigidbody2D>().velocity.magnitude < 0.5f && !groundCircleDisplayed && !guiEvents.pachinkoLocked){
						selCircle.SendMessage("DisplayGrounded");
						groundCircleDisplayed = true;						
					}
				}
			}

			if ((groundCircleDisplayed && this.GetComponent<Rigidbody2D>().velocity.magnitude > 1f) || shReciever.isHidden || isDead){
				selCircle.SendMessage("EndDisplayGrounded");
				groundCircleDisplayed = false;
			}

		}

		// The animator speed is -9 plus |vx| + |vy|, clamped to -8.16..8.4. At rest it is -8.16,
		// and at a combined speed of 10 it is 1.
		animSpeed = -9.0f + (Mathf.Abs(this.GetComponent<Rigidbody2D>().velocity.x) + Mathf.Abs(this.GetComponent<Rigidbody2D>().velocity.y));
		animSpeed = Mathf.Clamp(animSpeed, -8.16f, 8.4f);
		anim.SetFloat("Speed",animSpeed);
				// Bounce, set by releases and impacts, decays by 0.1 per physics step down to 0.
				if (anim.GetFloat("Bounce") > 0f)
		{
			anim.SetFloat("Bounce",anim.GetFloat("Bounce") - 0.1f);
		} else {
			anim.SetFloat("Bounce",0);
		}

		// The inflation moves a share of the gap each step, so it slows as it nears the target.
		// Going from 0 toward 0.075 with inflateSpeed 5 and a step of 0.02 adds 0.0075. The clamps
		// snap both values at 0 and 1.
		if (currentFlate != targetFlate){
			float dif = Mathf.Abs(targetFlate - currentFlate);

			if (currentFlate < targetFlate){
				currentFlate += dif * inflateSpeed * Time.deltaTime;
			} else {
				currentFlate -= dif * deflateSpeed * Time.deltaTime;
			}

			if (currentFlate < 0){
				currentFlate = 0;
				targetFlate = 0;
			}

			if (currentFlate > 1){
				currentFlate = 1;
				targetFlate = 1;
			}

			anim.SetFloat("Inflate", currentFlate);

			// At full inflation the mass drops to about 0.958, the bounciness rises from 0.2 to
			// 0.45 and the trail width grows from 5.5 to 10.5.
			this.GetComponent<Rigidbody2D>().mass = 1.0f - currentFlate/24;
			if (bodyCollider != null){
				bodyCollider.sharedMaterial.bounciness = 0.2f + currentFlate/4;
			}
		}

		GetComponent<TrailRenderer>().startWidth = 5.5f + 5.0f * currentFlate;
	}

	void CreateTutorialFinger(){
		// The hint is spawned 100 units up and to the right of the body. Clearing the request
		// restarts the stillness timer in FixedUpdate.
		currentTutorialFinger = (GameObject)Instantiate(tutorialFinger, new Vector3(this.transform.position.x + 100, this.transform.position.y + 100, -8.0f),Quaternion.identity);
		tutorialFingerRequested = false;
	}
 	
	// DRAW collision area for debugging
	void OnDrawGizmosSelected() {
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(new Vector3(bodyTransform.position.x, bodyTransform.position.y - this.GetComponent<Rigidbody2D>().velocity.magnitude/20 - 0.8f, bodyTransform.position.z),bodyCollider.radius * bodyCollider.transform.localScale.x + 0.5f);
	}

	// resets the algae hold flag shortly after a jump
	public void RestoreAlgae(){
		breakAlgaeHold = false;
	}

	public void ShowSprites(){
		// Restores the original drag values and clears grounding, so the next FixedUpdate's ground
		// probe decides afresh.
		this.GetComponent<Rigidbody2D>().angularDrag = originalAngularDrag;
		this.GetComponent<Rigidbody2D>().drag = originalDrag;
		isGrounded = false;
	}

	// DRAGGING
	public void PointerDown(){
		// A drag can start only when grounded or held, below speed 2, not locked in Pachinko mode,
		// not dead and not hidden. Velocity is zeroed so the body stops where the drag began.
		if ((isGrounded || isHold) && this.GetComponent<Rigidbody2D>().velocity.magnitude < 2f){
			if (currentMode != SceneMode.Pachinko || !guiEvents.pachinkoLocked){
			if (!isDead && !shReciever.isHidden){
				this.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
				this.GetComponent<Rigidbody2D>().angularVelocity = 0.0f;

				mouseBeginDragPoint = Input.mousePosition;
   			    dragStarted = true;

   			    // The body scale at drag start is the baseline for the collider shrink in
   			    // FixedUpdate.
   			    beginOfDragBodyScale = bodyTransform.localScale;

   			    selCircle.SendMessage("DragStarted");
   			    
   			    lineRend.SetPosition(0,Camera.main.ScreenToWorldPoint(new Vector3(mouseBeginDragPoint.x, mouseBeginDragPoint.y, 20.0f)));
				lineRend.SetPosition(1,Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 20.0f)));
   			    lineRend.enabled = true;
   			  }
   			}
		}
	}

	
	/// <summary>
	/// The body turns by rotation, so the scale is mirrored on y to keep its sprite upright.
	/// </summary>
	private void Flip(){
		lookingRight = !lookingRight;

		Vector3 theScale = this.transform.localScale;
		theScale.y *= -1f ;
		
		this.transform.localScale = theScale;
		
	}

	
	void OnTriggerEnter2D(Collider2D other) {

		if (other.tag == "Stalagmite"){
			Kill();
		}
		
		// Eels only affect a grounded or held body. They restore gravity, force any drag to
		// release, drop the hold and apply the shock push.
		if (other.tag == "Eel"){
			if (isGrounded || isHold){
				this.GetComponent<Rigidbody2D>().gravityScale = originalGravityScale;

				if (dragStarted){
					forceRelease = true;
				}
				isHold = false;
				ShowSprites();
				shockReciever.ApplyForce();
			}
		}
	}
	
	void StartHold(){
		// isHold is treated like grounding throughout FixedUpdate and PointerDown. It also gets
		// the same iBelieve check and beginJumpX reset.
		isHold = true;
		wasJustSpitOut = false;

		if (this.transform.position.x - beginJumpX > 250.0f)
			GameStateControl.UnlockAchievementByName("iBelieve");

		beginJumpX = this.transform.position.x;
	}

	void EndHold(){
		isHold = false;
	}

	void OnCollisionEnter2D(Collision2D coll) {

		// Any collision ends the airstream sound, so the next fast flight can start it again.
		airstreamAS.Stop();
		airstreamPlaying = false;

		if (coll.collider.tag == "Shark" || coll.collider.tag == "Scenery"){
			Kill();
		} else if (coll.collider.tag == "bubble"){
			// Each bubble adds 0.075 to the inflation target, so 14 bubbles reach the cap of 1. A
			// bubble touched at full inflation is not removed and unlocks inflatusMaximus instead.
			if (targetFlate < 1){
				targetFlate = Mathf.Min(1, targetFlate + 0.075f);
				Destroy(coll.gameObject);

				switch (UnityEngine.Random.Range(1,3)){
					case 1: auSo.PlayOneShot(inhale1, UnityEngine.Random.Range(0.05f,0.1f)); break;
					case 2: auSo.PlayOneShot(inhale2, UnityEngine.Random.Range(0.05f,0.1f)); break;
					default: auSo.PlayOneShot(inhale1, UnityEngine.Random.Range(0.05f,0.1f)); break;
				}
			} else {
				GameStateControl.UnlockAchievementByName("inflatusMaximus");
			}
		} else if (coll.collider.tag == "Ramfish"){
			// A ramfish hit during a drag stops the fish's rage and forces a release. Gravity is
			// restored either way.
			isGrounded = false;
			if (dragStarted){
				coll.transform.SendMessage("StopRage");
				forceRelease = true;
			}
			this.GetComponent<Rigidbody2D>().gravityScale = originalGravityScale;
		} else {

			// Impact effects only apply while airborne and not dragging. Relative speed 100 gives
			// Bounce +10 (capped at 3), screenshake 0.45, 10 clouds and thud volume 1.33 clamped
			// to 0.3. Each such hit lowers the inflation target by 0.02.
			if (!isGrounded & !dragStarted){
				anim.SetFloat("Bounce", Mathf.Min(3f, anim.GetFloat("Bounce") + coll.relativeVelocity.magnitude/10 * (1+currentFlate/2)));

				dynCam.screenshake = coll.relativeVelocity.magnitude/220;

				bounceClouds.transform.position = new Vector3(coll.contacts[0].point.x, coll.contacts[0].point.y, bounceClouds.transform.position.z);
				bounceClouds.Emit(Mathf.RoundToInt(coll.relativeVelocity.magnitude/10));

				targetFlate = Mathf.Max(0.0f, targetFlate - 0.02f);

				switch (UnityEngine.Random.Range(1,6)){
					case 1: auSo.PlayOneShot(thud1, Mathf.Clamp(coll.relativeVelocity.magnitude / 75, 0.1f, 0.3f)); break;
					case 2: auSo.PlayOneShot(thud2, Mathf.Clamp(coll.relativeVelocity.magnitude / 75, 0.1f, 0.3f)); break;
					case 3: auSo.PlayOneShot(thud3, Mathf.Clamp(coll.relativeVelocity.magnitude / 75, 0.1f, 0.3f)); break;
					case 4: auSo.PlayOneShot(thud4, Mathf.Clamp(coll.relativeVelocity.magnitude / 75, 0.1f, 0.3f)); break;
					case 5: auSo.PlayOneShot(thud5, Mathf.Clamp(coll.relativeVelocity.magnitude / 75, 0.1f, 0.3f)); break;
					default: auSo.PlayOneShot(thud1, Mathf.Clamp(coll.relativeVelocity.magnitude / 75, 0.1f, 0.3f)); break;
				}
			}

			// Atan2 gives the angle from the contact point to the body's centre, in -180..180. The
			// test therefore passes for -180..-45, where the body lies below its contact point.
			float angle = Mathf.Atan2( this.transform.position.y - coll.contacts[0].point.y, this.transform.position.x - coll.contacts[0].point.x ) * Mathf.Rad2Deg;

			if (-45f >= angle && -330f <= angle){
				bounceStones.Emit(Mathf.RoundToInt(coll.relativeVelocity.magnitude/10));
				auSo.PlayOneShot(pebbles, Mathf.Clamp(coll.relativeVelocity.magnitude / 75, 0.1f, 0.5f));
			}

		}
	}
	
	public void ReduceFlateByDistance(float distance){
		// Each 200 units of distance removes a full inflation. For example, 50 units removes 0.25,
		// floored at 0.
		targetFlate = Mathf.Max(0.0f, targetFlate - (distance/200));
	}
	
	public void UnGroundFish(){
	}

	void ShowRestartGUI()
	{
		guiEvents.DisplayRestartGUI();
	}

	void ClearFade()
	{
		sF.FadeToClear();
	}

	void Remove()
	{
		GameObject.Destroy(gameObject);
	}

	/// <summary>
	/// Kill swaps in the dead face, disables the collider so the body falls through, reverses its
	/// velocity and doubles and reverses its spin, and sets gravity to 5. Scheduled calls then fade
	/// the white flash away at 0.1 seconds, show the restart GUI at 1.5 seconds and destroy the
	/// object at 5 seconds.
	/// </summary>
	void Kill(){
		isGrounded = false;
		isDead = true;
		anim.enabled = false;
		irisGroup.SetActive(false);
		deadEyeLeft.SetActive(true);
		deadEyeRight.SetActive(true);
		normalMouth.SetActive(false);
		eyelids.SetActive(false);
		eyelids_closed.SetActive(false);
		deadMouth.SetActive(true);

		bodyCollider.enabled = false;


		this.GetComponent<Rigidbody2D>().velocity = this.GetComponent<Rigidbody2D>().velocity * -1.0f;
		this.GetComponent<Rigidbody2D>().angularVelocity = this.GetComponent<Rigidbody2D>().angularVelocity * -2.0f;

		this.GetComponent<Rigidbody2D>().gravityScale = 5.0f;
		dynCam.DetachFromPlayer();
		sF.FadeToWhite();
		Invoke("ClearFade", 0.1f);

		Invoke("ShowRestartGUI", 1.5f);
		Invoke("Remove", 5.0f);

		// play a random death sound
		
		airstreamAS.Stop();
		// Setting the flag after Stop blocks both the restart check and the volume fade in
		// FixedUpdate.
		airstreamPlaying = true;
		switch (UnityEngine.Random.Range(1,11)){
			case 1: auSo.PlayOneShot(death1, 0.5f); break;
			case 2: auSo.PlayOneShot(death2, 0.5f); break;
			case 3: auSo.PlayOneShot(death3, 0.5f); break;
			case 4: auSo.PlayOneShot(death4, 0.5f); break;
			case 5: auSo.PlayOneShot(death5, 0.5f); break;
			case 6: auSo.PlayOneShot(death6, 0.5f); break;
			case 7: auSo.PlayOneShot(death7, 0.5f); break;
			case 8: auSo.PlayOneShot(death8, 0.5f); break;
			case 9: auSo.PlayOneShot(death9, 0.5f); break;
			case 10: auSo.PlayOneShot(death10, 0.5f); break;
			default: auSo.PlayOneShot(death1, 0.5f); break;
		}

		AudioSource.PlayClipAtPoint(kill, transform.position, 0.2f);
	}

	public void PachinkoPrizeTouched(){
		// Marking the character as dead stops further drags and grounded-circle displays, and
		// being kinematic freezes it in place.
		this.GetComponent<Rigidbody2D>().isKinematic = true;
		isDead = true;
	}

	public void SpitOutBySeashell(){
		wasJustSpitOut = true;
	}

	public void SwallowedBySeashell(){
		if (wasJustSpitOut){
			GameStateControl.UnlockAchievementByName("seashellConfusion");
		}
	}

	public void CountLavaAchievement(){
		// The count resets to 0 on every grounding, so floorIsLava needs three calls between
		// touches of Floor.
		lavaAchievementCount++;

		if (lavaAchievementCount >= 3){
			GameStateControl.UnlockAchievementByName("floorIsLava");
		}
	}
}
