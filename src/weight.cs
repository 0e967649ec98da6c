/*
 * Grows the object from small to full size. Each fixed step adds 0.1 to the x and y scale until x
 * reaches 1. The first step sets the scale to 0.2.
 */
using UnityEngine;

public class weight : MonoBehaviour {

	private float currentScale = 0.1f;

	private void Start() {
		
	}
	
	private void FixedUpdate() {
		if(GetComponent<Transform>().localScale.x < 1) {
			currentScale += 0.1f;
			GetComponent<Transform>().localScale = new Vector3(currentScale,currentScale,1.0f);
		}
	}

}
