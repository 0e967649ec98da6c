/*
 * Spawns background stalactites ahead of the camera as the player moves right. Each time the
 * player's x passes the last spawn point plus a random gap, one stalactite is placed beyond the
 * right side of the view and low down. It is given the camera for parallax and scaled at random.
 */
using UnityEngine;

public class BGArtGeneration : MonoBehaviour {
	
	[Header("Object References")]
	public GameObject stalactite;
	
	public Transform cameraTransform;
	public Transform playerTransform;
	
	[Header("Bubble Parameters")]
	public float marginX = 20;
	public float marginY = 50;
	public float StalactiteIntervalMin = 50;
	public float StalactiteIntervalMax = 20;
	private float currentStalactiteInterval = 50;
	
	private float camHalfHeight;
	private float camHalfWidth;
	
	private float lastStalactiteDistance;
	
	// Use this for initialization
	void Start () {
		// Half the view's height and width in world units, read once at start, so later zoom
		// changes are not reflected.
		camHalfHeight = Camera.main.orthographicSize;
		camHalfWidth = Camera.main.aspect * camHalfHeight;
	}
	
	// Update is called once per frame
	void Update () {
		if (playerTransform!=null) {
			if (playerTransform.position.x >= (lastStalactiteDistance + currentStalactiteInterval)) {
				lastStalactiteDistance = playerTransform.position.x;
				
				// With the defaults 50 and 20, the next gap falls between 20 and 50 units of
				// player travel.
				currentStalactiteInterval = Random.Range(StalactiteIntervalMin, StalactiteIntervalMax);
					
				
				
				// calc X position
				float x = Random.Range(cameraTransform.position.x + (camHalfWidth * 2), cameraTransform.position.x + camHalfWidth * 2 + marginX);
				// calc y position
				float y = Random.Range(cameraTransform.position.y - marginY, cameraTransform.position.y - camHalfHeight);
				
				// x lies a full view width or more right of the camera centre, which is half a
				// view past the right edge; y lies between the bottom edge and marginY below the
				// centre.
				GameObject stal = Instantiate(stalactite, new Vector3(x, y), new Quaternion()) as GameObject;
				
				stal.GetComponent<ParallaxScroller>().parallaxCamera = cameraTransform;
				
				float size = Random.Range(0.8f, 1.2f);
				
				stal.transform.localScale = new Vector2(size, size);
				
			}
		}
	}
}
