/*
 * Slows the player's fish while it is within dragRadius of the kelp. OnEnable finds the
 * Player-tagged object named Fish. Each FixedUpdate then raises that fish's Rigidbody2D drag for
 * as long as it stays in range and its FlingMovement has not set breakAlgaeHold. On capture it
 * sends StartHold, and CountLavaAchievement at most once per capture cycle, plays a sound and
 * emits leaves. On release it restores drag and gravity and sends EndHold. currentWiggle drives
 * the Animator's Wiggle value and decays every physics step.
 */
using UnityEngine;

public class Algae : MonoBehaviour {

	public float maxDrag = 20;  // The maximum drag value
	public float dragIncrease = 0.2f; // The amount that each frame adds to the drag value

	public float dragRadius = 8; // The radius to pull in the player from the kelp
	
	// Audio clips
	[Header("Audio clips")]
	public AudioClip enter;public AudioClip exit;
	Transform player;
	FlingMovement fling;
	public ParticleSystem leafPS;
	float originalDrag;
	float originalGravity;
	float currentDrag;

	float currentWiggle;
	bool isCaptured = false;
	Animator anim;
	AudioSource auSo;
	bool lavaAchievementMessageSent = false;
	
	void OnEnable()
	{
		anim = GetComponent<Animator>();
		
		GameObject[] objectsWithTag;
		objectsWithTag = GameObject.FindGameObjectsWithTag("Player");
		auSo = GetComponent<AudioSource>();

		foreach(GameObject player in objectsWithTag)
		{
			
			if(player.name=="Fish")
			{
				this.player = player.transform;
				fling = player.GetComponent<FlingMovement>();
				// These are fixed at 0 and 1 rather than read from the fish's body, and they are
				// the values the release branch writes back.
				originalDrag = 0;
				originalGravity = 1;
			}
		}
	}
	
	void FixedUpdate () {
		
		if (player!=null) {
			if ((Vector2.Distance (player.position, transform.position)) < dragRadius && !fling.breakAlgaeHold) {
				if(!isCaptured) {
					isCaptured = true;
					player.SendMessage("StartHold");
					
					if(!lavaAchievementMessageSent)
					{
						player.SendMessage("CountLavaAchievement");
						lavaAchievementMessageSent = true;
					}
					
					// Volume follows fish speed: a speed of 10 gives 0.1, anything under 5 is held
					// at 0.05 and anything over 20 at 0.2.
					auSo.PlayOneShot(enter, Mathf.Clamp(player.transform.GetComponent<Rigidbody2D>().velocity.magnitude/100, 0.05f, 0.2f));
					
					// Wiggle is speed/100 capped at 1, so a speed of 50 gives 0.5 and emits 5 leaf
					// particles.
					currentWiggle = Mathf.Min( 1, (player.transform.GetComponent<Rigidbody2D>().velocity.magnitude)/100);
					leafPS.Emit(Mathf.RoundToInt(currentWiggle*10));
					}
				
				// With the defaults, drag grows 0.2 per physics step and reaches 20 after 100
				// steps; gravity is switched off only once drag sits at maxDrag.
				if(currentDrag<maxDrag) {
					currentDrag = Mathf.Min (maxDrag, currentDrag + dragIncrease);
				}
				else {
					player.GetComponent<Rigidbody2D>().gravityScale = 0;	
				}
				player.GetComponent<Rigidbody2D>().drag = currentDrag;
			}
			else if(isCaptured) {
				player.GetComponent<Rigidbody2D>().drag = originalDrag;
				currentDrag = originalDrag;
				player.GetComponent<Rigidbody2D>().gravityScale = originalGravity;	
				player.SendMessage("EndHold");
				isCaptured = false;
				currentWiggle = 0.5f;
				leafPS.Emit(Mathf.RoundToInt(currentWiggle*10));
				auSo.PlayOneShot(exit, 0.2f);
				
				// The flag clears only if the fish is still free three seconds later, so quick
				// recaptures do not send CountLavaAchievement again.
				Invoke("ResetLavaAchievement", 3f);
			}
		}
		
		// This runs even with no fish found; the wiggle falls 0.01 per step, so 0.5 fades out in
		// 50 steps.
		anim.SetFloat("Wiggle", currentWiggle);
		if(currentWiggle>0) {
			currentWiggle = Mathf.Max(0, currentWiggle - 0.01f);
		}
	}
	
	void ResetLavaAchievement()
	{
		if(!isCaptured)
		{
			lavaAchievementMessageSent = false;
		}
	}
}
