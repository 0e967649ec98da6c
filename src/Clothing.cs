/*
 * At start, creates one copy of the suit prefab at this object's position as its child, so it
 * moves with this object.
 */
using UnityEngine;

public class Clothing : MonoBehaviour {

	public GameObject suit;
	public GameObject topHat;

	void Start () {
		GameObject suitX = Instantiate(suit, transform.position, new Quaternion()) as GameObject;
		suitX.transform.parent = transform;
	}
	
	void Update () {
	
	}
}
