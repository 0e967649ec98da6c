/*
 * Releases up to maxStones radioactive stones just below the barrel: the first half a second after
 * enabling, then one more each time a stone leaves its trigger. It also plays a random impact
 * sound on hard hits.
 */
using UnityEngine;

public class Barrel : MonoBehaviour {

	public int maxStones = 5;
	public GameObject radStone;
	private int stoneCount;

	// Audio clips
	[Header("Audio clips")]
	public AudioClip impact1, impact2, impact3;
	
	AudioSource auSo;

	void Start () {
		auSo = GetComponent<AudioSource>();
	}
	
	void OnEnable () {
		// Re-enabling resets the count, so a reused barrel releases a fresh set of stones.
		stoneCount = 0;
		Invoke("SpawnStone", 0.5f);
	}
	
	void Update () {
	
	}
	
	void SpawnStone()
	{
		if(stoneCount<maxStones && this.enabled)
		{
		GameObject newRad = Instantiate(radStone, new Vector3(transform.position.x, transform.position.y-1, transform.position.z), new Quaternion()) as GameObject;
		// The stone is parented to the barrel's own parent, not to the barrel.
		newRad.transform.parent = transform.parent;
		stoneCount++;
		}
	}
	
	void OnTriggerExit2D (Collider2D other) 
	{
		if(other.tag=="RadioactiveStone")
		{
			other.SendMessageUpwards("EnableParticles");
			SpawnStone();
		}
	}
	
	void OnCollisionEnter2D(Collision2D coll) {
		if(coll.relativeVelocity.magnitude>5)
		{
			AudioClip ac;
			// Integer Random.Range excludes its upper bound, so this picks 1, 2 or 3.
			switch (Random.Range (1,4))
			{
			case 1: ac = impact1;break;
			case 2: ac = impact2;break;
			case 3: ac = impact3;break;
			default: ac = impact1; break;
			}
			
			// Only hits above 5 units/s make a sound; volume is speed/100, held between 0.1 and
			// 0.3.
			auSo.PlayOneShot(ac, (Mathf.Clamp(coll.relativeVelocity.magnitude/100, 0.1f, 0.3f)));
		}
	}
}
