/*
 * Acts as a water current trigger zone. It picks a random strength and pushes the rigidbodies
 * inside along its local up direction. Child particle systems are scaled to that strength. The
 * zone's rotation is reset, then randomised 0.1 seconds later. Enter, stay and exit callbacks
 * together time how long the player stays inside, unlocking the "floaty" achievement after 5
 * seconds.
 */
using UnityEngine;

public class Current : MonoBehaviour
{

	public float speed = 5f;
	private float offset;
	public float strength;
	public float minStrength = 1f;
	public float maxStrength = 5f;
	/// <summary>
	/// Time the player entered; together with playerEntered, it measures the 5 second stay.
	/// </summary>
	private float playerEnterTimeStamp;
	private bool playerEntered;

	// Use this for initialization
	void OnEnable ()
	{
		strength = Random.Range (minStrength, maxStrength);
		// Starts at zero rotation; the random angle is applied by Rotate after a short delay.
		transform.rotation = Quaternion.AngleAxis (0, -Vector3.forward);
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) {
			if (ps.name.EndsWith ("bluestuff"))
				ps.emissionRate = strength / 2f;
			else
				ps.emissionRate = strength / 2f;
			ps.GetComponent<Renderer> ().sortingLayerName = "Stuff";
			ps.GetComponent<Renderer> ().sortingOrder = -10;
			// Particles named with the "bluestuff" suffix move four times faster than the others:
			// at strength 4, speeds are 2 and 0.5.
			if (ps.name.EndsWith ("bluestuff"))
				ps.startSpeed = strength / 2f;
			else
				ps.startSpeed = strength / 8f;
		}
		Invoke ("Rotate", 0.1f);
	}

	void Rotate ()
	{
		// The integer range gives 30 to 329 degrees, so the current points away from straight up.
		transform.rotation = Quaternion.AngleAxis (Random.Range (30, 330), -Vector3.forward);
	}

	void OnTriggerStay2D (Collider2D other)
	{
		if (other.tag == "Starfish") {
			other.tag = "Starfish";
		}
		if (other.GetComponent<Rigidbody2D> () != null && other.tag != "Starfish") {
			// The push shrinks slightly with distance: strength 3 at 100 units gives 3 − 0.05 =
			// 2.95 along up. Bodies named bubbleBody get 1/500 of that. Starfish are never pushed.
			if (other.name == "bubbleBody")
				other.GetComponent<Rigidbody2D> ().AddForce ((transform.up * (strength - Vector2.Distance (transform.position, other.transform.position) / 2000f)) / 500);
			else
				other.GetComponent<Rigidbody2D> ().AddForce (transform.up * (strength - Vector2.Distance (transform.position, other.transform.position) / 2000f));
		} else if (other.GetComponentInParent<Rigidbody2D> () != null && other.tag != "Starfish") {
			// A collider without its own rigidbody passes the push to the rigidbody on its parent.
			other.GetComponentInParent<Rigidbody2D> ().AddForce (transform.up * (strength - Vector2.Distance (transform.position, other.transform.position) / 2000f));
		}

		// Checked on every stay callback. Clearing the flag after unlocking stops repeat unlocks
		// until the player leaves and enters again.
		if (playerEntered && Time.time > playerEnterTimeStamp + 5f) {
			GameStateControl.UnlockAchievementByName ("floaty");
			playerEntered = false;
		}

	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag == "Player" && !playerEntered) {
			playerEnterTimeStamp = Time.time;
			playerEntered = true;
		}

	}

	void OnTriggerExit2D (Collider2D other)
	{
		if (other.tag == "Player") {
			playerEntered = false;
		}

	}
}
