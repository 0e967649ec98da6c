using UnityEngine;

public class JumpIndicator : MonoBehaviour {


	// Use this for initialization
	void Start () {
		GetComponent<LineRenderer> ().SetWidth(1.0f, 5.0f);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
