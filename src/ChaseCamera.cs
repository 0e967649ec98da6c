/*
 * Moves the object right at speed units per second, using the smoothed frame time.
 */
using UnityEngine;

public class ChaseCamera : MonoBehaviour {
	
	public float speed = 20;
	void Update()
	{
		transform.position = new Vector3(transform.position.x + (speed*Time.smoothDeltaTime), transform.position.y, transform.position.z);
	}
}
