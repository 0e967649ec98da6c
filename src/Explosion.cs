/*
 * Shows an expanding, fading blast. On each physics step, opacity drops 0.1 and scale grows 0.175,
 * and the object destroys itself once it is fully transparent. A player entering the trigger gets
 * Kill sent to it and its parents. While the blast lasts, it pushes the bodies overlapping it away
 * from its centre.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{

	private SpriteRenderer sr;
	private float currentAlpha = 1.0f;
	private float currentScale = 0.5f;

	// Use this for initialization
	void Start ()
	{
		sr = GetComponent<SpriteRenderer> ();
	}
	
	// Update is called once per frame
	void FixedUpdate ()
	{
		if (currentAlpha > 0)
			currentAlpha = Mathf.Max (0, currentAlpha - 0.1f);
		// Only the alpha changes; the material's colour channels are kept. After about ten steps,
		// alpha reaches 0.
		sr.material.SetColor ("_Color", new Color (sr.material.color.r, sr.material.color.g, sr.material.color.b, currentAlpha));

		// Growth starts from 0.5, so after ten steps the scale is about 2.25.
		currentScale += 0.175f;
		transform.localScale = new Vector3 (currentScale, currentScale, transform.localScale.z);
		if (currentAlpha <= 0)
			Destroy (gameObject);
	
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag == "Player") {
			// Kill is sent up the hierarchy, so a player part with the tag reaches a handler on
			// its parent.
			other.SendMessageUpwards("Kill");	
		}
	}

	void OnTriggerStay2D (Collider2D other)
	{
		if (other.GetComponent<Rigidbody2D> () != null && other.tag != "Starfish") {
			// The offset is not normalised, so bodies farther from the centre are pushed harder.
			// bubbleBody gets 5 times the offset and others get 100 times. Starfish are never
			// pushed.
			Vector2 blast = (other.transform.position - transform.position);
			if (other.name == "bubbleBody")
				other.GetComponent<Rigidbody2D> ().AddForce (blast * 5);
			else
				other.GetComponent<Rigidbody2D> ().AddForce (blast * 100);
		} else if (other.GetComponentInParent<Rigidbody2D> () != null && other.tag != "Starfish") {
			// A collider without its own rigidbody pushes its parent's rigidbody, using the
			// parent's offset from the blast.
			Vector2 blast = (other.transform.parent.transform.position - transform.position);
			other.GetComponentInParent<Rigidbody2D> ().AddForce (blast * 100);
		}
	}
}
