/*
 * Plays collision sounds for a rock. Any non-bubble hit faster than 2 plays one of three impact
 * clips. Hits faster than 10 that are not with the player or a bubble also play one of three
 * heavier thud clips. In both cases the volume scales with impact speed.
 */
using System;
using UnityEngine;

public class Rock : MonoBehaviour
{

    [Header("Audio clips")]
    public AudioClip impact1;
    public AudioClip impact2;
    public AudioClip impact3;
    public AudioClip thud1;
    public AudioClip thud2;
    public AudioClip thud3;

    private AudioSource auSo;

    void Start()
    {
        auSo = GetComponent<AudioSource>();
    }

    void Update()
    {
        
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.relativeVelocity.magnitude > 2 && coll.gameObject.tag != "Bubble")
        {
            AudioClip clipToPlay;
            // Integer Random.Range(1, 4) returns 1 to 3, so the default case is never reached.
            switch (UnityEngine.Random.Range(1, 4))
            {
                case 1:
                    clipToPlay = impact1;
                    break;
                case 2:
                    clipToPlay = impact2;
                    break;
                case 3:
                    clipToPlay = impact3;
                    break;
                default:
                    clipToPlay = impact1;
                    break;
            }
            // Impact volume is speed / 100, clamped to 0.1..0.4, so a speed of 20 gives 0.2.
            auSo.PlayOneShot(clipToPlay, Mathf.Clamp((coll.relativeVelocity.magnitude / 100), 0.1f, 0.4f));
        }

        // This check is independent of the one above, so a hard non-player hit plays both an
        // impact and a thud.
        if(coll.relativeVelocity.magnitude > 10 && coll.gameObject.tag != "Player" && coll.gameObject.tag != "Bubble")
        {
            AudioClip clipToPlay;
            switch (UnityEngine.Random.Range(1, 4))
            {
                case 1:
                    clipToPlay = thud1;
                    break;
                case 2:
                    clipToPlay = thud2;
                    break;
                case 3:
                    clipToPlay = thud3;
                    break;
                default:
                    clipToPlay = thud1;
                    break;
            }
            // Thud volume is speed / 40, clamped to 0.1..0.6. Speed 20 gives 0.5, and speed 30 is
            // capped at 0.6.
            auSo.PlayOneShot(clipToPlay, Mathf.Clamp((coll.relativeVelocity.magnitude / 40), 0.1f, 0.6f));
        }
    }
}
