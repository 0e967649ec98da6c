/*
 * Emits bubbles from a vent in bursts. CreateNewBubbles picks a count, and CreateNextBubble makes
 * one bubble at a time at short random delays. After the last bubble it waits burstDelay and
 * starts again, so the two methods chain through Invoke into an endless loop. Each bubble is a
 * child of the vent, randomly offset, sized and faded, and plays one of four sounds.
 */
using UnityEngine;

public class BubbleHole : MonoBehaviour {

	// Bubble Sound effects
	[Header("Audio clips")]
	public AudioClip bubble1, bubble2, bubble3, bubble4;
	
	public GameObject bubble;
	
	public int minBubbles;
	public int maxBubbles;
	public float minBubbleDelay, maxBubbleDelay;
	public float minBurstDelay, maxBurstDelay;

	private int numberOfBubbles;
	private float burstDelay;
	AudioSource auSo;

	void Start () {
		auSo = GetComponent<AudioSource>();
		Init();
	}
	
	void OnEnable () {
		Init();
	}
	
	void Init () {
		// On first activation both OnEnable and Start call Init; cancelling pending calls first
		// keeps two bubble chains from running side by side.
		CancelInvoke();
		// Chosen once per Init, so every pause between bursts is the same until the next enable.
		burstDelay = Random.Range(minBurstDelay, maxBurstDelay);
		CreateNewBubbles();
	}
	
	void Update () {
	
	}
	
	void CreateNewBubbles()
	{
		// Integer Random.Range excludes maxBubbles, so a burst has minBubbles to maxBubbles − 1
		// bubbles; at least one is always made.
		numberOfBubbles = Random.Range(minBubbles, maxBubbles);
		CreateNextBubble();
	}
	
	void CreateNextBubble()
	{
		GameObject newBub = Instantiate(bubble, new Vector3(transform.position.x + Random.Range(-1.0f, 1.0f), transform.position.y), new Quaternion()) as GameObject;
		
		newBub.transform.parent = transform;
		
		float size = Random.Range(0.5f, 1.2f);
		
		newBub.transform.localScale = new Vector2(size, size);
		
		SpriteRenderer childSr = newBub.GetComponentInChildren<SpriteRenderer>();
		
		if(childSr!=null)
		{
			childSr.material.SetColor("_Color", new Color(childSr.material.color.r, childSr.material.color.g, childSr.material.color.b, Random.Range(0.2f, 1f)));
		}
		
		AudioClip ac;
		switch (Random.Range (1,5))
		{
		case 1: ac = bubble1;break;
		case 2: ac = bubble2;break;
		case 3: ac = bubble3;break;
		case 4: ac = bubble4;break;
		default: ac = bubble1; break;
		}
		
		// OnEnable runs before Start, so the first bubble is created while auSo is still unset.
		if(auSo!=null)
		{
			auSo.PlayOneShot(ac, Random.Range(0.1f, 0.9f));
		}
		
		numberOfBubbles--;
		
		if(numberOfBubbles>0)
		{
			Invoke("CreateNextBubble", Random.Range(minBubbleDelay, maxBubbleDelay));
		}
		else
		{
			Invoke("CreateNewBubbles", burstDelay);
		}
	}
}
