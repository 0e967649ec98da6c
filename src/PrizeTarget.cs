/*
 * Marks one of the three offered prizes and animates it once the player takes it. On the first
 * Player trigger it tells the PrizeSpawner which slot was won, freezes the parent's idle
 * animation, moves itself under the reward window target and lifts all its renderers onto the UI
 * layer. From then on FixedUpdate pulses its scale and rocks it back and forth each physics step.
 */
using UnityEngine;

public class PrizeTarget : MonoBehaviour
{
    public Transform prizeWinTarget;
    private bool collected;

    /// <summary>
    /// This is the local x scale captured at pickup. The pulse runs between this value and this
    /// value times (1 + winUpscale).
    /// </summary>
    private float originalScale;

    private bool rotateUp = true;
    private bool scaleUp = true;
    private float currentRotation = 1;
    private float currentScale = 1;
    public PrizeSpawner ps;
    public int prizeNumber;
    public float winUpscale = 0.5f;
    public float scaleSpeed = 0.01f;
    public float rotationSpeed = 0.25f;
    public float maxRotation = 5;

    void Start()
    {
        
    }

    void FixedUpdate()
    {
        if (collected)
        {
            //get bigger and then smaller
            if (scaleUp)
            {
                // For example, with originalScale 1, winUpscale 0.5 and scaleSpeed 0.01, the prize
                // grows to 1.5 in about 50 steps and then shrinks back over about 50.
                if (currentScale < originalScale + (originalScale * winUpscale))
                {
                    currentScale += scaleSpeed;
                } else
                {
                    scaleUp = false;
                }
            } else
            {
                if (currentScale > originalScale)
                {
                    currentScale -= scaleSpeed;
                } else
                {
                    scaleUp = true;
                }
            }
            transform.localScale = new Vector3(currentScale, currentScale, transform.localScale.z);

            //little rotation wiggle
            if (rotateUp)
            {
                // Rotation swings between -maxRotation and +maxRotation. With 5 and 0.25, one full
                // sweep takes 40 steps.
                if (currentRotation < maxRotation)
                {
                    currentRotation += rotationSpeed;
                } else
                {
                    rotateUp = false;
                }
            } else
            {
                if (currentRotation > -maxRotation)
                {
                    currentRotation -= rotationSpeed;
                } else
                {
                    rotateUp = true;
                }
            }
            transform.eulerAngles = new Vector3(0, 0, currentRotation);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // The collected flag makes sure a prize is awarded only once, even if the player enters
        // the trigger again.
        if(other.tag == "Player" && collected == false)
        {
            //tell PrizeSpawner that the prize has been collected
            switch (prizeNumber)
            {
                case 1:
                    ps.Prize1Unlocked();
                    break;
                case 2:
                    ps.Prize2Unlocked();
                    break;
                case 3:
                    ps.Prize3Unlocked();
                    break;
            }

            //prevent idle bobbing
            transform.parent.GetComponent<Animator>().StopPlayback();
            // The Animator is looked up on the current parent, so this must run before the
            // reparent below changes transform.parent.
            transform.parent.GetComponent<Animator>().enabled = false;

            //move prize to reward window
            transform.position = new Vector3(prizeWinTarget.position.x, prizeWinTarget.position.y, prizeWinTarget.position.z);
            transform.parent = prizeWinTarget;

            //make sure that all elements will show up in the foreground
            ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem ps in pss)
            {
                ps.GetComponent<Renderer>().sortingLayerName = "UI_Modelfish";
            }
            Renderer[] sprs = GetComponentsInChildren<Renderer>();
            foreach (Renderer rend in sprs)
            {
                rend.sortingLayerName = "UI_Modelfish";
            }
            // Overriding sorting makes child canvases use their own sorting settings instead of
            // inheriting them.
            Canvas[] canvases = GetComponentsInChildren<Canvas>();
            foreach (Canvas canv in canvases)
            {
                canv.overrideSorting = true;
            }

            // Scale is sampled after reparenting, so the pulse starts from the local size under
            // the target.
            originalScale = transform.localScale.x;
            currentScale = originalScale;

            collected = true;
            // The player's hierarchy can react to the pickup through a PachinkoPrizeTouched
            // method.
            other.SendMessageUpwards("PachinkoPrizeTouched");

        }
    }

}
