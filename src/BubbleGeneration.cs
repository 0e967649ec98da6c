/*
 * Spawns clusters of bubbles just right of the camera view as the player moves right, from
 * firstBubbleLevel onward. The gap between clusters shrinks linearly with Score.currentLevel, from
 * BubbleIntervalMin at the first bubble level to BubbleIntervalMax at score.maxLevel. Each cluster
 * has minBubbles to maxBubbles bubbles, placed and sized at random.
 */
using UnityEngine;

public class BubbleGeneration : MonoBehaviour {
	
	[Header("Object References")]
	public GameObject bubble;
	
	public Transform cameraTransform;
	public Transform playerTransform;
	
	public Score score;
	
	[Header("Bubble Parameters")]
	public int minBubbles = 1;
	public int maxBubbles = 3;
	public float marginX = 20;
	public float marginY = 50;
	public int firstBubbleLevel = 1; // the level on which the first bubble should appear
	public float BubbleIntervalMin = 50;
	public float BubbleIntervalMax = 20;
	private float currentBubbleInterval = 50;
	
	private float camHalfHeight;
	private float camHalfWidth;

	private float lastBubbleDistance;
	private float BubbleIntervalDecrement;
	// Use this for initialization
	void Start () {
		camHalfHeight = Camera.main.orthographicSize;
		camHalfWidth = Camera.main.aspect * camHalfHeight;
		// The gap shrinks this much per level; with defaults 50 and 20, a maxLevel of 11 and
		// firstBubbleLevel 1, that is 3 units per level.
		BubbleIntervalDecrement = (BubbleIntervalMin - BubbleIntervalMax)/(score.maxLevel - firstBubbleLevel);
	}
	
	// Update is called once per frame
	void Update () {
		if (playerTransform!=null && score.currentLevel >= firstBubbleLevel) {
			if (playerTransform.position.x >= (lastBubbleDistance + currentBubbleInterval)) {
				lastBubbleDistance = playerTransform.position.x;
				
				// Continuing that example, level 6 gives 50 − 3 × 5 = 35, and the clamp holds the
				// gap at 20 past maxLevel.
				currentBubbleInterval = BubbleIntervalMin - (BubbleIntervalDecrement * (score.currentLevel - firstBubbleLevel));
				if (currentBubbleInterval < BubbleIntervalMax) {
					currentBubbleInterval = BubbleIntervalMax;
				}
				
				// The +1 is needed because integer Random.Range excludes its upper bound, so
				// maxBubbles itself can occur.
				int numberOfBubbles = Random.Range(minBubbles, maxBubbles + 1);
				for (int i = 1; i <= numberOfBubbles; i++) {
					// calc X position
					float x = Random.Range(cameraTransform.position.x + camHalfWidth, cameraTransform.position.x + camHalfWidth + marginX);
					// calc y position
					float y = Random.Range(cameraTransform.position.y - marginY, cameraTransform.position.y + marginY);
					
					// x lies from the right view edge to marginX beyond it; y lies within marginY
					// above or below the camera centre.
					GameObject bubbleX = Instantiate(bubble, new Vector3(x, y), new Quaternion()) as GameObject;
					
					float size = Random.Range(0.5f, 3f);
					
					bubbleX.transform.localScale = new Vector2(size, size);
					
				}
			}
		}
	}
}
