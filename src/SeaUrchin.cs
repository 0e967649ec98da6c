/*
 * Kills the player when it touches the urchin's trigger and blinks its eyelids on random timers.
 */
using UnityEngine;

public class SeaUrchin : MonoBehaviour {

    public SpriteRenderer srLeftEyelid;
    public SpriteRenderer srRightEyelid;


    // Use this for initialization
    void Start () {
        Invoke("StartBlink", Random.Range(1f, 5f));
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter2D(Collider2D other) {
        if(other.tag == "Player") {
            other.SendMessageUpwards("Kill");
        }
    }

    void StartBlink() {
        // Eyelids are shown for 0.2 seconds; if either reference is missing, this checks again
        // every 0.2 seconds.
        if(srLeftEyelid != null && srRightEyelid != null) {
            srLeftEyelid.enabled = true;
            srRightEyelid.enabled = true;
            Invoke("StopBlink", 0.2f);
        }
        else {
            Invoke("StartBlink", 0.2f);
        }
    }

    void StopBlink() {
        srLeftEyelid.enabled = false;
        srRightEyelid.enabled = false;

        // The next blink comes after a random pause of 0.5 to 10 seconds.
        Invoke("StartBlink", Random.Range(0.5f, 10f));
    }
}
