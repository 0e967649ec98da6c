/*
 * Holds a RawImage reference for effects; its Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PolaroidImage : MonoBehaviour {


    
    public RawImage FXimage;

	// Use this for initialization
	void Start () 
    {

        
        
	}
	
	// Update is called once per frame
	void Update () 
    {


	}
}
