/*
 * Each frame, snaps this object's position onto parent while one is assigned.
 */
using UnityEngine;

public class AttachToParent : MonoBehaviour {

	public Transform parent;

	void Start () {
	
	}
	
	void Update () {
		if(	parent != null)
		{
			transform.position = parent.transform.position;
		}	
	}	
}
