/*
 * A stone that is harmless until EnableParticles starts its particle effect and makes it deadly.
 * After that, touching the player sends Kill. Every other collision faster than 2 units plays one
 * of three impact clips, at a volume scaled by impact speed.
 */
using System;
using UnityEngine;

public class RadioactiveStone : MonoBehaviour
{

    [Header("Audio clips")]
    public AudioClip impact1;
    public AudioClip impact2;
    public AudioClip impact3;

    public ParticleSystem stoneParticles;

    private AudioSource auSo;

    private bool isDeadly;

    void Start()
    {
        isDeadly = false;
        auSo = GetComponent<AudioSource>();
        // The particles draw on the Stuff layer, one order behind its default.
        stoneParticles.GetComponent<Renderer>().sortingLayerName = "Stuff";
        stoneParticles.GetComponent<Renderer>().sortingOrder = -1;
    }

    void Update()
    {
        
    }

    public void EnableParticles()
    {
        stoneParticles.Play();
        isDeadly = true;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.collider.tag == "Player" && isDeadly)
        {
            coll.collider.SendMessageUpwards("Kill");
        } else
        {
            // Before the stone is deadly, a player collision also lands here and can play an
            // impact sound.
            if (coll.relativeVelocity.magnitude > 2)
            {
                AudioClip clipToPlay;
                // Integer Random.Range(1, 4) yields 1 to 3, so the default case is never taken.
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
                // Volume is speed / 25, clamped to 0.1..0.9. Speed 10 gives 0.4, and speed 30 is
                // capped at 0.9.
                auSo.PlayOneShot(clipToPlay, Mathf.Clamp((coll.relativeVelocity.magnitude / 25), 0.1f, 0.9f));
            }
        }
    }
}
