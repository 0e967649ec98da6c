/*
 * Drives a photo card's zoom. A tap sets the Animator's ZoomIn flag, BackButton sets ZoomOut and
 * clears the zoomIn field 1.1 s later, and ShareButton calls BackButton after 0.5 s. FixedUpdate
 * dims ambient light toward 0.5 while zoomed and restores it toward 1 otherwise.
 */
using UnityEngine;
using UnityEngine.UI;


public class Polaroid : MonoBehaviour {


    public Animator anim;
    public Score score;



    private bool zoomIn = false;
    private float currentLight = 1;

	// Use this for initialization
	void Start () 
    {

        

	}
	
	// Update is called once per frame
	void Update () 
    {

	}


    void OnMouseDown()
    {
        OnPointerDown();
    }

    public void OnPointerDown()
    {
        if (zoomIn == false)
        {
            anim.SetBool("ZoomIn", true);
            anim.SetBool("ZoomOut", false);
            zoomIn = true;

        }

    }

    public void BackButton()
    {
        if (zoomIn)
        {
            anim.SetBool("ZoomIn", false);
            anim.SetBool("ZoomOut", true);

            // Until this delay passes, zoomIn stays true, so taps are ignored and the light keeps
            // dimming.
            Invoke("ResetZoomIn", 1.1f);
        } 
    }

    public void ResetZoomIn()
    {
        zoomIn = false;
    }

    public void FixedUpdate()
    {

        if (zoomIn == true && currentLight > 0.5)
        {
            // Moving 0.01 per fixed step takes 50 steps to go from 1 to 0.5.
            currentLight = Mathf.Max(currentLight - 0.01f, .5f);
        }
        if (zoomIn == false && currentLight < 1)
        {
            currentLight = Mathf.Min(currentLight + 0.01f, 1);
        }
        RenderSettings.ambientIntensity = currentLight;
    }

    public void ShareButton()
    {
        Invoke("BackButton", 0.5f);

    }
}
