/*
 * Animates a tutorial finger. It fades in while steering its tip toward the player's fish. On
 * reaching the fish it tilts, shows a trail, and half a second later swipes to a point 30 units
 * left of the tip. When it arrives there it fades out and destroys itself. Movement is set as the
 * Rigidbody2D velocity on every physics step. The sequence is driven by the flags fishTouched,
 * travellingToFinalTarget, finalTargetTouched and fadeOut, which the invoked FinalTarget and
 * FadeOut advance.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialFinger : MonoBehaviour {
  Transform fish;
  public Transform fingerTip;

  bool fishTouched;
  Vector3 target;
  float currentAlpha;
  SpriteRenderer sr;
  bool finalTargetTouched;
  bool travellingToFinalTarget;
  bool fadeOut;

  /////////////////////
  // The Start function is called before the first frame update
  //
  void Start() {
    sr = GetComponent<SpriteRenderer>();
    // currentAlpha starts at 0, so the finger is invisible when it appears.
    sr.material.SetColor("_Color", new Color(sr.material.color.r,
      sr.material.color.g,
      sr.material.color.b,
      currentAlpha));

    // The last object tagged Player is used as the fish.
    GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
    foreach(GameObject go in players) {
      fish = go.transform;
    }
  }

  /////////////////////
  // The FixedUpdate function is called every fixed framerate frame, if the MonoBehaviour is enabled.
  //
  void FixedUpdate() {
    if(!fishTouched) {
      // The target follows the fish until it is touched, and after that stays fixed.
      target = fish.transform.position;

      if(currentAlpha < 1f) {
        currentAlpha = Mathf.Min(1f, currentAlpha + 0.05f);
      }
      sr.material.SetColor("_Color", new Color(sr.material.color.r,
        sr.material.color.g,
        sr.material.color.b,
        currentAlpha));
    }

    float dist = Vector2.Distance(target, fingerTip.position);
    // Coming within one unit of the target counts as reaching it.
    if(dist < 1f) {
      if(!fishTouched) {
        fishTouched = true;
        transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        fingerTip.GetComponent<TrailRenderer>().time = 2f;
        fingerTip.GetComponent<TrailRenderer>().enabled = true;
        transform.Rotate(new Vector3(40f, 0f, 0f));

        Invoke("FinalTarget", 0.5f);
      }
      else if(travellingToFinalTarget && !finalTargetTouched) {
        finalTargetTouched = true;

        Invoke("FadeOut", 0.5f);
      }
    }

    if(!finalTargetTouched) {
      // Velocity points from the tip, not the pivot, toward the target. Speed is at least 60 and
      // grows with distance, so at a distance of 100 the speed is 100.
      transform.GetComponent<Rigidbody2D>().velocity = ((Vector2)(target - fingerTip.position).normalized) * Mathf.Max(60f, dist);
    }
    else if(fadeOut) {
      if(currentAlpha > 0) {
        // Alpha drops by 0.1 per step, so the fade takes ten steps.
        currentAlpha = Mathf.Max(0, currentAlpha - 0.1f);
      }
      sr.material.SetColor("_Color", new Color(sr.material.color.r,
        sr.material.color.g,
        sr.material.color.b,
        currentAlpha));

      if(currentAlpha <= 0f) {
        Destroy(gameObject);
      }
    }
  }

  /////////////////////
  // Make this object fade out
  //
  void FadeOut() {
    // The guard makes repeated calls harmless. If the final target has not been reached yet, the
    // call marks it reached so movement stops; otherwise it undoes the 40-degree tilt.
    if(!fadeOut) {
      if(!finalTargetTouched) {
        finalTargetTouched = true;
      }
      else {
        transform.Rotate(new Vector3(-40f, 0f, 0f));
      }
      fingerTip.GetComponent<TrailRenderer>().enabled = false;
      fadeOut = true;
    }
  }

  /////////////////////
  // Set a target for this object to move towards
  //
  void FinalTarget() {
    // The target is fixed 30 units left of where the tip is at the moment of this call.
    target = new Vector3(fingerTip.position.x - 30f, fingerTip.position.y, fingerTip.position.z);
    travellingToFinalTarget = true;
  }
}
