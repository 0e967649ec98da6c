/*
 * Makes an enemy that sleeps until the player comes within detectionRadius. Then it hides its
 * three ZZZ objects and starts a talk loop that keeps calling itself. Each physics step it pushes
 * itself toward a point above the player. Its mouth opens as the player gets closer. When the
 * player leaves, the flag drops at once and the animator is told to sleep 2 s later. Catched and
 * CloseMouth come by message from PiranhaCatch: the first stops the chase, and the second closes
 * the mouth step by step until Munch is set. The sprite turns to face the way it moves, with a 2 s
 * lock after each turn.
 */
using UnityEngine;


public class Piranha : MonoBehaviour
{
    public float detectionRadius = 100f;
    public float speed = 5f;

    private Animator anim;
    /// <summary>
    /// Shows whether the wake logic has run. The animator's "Awake" bool is only cleared later, by
    /// GoToSleep.
    /// </summary>
    private bool awake = false;

    [Header("Audio clips")]
    //snores
    public AudioClip snore_in1;
    public AudioClip snore_in2;
    public AudioClip snore_in3;

    public AudioClip snore_out1;
    public AudioClip snore_out2;
    public AudioClip snore_out3;

    //talks
    public AudioClip talk1;
    public AudioClip talk2;
    public AudioClip talk3;
    public AudioClip talk4;
    public AudioClip talk5;
    public AudioClip talk6;
    public AudioClip talk7;

    public AudioClip munch;
    public AudioClip huh1;
    public AudioClip huh2;

    private bool closeMouth = false;
    /// <summary>
    /// Once set by Catched, the chase force, the talk loop and the chase achievement check all
    /// stop.
    /// </summary>
    private bool catched = false;
    private bool flipJustPerformed = false;

    private AudioSource auSo;

    public Transform player;

    public ZZZ zzz1;
    public ZZZ zzz2;
    public ZZZ zzz3;

    /// <summary>
    /// Reset on every wake, so the 20 s achievement timer restarts each time the player is detected
    /// again.
    /// </summary>
    private float playerDetectedTimeStamp = 0f;
    private bool followMeUnlocked = false;

