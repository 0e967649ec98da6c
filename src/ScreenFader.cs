/*
 * Drives a full-screen RawImage overlay toward black, white or clear each frame based on three
 * flags, starting black and fading to clear at load. Lerping by fadeSpeed times deltaTime closes a
 * fixed share of the remaining gap each frame, so the colour approaches its target without ever
 * reaching it exactly.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFader : MonoBehaviour
{

    private bool fadeToWhite;
    private bool fadeToBlack;
    private bool fadeToClear;

    public float fadeSpeed = 1.5f;          // Speed that the screen with fade to white and away.


    void Awake()
    {
        GetComponent<RawImage>().color = Color.black;
        fadeToClear = true;
    }

    void Update()
    {
        if (fadeToWhite)
        {
            GetComponent<RawImage>().color = Color.Lerp(GetComponent<RawImage>().color, Color.white, fadeSpeed * Time.deltaTime);
        }
        if (fadeToBlack)
        {
            GetComponent<RawImage>().color = Color.Lerp(GetComponent<RawImage>().color, Color.black, fadeSpeed * Time.deltaTime);
        }
        if (fadeToClear)
        {
            GetComponent<RawImage>().color = Color.Lerp(GetComponent<RawImage>().color, Color.clear, fadeSpeed * Time.deltaTime);
            // Because Lerp never quite reaches clear, a small alpha threshold ends the fade and
            // disables the image. At 60 fps with speed 1.5, each frame closes 2.5 percent of the
            // gap.
            if (GetComponent<RawImage>().color.a <= 0.001f)
            {
                GetComponent<RawImage>().enabled = false;
                fadeToClear = false;
            }
        }
    }

    public void FadeToClear()
    {
        fadeToWhite = false;
        fadeToBlack = false;
        fadeToClear = true;
    }

   
    public void FadeToBlack()
    {
        GetComponent<RawImage>().enabled = true;
        fadeToBlack = true;
        fadeToWhite = false;
        fadeToClear = false;
    }


    public void FadeToWhite()
    {
        GetComponent<RawImage>().enabled = true;
        fadeToWhite = true;
    }


	void StartScene()
	{
        FadeToClear();
		// Snaps to clear only if the alpha is already at or below 0.05 when this is called;
		// otherwise the Update fade finishes the job.
		if (GetComponent<RawImage>().color.a <= 0.05f)
		{
			GetComponent<RawImage>().color = Color.clear;
			GetComponent<RawImage>().enabled = false;
		}
	}
	
	public void EndScene()
	{
		GetComponent<RawImage>().enabled = true;
        FadeToBlack();
        // Scene 0 loads only if the alpha is already at 0.95 or more when this is called, so this
        // has to be called again once the fade has progressed.
        if (GetComponent<RawImage>().color.a >= 0.95f)
        {
            Application.LoadLevel(0);
        }
	}
}
