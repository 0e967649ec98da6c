/*
 * Grows slime strips when the body is nearly at rest and returns them to their original scales
 * while it moves. At rest, a z rotation within 40 degrees of upright expands the bottom strip and
 * removes the top one, while 140 to 220 degrees does the opposite. At other resting angles the
 * previous targets stay. Resize moves each scale toward its target by a fixed step per physics
 * step.
 */
using UnityEngine;

public class Slime : MonoBehaviour {

    public float retractionSpeed;
    public float expandSpeed;

    public GameObject topSlime;
    public GameObject bottomSlime;

    float topOriginalScale;
    float bottomOriginalScale;
    float xOriginalScale;

    float topTargetScale;
    float bottomTargetScale;
    float xTargetScale;

    float topCurrentScale;
    float bottomCurrentScale;
    float xCurrentScale;

    Rigidbody2D rig;
    
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        topOriginalScale = topSlime.transform.localScale.y;
        bottomOriginalScale = bottomSlime.transform.localScale.y;
        topCurrentScale = topOriginalScale;
        bottomCurrentScale = bottomOriginalScale;
        xOriginalScale = transform.localScale.x;
        xCurrentScale = xOriginalScale;
    }

    void FixedUpdate()
    {
        // Counts as at rest when speed is below 1 and spin below 1 degree per second.
        if (rig.velocity.magnitude < 1 && Mathf.Abs(rig.angularVelocity) < 1)
        {
            // eulerAngles.z runs from 0 to 360, so upright means the two ranges 0 to 40 and 320 to
            // 360.
            if (transform.rotation.eulerAngles.z >= 0 && transform.rotation.eulerAngles.z <= 40
                || transform.rotation.eulerAngles.z >= 320 && transform.rotation.eulerAngles.z <= 360)
            {
                xTargetScale = 1f;
                topTargetScale = 0f;
                bottomTargetScale = 1f;
            }
            else if (transform.rotation.eulerAngles.z >= 140)
            {
                if (transform.rotation.eulerAngles.z <= 220)
                {
                    xTargetScale = 1f;
                    topTargetScale = 1f;
                    bottomTargetScale = 0f;
                }
            }
        }
        else
        {
            xTargetScale = xOriginalScale;
            topTargetScale = topOriginalScale;
            bottomTargetScale = bottomOriginalScale;
        }

        Resize(topSlime, ref topCurrentScale, topTargetScale, 'y');
        Resize(bottomSlime, ref bottomCurrentScale, bottomTargetScale, 'y');
        Resize(gameObject, ref xCurrentScale, xTargetScale, 'x');
    }

    void Resize(GameObject go, ref float currentScale, float targetScale, char dimension)
    {
        if (currentScale > targetScale)
        {
            // Steps are clamped so they never overshoot. Example: current 0.3, target 1 and
            // expandSpeed 0.1 give 0.4.
            currentScale = Mathf.Max(targetScale, currentScale - retractionSpeed);
        }

        if (currentScale < targetScale)
        {
            currentScale = Mathf.Min(targetScale, currentScale + expandSpeed);
        }

        if (dimension == 'y')
        {
            // Writes 1 into the other two axes, overwriting any scale set there elsewhere.
            go.transform.localScale = new Vector3(1, currentScale, 1);
        }
        else
        {
            go.transform.localScale = new Vector3(currentScale, 1, 1);
        }
    }
}
