/*
 * Hides or shows every child sprite and turns the Animator off and on with them; isHidden records
 * the state, and ShockTrigger reads it.
 */
using UnityEngine;

public class ShowHideReciever : MonoBehaviour {

    public bool isHidden;

    public SpriteRenderer[] EnableExceptions;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Disables every child sprite, including those listed in EnableExceptions.
    /// </summary>
    void HideSprites() {
        if (GetComponent<Animator>() != null) {
            GetComponent<Animator>().enabled = false;
        }
        foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>())
        {
            sr.enabled = false;
        }
        isHidden = true;
    }

    void ShowSprites() {
        foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>()) {
            bool isExcepted = false;
            // Linear search, so each sprite is compared against the whole exception list; listed
            // sprites stay disabled when shown.
            for (int i = 0; i <= EnableExceptions.Length - 1; i++) {
                if (EnableExceptions[i] == sr) {
                    isExcepted = true;
                }
            }
            if (!isExcepted) {
                sr.enabled = true;
            }
        }
        if (GetComponent<Animator>() != null) {
            GetComponent<Animator>().enabled = true;
        }
        isHidden = false;
    }
}
