using UnityEngine;

public class ShockTrigger : MonoBehaviour {

    public ShowHideReciever sh;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter2D(Collider2D other) {
        if (!sh.isHidden) {
            ShockReciever sr = other.GetComponentInParent<ShockReciever>();
            if (sr != null && !other.isTrigger && !sr.isShocked) {
                SendMessageUpwards("StartShock");
                sr.ApplyShock();
            }
        }
    }
}