    // Use this for initialization
    void Start()
    {
        auSo = GetComponent<AudioSource>();

        anim = GetComponent<Animator>();
        anim.SetFloat("MouthOpen", 0f);

        // If several objects carry the tag, the last one found is kept; if none do, the inspector
        // value stays.
        GameObject[] gos = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject go in gos)
        {
            this.player = go.transform;
        }
    }

    void FixedUpdate()
    {
        if (this.player != null)
        {
            if (Vector2.Distance(this.player.position, transform.position) < detectionRadius)
            {
                if (!awake)
                {
                    anim.SetBool("Awake", true);
                    // SendMessage with default options logs an error if a ZZZ has no Hide method.
                    zzz1.SendMessage("Hide");
                    zzz2.SendMessage("Hide");
                    zzz3.SendMessage("Hide");

                    awake = true;
                    // Stops any snore sound and cancels a pending talk call before starting a new
                    // one, so only one talk chain runs.
                    auSo.Stop();
                    CancelInvoke("PlayTalk");
                    PlayTalk();
                    playerDetectedTimeStamp = Time.time;
                }

                if (!catched)
                {
                    // Aims 6 units above the player; the direction is normalized, so the force is
                    // always `speed` in size, whatever the distance.
                    Vector2 catchDirection = new Vector2(this.player.position.x, this.player.position.y + 6f) - (Vector2)transform.position;
                    GetComponent<Rigidbody2D>().AddForce(catchDirection.normalized * speed);

                    // Counts from waking and fires once per instance, only while the piranha has
                    // not caught the player.
                    if(Time.time > playerDetectedTimeStamp + 20f && !followMeUnlocked)
                    {
                        GameStateControl.UnlockAchievementByName("followMe");
                        followMeUnlocked = true;
                    }
                }          
            }
            else
            {
                if (awake)
                {
                    awake = false;
                    // GoToSleep checks `awake` again, so a player returning within 2 s keeps the
                    // animator awake; the talk loop stops at its next call either way.
                    Invoke("GoToSleep", 2f);
                }
            }


            if (!closeMouth)
            {
                // Distance 10 gives 1, distance 25 gives 0.5 and distance 40 or more gives 0;
                // distances under 10 give values above 1, since only the lower bound is clamped.
                anim.SetFloat("MouthOpen", Mathf.Max(0f, 1f - (Vector2.Distance(this.player.position, transform.position) - 10f) / 30f));
            } else
            {
                if (anim.GetFloat("MouthOpen") > 0.1f)
                {
                    // Drops 0.2 per physics step: from 1 it takes five steps to fall to 0.1 or
                    // below, and Munch is set on the next step.
                    anim.SetFloat("MouthOpen", anim.GetFloat("MouthOpen") - 0.2f);
                } else
                {
                    anim.SetBool("Munch", true);
                }
            }
        }

        // Flips when the sign of scale.x differs from the sign of the horizontal velocity; this
        // runs even without a player.
        if ((transform.localScale.x < 0f && GetComponent<Rigidbody2D>().velocity.x > 0f) || (transform.localScale.x > 0f && GetComponent<Rigidbody2D>().velocity.x < 0))
        {
            if (!flipJustPerformed)
            {
                Flip();
            }
        }
    }

    /// <summary>
    /// A chain that keeps calling itself and ends once the piranha sleeps or has caught the player.
    /// If the AudioSource is missing, this call is silent, fetches the source and still
    /// reschedules.
    /// </summary>
    public void PlayTalk()
    {
        if (awake && !catched)
        {
            AudioClip clip;
            // The upper bound is excluded, so talk1 to talk7 are each possible and the default is
            // never used.
            switch (Random.Range(1, 8))
            {
                case 1: clip = talk1; break;
                case 2: clip = talk2; break;
                case 3: clip = talk3; break;
                case 4: clip = talk4; break;
                case 5: clip = talk5; break;
                case 6: clip = talk6; break;
                case 7: clip = talk7; break;
                default: clip = talk1; break;
            }

            
            if (auSo != null)
            {
                auSo.PlayOneShot(clip, Random.Range(0.2f, 0.5f));
            }
            else
            {
                auSo = GetComponent<AudioSource>();
            }
            

            Invoke("PlayTalk", Random.Range(0.5f, 4f));
        }
    }

    public void PlayHuh()
    {
        AudioClip clip;
        // Returns 1 or 2.
        switch (Random.Range(1, 3))
        {
            case 1: clip = huh1; break;
            case 2: clip = huh2; break;
            default: clip = huh1; break;
        }
        auSo.PlayOneShot(clip, 0.2f);
    }

    public void PlaySnoreIn()
    {
        AudioClip clip;
        // Returns 1 to 3; as in PlayTalk, a missing AudioSource makes this call silent.
        switch (Random.Range(1, 4))
        {
            case 1: clip = snore_in1; break;
            case 2: clip = snore_in2; break;
            case 3: clip = snore_in3; break;
            default: clip = snore_in1; break;
        }
        if (auSo != null)
        {
            auSo.PlayOneShot(clip, Random.Range(0.1f, 0.4f));
        }
        else
        {
            auSo = GetComponent<AudioSource>();
        }
    }

    public void PlaySnoreOut()
    {
        AudioClip clip;
        switch (Random.Range(1, 4))
        {
            case 1: clip = snore_out1; break;
            case 2: clip = snore_out2; break;
            case 3: clip = snore_out3; break;
            default: clip = snore_out1; break;
        }
        auSo.PlayOneShot(clip, Random.Range(0.2f, 0.5f));
    }

    void GoToSleep()
    {
        if (!awake)
        {
            anim.SetBool("Awake", false);
        }
    }

    void ResetZ1()
    {
        // Places the Z 5.5 units ahead in the direction of scale.x, so it moves to the other side
        // when the fish faces left, with ±1 jitter and 1.5 units up.
        zzz1.transform.position = new Vector2(transform.position.x + 5.5f * transform.localScale.x + Random.Range(-1f, 1f), transform.position.y + 1.5f);
        zzz1.SendMessage("Reset");
    }

    void ResetZ2()
    {
        zzz2.transform.position = new Vector2(transform.position.x + 5.5f * transform.localScale.x + Random.Range(-1f, 1f), transform.position.y + 1.5f);
        zzz2.SendMessage("Reset");
    }

    void ResetZ3()
    {
        zzz3.transform.position = new Vector2(transform.position.x + 5.5f * transform.localScale.x + Random.Range(-1f, 1f), transform.position.y + 1.5f);
        zzz3.SendMessage("Reset");
    }

    void CloseMouth()
    {
        closeMouth = true;
    }

    /// <summary>
    /// Zeroing the velocity together with `catched` stops the chase, because FixedUpdate no longer
    /// adds force.
    /// </summary>
    void Catched()
    {
        catched = true;
        auSo.PlayOneShot(munch, 0.5f);
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        
    }

    void Flip()
    {
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;

        // Gives the ZZZ objects the same mirrored scale as the body.
        zzz1.transform.localScale = theScale;
        zzz2.transform.localScale = theScale;
        zzz3.transform.localScale = theScale;

        // Shifts by 2.7 opposite to the new facing: a new scale.x of -1 moves the body +2.7 along
        // x.
        transform.position = new Vector3(transform.position.x + 2.7f * (-theScale.x), transform.position.y, transform.position.z);

        flipJustPerformed = true;
        // Blocks further flips for 2 s.
        Invoke("UnlockFlip", 2f);
    }

    void UnlockFlip()
    {
        flipJustPerformed = false;
    }


}
