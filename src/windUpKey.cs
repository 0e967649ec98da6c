/*
 * Tilts the key 36 degrees at start, then turns it 1 degree around y each fixed step.
 */
using UnityEngine;

public class windUpKey : MonoBehaviour {

	private void Start() {
		GetComponent<Transform>().Rotate(0f, 0f, 36f);
	}
	
	private void FixedUpdate() {
		GetComponent<Transform>().Rotate(new Vector3(0f, 1f, 0f));
	}

}
