/*
 * Handles a shock on this body: it freezes the rigidbody, then after 0.5 seconds applies three
 * random pushes 0.5 seconds apart, and resets one second after the last. Meanwhile child sprites
 * flash between yellow and black every 0.1 seconds until the reset ends the flashing. isShocked
 * and forceApplied are shared flags, so FixedUpdate holds the body still only between the shock
 * and the first push.
 */
using UnityEngine;

public class ShockReciever : MonoBehaviour {

    [Header("Audio clips")]
    public AudioClip shock1;
    public AudioClip shock2;
    public AudioClip shock3;
    public AudioSource auSo;

    public float shockStrength = 2000;
    public bool isShocked;
    public bool forceApplied;
    public ParticleSystem shockPS;

    private bool shockFXActive;
    /// <summary>
    /// Pushes left in the current shock; it is set to 3 on each shock and counts down in
    /// ApplyForce.
    /// </summary>
    private int numberOfShocks = 3;

    /// <summary>
    /// Counts shocks since this component was last enabled, for the Pachinko achievement.
    /// </summary>
    private int shockCounter;

	// Use this for initialization
	void Start () {
	}

    void OnEnable() {

        ClearSprites();
        shockCounter = 0;
    }
    void FixedUpdate() {
        
	// Zeroes motion every step until the first push, so the body stays frozen during the 0.5
	// second wind-up.
	if(isShocked && !forceApplied){
       GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                    GetComponent<Rigidbody2D>().angularVelocity = 0;
    }

    }

    void StartShockFX()
    {
        shockFXActive = true;
        YellowSprites();
    }

    void YellowSprites()
    {
        foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>())
        {
            sr.color = new Color(255, 255, 0);
        }

        // Flashing alternates with BlackSprites until ResetShockState clears the flag, then ends
        // on white through ClearSprites.
        if (shockFXActive)
        {
            Invoke("BlackSprites", 0.1f);
        }
        else
        {
            Invoke("ClearSprites", 0.1f);
        }
    }

    void BlackSprites()
    {
        foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>())
        {
            sr.color = Color.black;
        }

        if (shockFXActive)
        {
            Invoke("YellowSprites", 0.1f);
        }
        else
        {
            Invoke("ClearSprites", 0.1f);
        }
    }

    void ClearSprites()
    {
        foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>())
        {
            sr.color = Color.white;
        }
    }

    public void ApplyShock()
    {
        FlingMovement flMov = GetComponent<FlingMovement>();

        // A dead FlingMovement skips the freeze and pushes, but the player achievements below are
        // still counted.
        if (flMov == null || !flMov.isDead)
        {
            numberOfShocks = 3;
            isShocked = true;
            GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            GetComponent<Rigidbody2D>().angularVelocity = 0;
            StartShockFX();
            Invoke("ApplyForce", 0.5f);
        }
        if (tag == "Player")
        {
            GameStateControl.IncrementAchievementByName("electricBoogaloo", 1);
            if (Application.loadedLevelName == "Pachinko")
            {
                shockCounter += 1;
                // Equality means "painfulWin" fires on the third shock only, once per enable.
                if (shockCounter == 3)
                {
                    GameStateControl.UnlockAchievementByName("painfulWin");
                }
                    
            }
        }

    }

	public void ApplyForce () {
        FlingMovement flMov = GetComponent<FlingMovement>();

        if (flMov == null || !flMov.isDead)
        {
            // Each axis is between 0.2 and 1 in size before normalizing, so the push is always
            // diagonal. For example, (0.2, 1) normalizes to about (0.196, 0.981), then it is
            // scaled by shockStrength.
            GetComponent<Rigidbody2D>().AddForce(new Vector2(RandomMinForce(), RandomMinForce()).normalized * shockStrength);
            forceApplied = true;
            numberOfShocks -= 1;
            if (shockPS != null)
            {
                shockPS.Emit(10);
            }

            // With three shocks, pushes land 0.5, 1.0 and 1.5 seconds after the shock, and the
            // reset comes at 2.5 seconds.
            if (numberOfShocks > 0)
            {
                Invoke("ApplyForce", 0.5f);
            }
            else
            {
                Invoke("ResetShockState", 1);
            }
            AudioClip soundClip;

            // The integer Range excludes its upper bound, so this picks 1, 2 or 3.
            switch (Random.Range(1, 4))
            {
                case 1:
                    soundClip = shock1;
                    break;
                case 2:
                    soundClip = shock2;
                    break;
                case 3:
                    soundClip = shock3;
                    break;
                default:
                    soundClip = shock1;
                    break;
            }

            auSo.PlayOneShot(soundClip, 0.5f);
        }
	}



    float RandomMinForce()
    {
        float randomValue = Random.Range(-1f, 1f);
        // Values between -0.2 and 0.2 are pushed out to plus or minus 0.2, so small values cluster
        // at that bound.
        if (randomValue < 0)
        {
            randomValue = Mathf.Clamp(randomValue, -1f, -0.2f);
        }
        else
        {
            randomValue = Mathf.Clamp(randomValue, 0.2f, 1f);
        }
        return randomValue;
    }

    void ResetShockState()
    {
        shockFXActive = false;
        forceApplied = false;
        isShocked = false;
    }

    void checkShockFinishAchievement()
    {
        // Unlocks only if the body is still inside a shock when this is called.
        if (isShocked)
        {
            GameStateControl.UnlockAchievementByName("shockingFinish");
        }
    }
}
