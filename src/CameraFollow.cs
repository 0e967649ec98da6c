using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public GameObject player;
	public Vector2 maxXAndY;
	public Vector2 minXAndY;
	public float xMargin = 1f;              // Distance in the x axis the player can move before the camera follows.
	public float yMargin = 1f;              // Distance in the y axis the player can move before the camera follows.
	public float xSmooth = 8f;              // How smoothly the camera catches up with it's target movement in the x axis.
	public float ySmooth = 8f;              // How smoothly the camera catches up with it's target movement in the y axis.
	public float cameraSlowDown = 2.0f;
	public float minPlayerFollowSpeed = 2.0f;
	
	float beginScrollCameraX = 0;
	float beginScrollCameraY = 0;
	float beginScrollMouseX = 0;
	float beginScrollMouseY = 0;
	bool mouseDown = false;
	
	void Awake()
	{
	}
	
	bool CheckXMargin()
	{
		if(player.transform.position.x < transform.position.x && transform.position.x - player.transform.position.x > 2*xMargin)
		{
			return true;
		}
		
		return player.transform.position.x > transform.position.x - (xMargin/2);
	}
	
	bool CheckYMargin()
	{
		// Returns true if the distance between the camera and the player in the y axis is greater than the y margin.
		return Mathf.Abs(transform.position.y - player.transform.position.y) > yMargin;
	}
	
	void FixedUpdate()
	{
		if(player!=null && !player.GetComponent<FlingMovement>().dragStarted) {
			if(player.GetComponent<Rigidbody2D>().velocity.magnitude > minPlayerFollowSpeed) { 
				TrackPlayer();
			}
			ScrollWithMouse();
		}
	}
	
	void TrackPlayer(){
		float targetX = transform.position.x;
		float targetY = transform.position.y;
		
		if(CheckXMargin())
		{
			xSmooth = Mathf.Abs(Mathf.Abs(transform.position.x - player.transform.position.x))/4.0f;
			targetX = Mathf.Lerp(transform.position.x, player.transform.position.x, xSmooth * Time.deltaTime);
		}
		
		if(CheckYMargin())
		{
			ySmooth = Mathf.Abs(Mathf.Abs(transform.position.y - player.transform.position.y)-yMargin)/4.0f;
			targetY = Mathf.Lerp(transform.position.y, player.transform.position.y, ySmooth * Time.deltaTime);
		}
		
		if(targetX < transform.position.x) { //Prevent camera from moving backwards
			targetX = transform.position.x;
		}
		
		transform.position = new Vector3(targetX, targetY, transform.position.z);
		
	}
	
	void ScrollWithMouse()
	{
		if (Input.GetAxis("Fire1") == 1) { // mouse
			if (!mouseDown){
				beginScrollCameraX = transform.position.x;
				beginScrollCameraY = transform.position.y;
				beginScrollMouseX = Input.mousePosition.x;
				beginScrollMouseY = Input.mousePosition.y;
				mouseDown = true;
			}
			transform.position = new Vector3( beginScrollCameraX + (((beginScrollMouseX - Input.mousePosition.x)/cameraSlowDown)) , beginScrollCameraY + (((beginScrollMouseY - Input.mousePosition.y)/cameraSlowDown)), transform.position.z);
		}
		else {
			mouseDown = false;
		}
	}
	
	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "Player"){
			other.GetComponent<Rigidbody2D>().AddForce(new Vector2(-other.GetComponent<Rigidbody2D>().velocity.x*100*other.GetComponent<Rigidbody2D>().mass, 0));
		}
	}
}
