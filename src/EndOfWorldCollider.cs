using UnityEngine;

public class EndOfWorldCollider : MonoBehaviour
{
	public Transform player;
	public float fallBackDistance = 250;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (player != null) {
			float backwardsX = Mathf.Max (transform.position.x, player.position.x - fallBackDistance);
			transform.position = new Vector2 (backwardsX, player.position.y);
		}
	}
}
