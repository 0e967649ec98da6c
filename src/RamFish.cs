/*
 * Drives a fish that patrols between two points and charges the player. InitPatrol fixes the
 * patrol ends at patrolDistance on either side of the current position. Each physics step,
 * FixedUpdate pushes the body toward the current end, or toward the last known position while
 * enraged. It also flips the sprite to face its velocity and eases speed between patrol and ram
 * speed. The trigger volume starts and ends rage, while collisions reverse the patrol direction
 * and count rage hits on the player.
 */
using System;
using UnityEngine;

public class RamFish : MonoBehaviour
{

    public float patrolDistance;
    public float patrolSpeed;
    public float ramSpeed;

    public float rageAccel = 0.01f;
    public float rageDeccel = 0.05f;

    public ParticleSystem runCloud;

    Vector2 patrolLeft;
    Vector2 patrolRight;
    Vector2 lastKnownPosition;

    bool moveRight;
    bool lookRight;
    bool rage;
    bool targetJustSwitched;
    bool flipJustPerformed;
    bool targetReached;

    private float currentSpeed;

    Animator anim;

    [Header("Audio clips")]
    public AudioClip gallop;
    public AudioClip aggro;
    public AudioClip hit;

    private int gallopCount;

    private AudioSource auSo;

    private int playerRamCounter;
    private bool ramCounterLocked;

    void Start()
    {
        InitPatrol();
        anim = GetComponent<Animator>();
        auSo = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Re-enabling recentres the patrol on the current position and restarts the ram count.
    /// </summary>
    void OnEnable()
    {
        InitPatrol();
        playerRamCounter = 0;
    }

    void InitPatrol()
    {
        this.patrolLeft.x = transform.position.x - this.patrolDistance;
        this.patrolLeft.y = transform.position.y;
        this.patrolRight.x = transform.position.x + this.patrolDistance;
        this.patrolRight.y = transform.position.y;
        this.moveRight = true;
        this.lookRight = true;
        this.currentSpeed = this.patrolSpeed;
    }

    void FixedUpdate()
    {
        Vector2 currentTarget;


        if (rage)
        {
            currentTarget = lastKnownPosition;
        }
        else
        {

            if (moveRight)
            {
                currentTarget = patrolRight;
            }
            else
            {
                currentTarget = patrolLeft;
            }
        }

        MoveToTarget(currentTarget);

        // On coming within 3 units of the target the direction swaps once. This also happens when
        // reaching the rage target, so the patrol later resumes toward the other end.
        bool inReach = Vector2.Distance(transform.position, currentTarget)<3;
        if (inReach && !targetReached)
        {
            moveRight = !moveRight;
        }
        targetReached = inReach;

        // A mismatch between the sign of localScale.x and the horizontal velocity triggers a flip.
        // flipJustPerformed limits this to at most one flip per second.
        if (transform.localScale.x < 0 && GetComponent<Rigidbody2D>().velocity.x > 0 ||
            transform.localScale.x > 0 && GetComponent<Rigidbody2D>().velocity.x < 0
            )
        {
            if (!flipJustPerformed)
            {
                Flip();
            }
        }

        // Speed rises by rageAccel per step up to ramSpeed. For example, going from a patrol speed
        // of 5 to a ram speed of 10 takes 500 steps at 0.01.
        if (rage && currentSpeed<ramSpeed)
        {
            currentSpeed = Mathf.Min(ramSpeed, currentSpeed + rageAccel);
        }

        if (!rage && currentSpeed > patrolSpeed)
        {
            currentSpeed = Mathf.Max(patrolSpeed, currentSpeed - rageDeccel);
        }

        // This maps speed to the animator parameter: speed 5 gives 0.5 and speed 10 gives 1.5.
        anim.SetFloat("Speed", (currentSpeed/5 -0.5f));
    }

    void Flip()
    {
        this.lookRight = !this.lookRight;
        flipJustPerformed = true;

        Vector3 newScale = transform.localScale;
        newScale.x *= -1;
        transform.localScale = newScale;
        Invoke("UnlockFlip", 1f);
    }

    void UnlockFlip()
    {
        flipJustPerformed = false;
    }

    void MoveToTarget(Vector2 target)
    {
        // The force scales with the distance to the target, so the fish pushes hardest when it is
        // far away.
        Vector2 moveVector = target - (Vector2)transform.position;

        GetComponent<Rigidbody2D>().AddForce(moveVector*currentSpeed);
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Any contact except bubbles reverses the patrol direction. Further contacts are then
        // ignored for 2 s, so one bump does not toggle the direction repeatedly.
        if ((coll.collider.tag != "bubble") && !targetJustSwitched)
        {
            moveRight = !moveRight;
            targetJustSwitched = true;
            Invoke("UnlockTargetSwitch", 2f);

        }

        //trigger ramming noise if contact was with player
        if(coll.collider.tag == "Player")
        {
            if (rage)
            {
                //update the time counter
                if (!ramCounterLocked)
                {
                    playerRamCounter++;
                    if(playerRamCounter >= 5)
                    {
                        GameStateControl.UnlockAchievementByName("agentProvocateur");
                        playerRamCounter = 0;
                    }
                    ramCounterLocked = true;
                    Invoke("UnlockCounter", 1);
                }
                // Hit volume is speed / 75, clamped to 0.05..0.5, so a speed of 30 gives 0.4.
                auSo.PlayOneShot(hit, Mathf.Clamp((coll.relativeVelocity.magnitude/75), 0.05f, 0.5f));
            }
        }
    }

    void UnlockCounter()
    {
        ramCounterLocked = false;
    }

    void UnlockTargetSwitch()
    {
        targetJustSwitched = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            if (rage == false)
            {
                runCloud.Emit(10);
                auSo.PlayOneShot(aggro, 0.5f);
                rage = true;
                lastKnownPosition = other.transform.position;
            }
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player")
            lastKnownPosition = other.transform.position;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            rage = false;
        }
    }

    public void StopRage()
    {
        rage = false;
    }

    public void EmitCloud()
    {
        runCloud.Emit(UnityEngine.Random.Range(1, 3));
        // gallopCount cycles through 0, 1 and 2, so the gallop clip plays on every third call
        // while clouds are emitted on every call.
        if (gallopCount == 0)
        {
            auSo.PlayOneShot(gallop, 0.7f);
            gallopCount++;
        } else
        {
            gallopCount++;
            if (gallopCount == 3)
            {
                gallopCount = 0;
            }
        }
    }    
    
    /// <summary>
    /// The achievement unlocks only if the fish is enraged at that moment.
    /// </summary>
    public void EatenBySeashell()
    {
        if (rage)
        {
            GameStateControl.UnlockAchievementByName("fooledYou");
        }
    }
}
