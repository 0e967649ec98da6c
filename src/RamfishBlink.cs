/*
 * Blinks the fish's eyes at random intervals through a self-scheduling Invoke loop. StartBlink
 * swaps the open eyelid sprites for the closed ones and schedules StopBlink 0.2 s later. StopBlink
 * swaps them back and schedules the next blink 0.5 to 10 s out. While the fish is hidden, or while
 * any reference is missing, each step retries every 0.2 s instead, so the loop never stops.
 */
using System;
using UnityEngine;

public class RamfishBlink : MonoBehaviour
{
    public SpriteRenderer srLeftEyelid;
    public SpriteRenderer srRightEyelid;

    public SpriteRenderer srLeftEyelidClosed;
    public SpriteRenderer srRightEyelidClosed;
        
    public ShowHideReciever shReciever;

    void Start()
    {
        Invoke("StartBlink", UnityEngine.Random.Range(1f,5f));
    }

    void Update()
    {

    }

    void StartBlink()
    {
        if (shReciever != null && srLeftEyelid != null && srRightEyelid != null
             && srLeftEyelidClosed != null && srRightEyelidClosed != null )
        {
            if (!shReciever.isHidden)
            {
                srLeftEyelid.enabled = false;
                srRightEyelid.enabled = false;

                srLeftEyelidClosed.enabled = true;
                srRightEyelidClosed.enabled = true;

                Invoke("StopBlink", 0.2f);
            } else
            {
                Invoke("StartBlink", 0.2f);
            }
        } else
        {
            Invoke("StartBlink", 0.2f);
        }
    }
    
    void StopBlink()
    {
        if (!shReciever.isHidden)
        {
            srLeftEyelid.enabled = true;
            srRightEyelid.enabled = true;

            srLeftEyelidClosed.enabled = false;
            srRightEyelidClosed.enabled = false;

            Invoke("StartBlink", UnityEngine.Random.Range(0.5f, 10f));
        }
        else
        {
            Invoke("StopBlink", 0.2f);
        }
    }
}
