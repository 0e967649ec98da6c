/*
 * Runs a breakable crate. A hard enough hit lowers health, emits dust and splinters, swaps in a
 * more cracked sprite and plays a crack sound. Softer hits only play a random impact sound. When
 * health runs out, the crate hides its sprite and box collider, may scatter starfish, always
 * scatters trash, counts toward an achievement and destroys itself 5 seconds later. OnEnable
 * restores health and the first sprite each time the object is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class Crate : MonoBehaviour
{
	//to count the number of hits
	public int health = 4;

	//magnitude of impact for it to get damaged
	public float damageMagnitude = 2;

	//invincibility between damage attempts
	public float invincibilityTimeSpan = 0.5f;

	//soundclips
	[Header("Audio clips")]
	public AudioClip crack1;
	public AudioClip crack2;
	public AudioClip crack3;
	public AudioClip crack4;
	public AudioClip impact1;
	public AudioClip impact2;
	public AudioClip impact3;

	//the sprites
	public Sprite regular;
	public Sprite cracked1;
	public Sprite cracked2;
	public Sprite cracked3;

	//particle systems
	public ParticleSystem dustPS;
	public ParticleSystem smallSplinterPS;
	public ParticleSystem mediumSplinterPS;
	public ParticleSystem largeSplinterPS;
	public GameObject starfish;

	//chance to unleash the star
	public float starfishChance = 20f;

	/// <summary>
	/// Prefabs for the debris scattered on destruction; each piece is picked at random from this
	/// list, so it needs at least one entry.
	/// </summary>
	public List<GameObject> trashObjects; 

	//private stuff
	private SpriteRenderer sr;
	/// <summary>
	/// Time of the last damaging hit; used to keep damage from landing again within
	/// invincibilityTimeSpan.
	/// </summary>
	private float lastDamageTimeStamp;
	private AudioSource auSo;

	// Use this for initialization
	void Start ()
	{
		sr = GetComponent<SpriteRenderer> ();
		// Puts every splinter and dust system on the "Stuff" layer at order 10 so the particles
		// draw in front of the crate sprite.
		dustPS.GetComponent<Renderer> ().sortingLayerName = "Stuff";
		smallSplinterPS.GetComponent<Renderer> ().sortingLayerName = "Stuff";
		mediumSplinterPS.GetComponent<Renderer> ().sortingLayerName = "Stuff";
		largeSplinterPS.GetComponent<Renderer> ().sortingLayerName = "Stuff";
		dustPS.GetComponent<Renderer> ().sortingOrder = 10;
		smallSplinterPS.GetComponent<Renderer> ().sortingOrder = 10;
		mediumSplinterPS.GetComponent<Renderer> ().sortingOrder = 10;
		largeSplinterPS.GetComponent<Renderer> ().sortingOrder = 10;
		auSo = GetComponent<AudioSource> ();
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// OnEnable runs before Start, so the sprite renderer is fetched here as well before it is used
	/// to reset the look.
	/// </summary>
	void OnEnable ()
	{
		sr = GetComponent<SpriteRenderer> ();
		health = 4;
		sr.sprite = regular;
		
	}

	void OnCollisionEnter2D (Collision2D coll)
	{
		// Damage needs both a fast enough impact and the end of the invincibility window; hits
		// that fail either test fall through to the impact-sound branch below.
		if (coll.relativeVelocity.magnitude >= damageMagnitude && Time.time >= lastDamageTimeStamp + invincibilityTimeSpan) {
			// Every qualifying hit costs at least 1 health, and faster hits cost more: a relative
			// speed of 60 gives 60 / 20 = 3, taking health from 4 to 1.
			health -= Mathf.Max (1, Mathf.RoundToInt (coll.relativeVelocity.magnitude / 20f));
			// Particle count grows with impact speed: at 60 each system emits 6 particles.
			dustPS.Emit (Mathf.RoundToInt (coll.relativeVelocity.magnitude / 10f));
			smallSplinterPS.Emit (Mathf.RoundToInt (coll.relativeVelocity.magnitude / 10f));
			mediumSplinterPS.Emit (Mathf.RoundToInt (coll.relativeVelocity.magnitude / 10f));
			largeSplinterPS.Emit (Mathf.RoundToInt (coll.relativeVelocity.magnitude / 10f));
			AudioClip clip;
			// Health 3, 2 and 1 map to the three crack stages. Zero or below means the crate is
			// broken.
			switch (health) {
				case 3:
					sr.sprite = cracked1;
					clip = crack1;
					break;
				case 2:
					sr.sprite = cracked2;
					clip = crack2;
					break;
				case 1:
					sr.sprite = cracked3;
					clip = crack3;
					break;
				// Reached when health is 0 or less. Disabling the box collider keeps later
				// collisions from reaching this handler again.
				default:
				sr.enabled = false;
				GetComponent<BoxCollider2D> ().enabled = false;
				// The integer roll is 1 to 99. With starfishChance at 20, rolls below 30 spawn
				// starfish, which is 29 of the 99 possible rolls.
				if (Random.Range (1, 100) < starfishChance + 10) {
					// starBonus is 1 or 2, and the loop runs starBonus + 1 times, so 2 or 3
					// starfish appear within 5 units of the crate.
					int starBonus = Random.Range (1, 3);
					for (int i = 0; i <= starBonus; i++) {
						GameObject star = Instantiate (starfish, new Vector3 (transform.position.x + Random.Range (-5f, 5f), transform.position.y + Random.Range (-5f, 5f)), new Quaternion ()) as GameObject;
						star.transform.parent = transform.parent;
						star.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (Random.Range (-4f, 4f), Random.Range (-4f, 4f)) * 10f);
					}
				}
				// bonus is 1 to 4, so the inclusive loop spawns 2 to 5 trash pieces. Each is
				// parented like the crate and pushed outward.
				int bonus = Random.Range (1, 5);
				for (int i = 0; i <= bonus; i++) {
					GameObject trash = Instantiate (trashObjects [Random.Range (0, trashObjects.Count)], new Vector3 (transform.position.x + Random.Range (-4f, 4f), transform.position.y + Random.Range (-2f, 2f)), new Quaternion ()) as GameObject;
					trash.transform.parent = transform.parent;
					trash.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (Random.Range (-4f, 4f), Random.Range (-4f, 4f)) * 20f);
				}

				

				// The 5 second delay before Kill lets the break sound and particles finish before
				// the object is destroyed.
				clip = crack4;
				GameStateControl.IncrementAchievementByName ("crateSmasher", 1);
				//make it disappear
				Invoke ("Kill", 5);
				break;
			}
			// Mass drops as the crate breaks: at health 1 the mass is 0.2.
			GetComponent<Rigidbody2D> ().mass = health - 0.8f;
			lastDamageTimeStamp = Time.time;
			// Volume scales with impact speed and is clamped: a speed of 60 gives 0.5, the cap.
			auSo.PlayOneShot (clip, Mathf.Clamp (coll.relativeVelocity.magnitude / 120f, 0.1f, 0.5f));

		} else if (coll.relativeVelocity.magnitude > 2f) {
			AudioClip clip;
			// The integer Random.Range excludes its upper bound, so the roll is 1, 2 or 3.
			switch (Random.Range (1, 4)) {
				case 1:
					clip = impact1;
					break;
				case 2:
					clip = impact2;
					break;
				case 3:
					clip = impact3;
					break;
				default:
					clip = impact1;
					break;}
			// Impact sounds stay quieter than crack sounds. A speed of 20 gives a volume of 0.2,
			// clamped to 0.1–0.3.
			auSo.PlayOneShot (clip, Mathf.Clamp (coll.relativeVelocity.magnitude / 100f, 0.1f, 0.3f));
		}
	}

	void Kill ()
	{
		Destroy (gameObject);
	}
}
