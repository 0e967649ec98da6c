/*
 * Keeps a circle sprite centred on the parent and sized to the body, fading its alpha in while the
 * fish is grounded and out otherwise. The three public methods set its colour and reset the alpha,
 * and FixedUpdate keeps that colour while changing only the alpha.
 */
using UnityEngine;

public class SelectionCircle : MonoBehaviour {

    public Transform parent;
    public Transform body;
    public GUIEvents guiEvents;
    public Color moveAllowedColor;
    public Color dragStartedColor;

	private float currentAlpha;
    private SpriteRenderer sr;

    private bool fishGrounded;

	void Start() {
		sr = GetComponent<SpriteRenderer>();
		sr.material.SetColor("_Color", new Color(sr.material.color.r, sr.material.color.g, sr.material.color.b, currentAlpha));
	}

    void FixedUpdate () {
        if (parent != null) {
            // Grows with the body; a body scale of 3 gives a circle scale of 1.5.
            transform.localScale = new Vector3(1 + (body.localScale.x / 6f), 1 + (body.localScale.y / 6f), 1f);
            // Fixed z of -3 keeps the circle in front of objects at z 0.
            transform.position = new Vector3(parent.position.x, parent.position.y, -3f);

            if(fishGrounded) {
                // Fades in by 0.01 per step and stops once alpha reaches about 0.5; the cap of 1
                // never takes effect.
                if(currentAlpha < 0.5) {
                    currentAlpha = Mathf.Min(1f, currentAlpha + 0.01f);
                }
            }
            else {
                if(currentAlpha > 0) {
                    // Fades out five times faster than it fades in, at 0.05 per step.
                    currentAlpha = Mathf.Max(0, currentAlpha - 0.05f);
                }
            }
            // Reuses the material's current RGB, so the colour chosen by DisplayGrounded or
            // DragStarted stays while only alpha changes.
            sr.material.SetColor("_Color", new Color(sr.material.color.r, sr.material.color.g, sr.material.color.b, currentAlpha));

        }
	}

    public void DisplayGrounded()
    {
        currentAlpha = 0;
		sr.material.SetColor("_Color", new Color(moveAllowedColor.r, moveAllowedColor.g, moveAllowedColor.b, currentAlpha));
        fishGrounded = true;
        // Sets the circle spinning while grounded; EndDisplayGrounded stops it.
        GetComponent<Rigidbody2D>().angularVelocity = 20f;
    }

    public void EndDisplayGrounded()
    {
        currentAlpha = 0;
		sr.material.SetColor("_Color", new Color(moveAllowedColor.r, moveAllowedColor.g, moveAllowedColor.b, currentAlpha));
        fishGrounded = false;
        GetComponent<Rigidbody2D>().angularVelocity = 0f;
    }

    public void DragStarted() {
        // Dragging shows the circle at full alpha at once, and clearing the grounded flag makes
        // FixedUpdate fade it out.
        currentAlpha = 1f;
		sr.material.SetColor("_Color", new Color(dragStartedColor.r, dragStartedColor.g, dragStartedColor.b, currentAlpha));
        fishGrounded = false;
    }
}
