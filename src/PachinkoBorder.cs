using UnityEngine;

public class PachinkoBorder : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponent<MeshRenderer>().sortingLayerName = "Landscape";
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
