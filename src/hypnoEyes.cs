/*
 * Spins the two eyes in opposite directions, 5 degrees each fixed step.
 */
using UnityEngine;

public class hypnoEyes : MonoBehaviour {

	public Transform leftEye;
	public Transform rightEye;

	private void Start() {

	}
	
	private void FixedUpdate() {
		leftEye.Rotate(0f, 0f, 5f);
		rightEye.Rotate(0f, 0f, -5f);
	}

}
