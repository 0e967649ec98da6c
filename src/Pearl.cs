using UnityEngine;

public class Pearl : MonoBehaviour {
    public ParticleSystem psGlitter;

	// Use this for initialization
	void Start () {
        psGlitter.GetComponent<Renderer>().sortingLayerName = "Oyst";
        psGlitter.GetComponent<Renderer>().sortingOrder = -2;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
