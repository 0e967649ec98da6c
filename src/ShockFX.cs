/*
 * Switches a body and fin between regular and shock sprites, hiding two decoration sprites while
 * shocked, and can restart a particle effect.
 */
using UnityEngine;

public class ShockFX : MonoBehaviour {

    public Sprite regularSprite;
    public Sprite shockSprite;

    public Sprite finRegularSprite;
    public Sprite finShockSprite;

    public SpriteRenderer bodySR;
    public SpriteRenderer Decoration1SR;
    public SpriteRenderer Decoration2SR;
    public SpriteRenderer FinSR;

    public ParticleSystem pS;

    // Use this for initialization
    void Start () {
        if (pS != null) {
            // Puts the particles on the "Stuff" sorting layer so they draw with the sprites.
            pS.GetComponent<Renderer>().sortingLayerName = "Stuff";
        }
	}
	
	// Update is called once per frame
	void Update () {
	}

    void StartPS() {
        if(pS != null) {
            // Stopping before playing makes the effect restart from the beginning even if it is
            // already running.
            pS.Stop();
            pS.Play();
        }
    }

    void ShockOn() {
        // If there is no body renderer, nothing changes, not even the fin or decorations.
        if(bodySR != null) {
            bodySR.sprite = shockSprite;
            if(FinSR != null) {
                FinSR.sprite = finShockSprite;
            }
            if(Decoration1SR != null) {
                Decoration1SR.enabled = false;
            }
            if(Decoration2SR != null) {
                Decoration2SR.enabled = false;
            }
        }
    }

    void ShockOff() {
        if(bodySR != null) {
            bodySR.sprite = regularSprite;
            if(FinSR != null) {
                FinSR.sprite = finRegularSprite;
            }
            if(Decoration1SR != null) {
                Decoration1SR.enabled = true;
            }
            if(Decoration2SR != null) {
                Decoration2SR.enabled = true;
            }
        }
    }
}
