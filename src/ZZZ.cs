/*
 * Makes a sleep symbol fade in, drift upward under a random force, sway sideways at random
 * intervals and fade out. Reset starts a cycle: alpha goes to 0, blending in begins, a random
 * upSpeed is picked and the Sway loop starts. FixedUpdate raises alpha by 0.05 per step up to 1
 * and then lowers it by 0.01 per step, pushing upward only while the symbol is visible. Hide makes
 * it invisible at once.
 */
using UnityEngine;

public class ZZZ : MonoBehaviour {

  public float swayMin = 0.2f;
  public float swayMax = 0.6f;

  float currentAlpha;
  float upSpeed;
  SpriteRenderer sr;
  bool blendIn;
  Transform originalTransform;

  /////////////////////
  // The Start function is called before the first frame update
  //
  void Start() {
    sr = GetComponent<SpriteRenderer>();
  }

  /////////////////////
  // The FixedUpdate function is called every fixed framerate frame, if the MonoBehaviour is enabled.
  //
  void FixedUpdate() {
    if(blendIn) {
      if(currentAlpha < 1f) {
        currentAlpha = Mathf.Min(1f, currentAlpha + 0.05f);
      }
      else {
        blendIn = false;
      }
    }
    else if(currentAlpha > 0) {
      // Fading in takes 20 steps, and fading out from 1 takes 100 steps.
      currentAlpha = Mathf.Max(0, currentAlpha - 0.01f);
    }

    if(currentAlpha > 0) {
      transform.GetComponent<Rigidbody2D>().AddForce(Vector2.up * upSpeed);
    }

    sr.material.SetColor("_Color", new Color(sr.material.color.r,
      sr.material.color.g,
      sr.material.color.b,
      currentAlpha));
  }

  /////////////////////
  // Called when this object respawns
  //
  void Reset() {
    currentAlpha = 0f;
    blendIn = true;
    // Sway re-invokes itself, so once it starts it keeps pushing even while the symbol is
    // invisible.
    Invoke("Sway", Random.Range(swayMin, swayMax));
    upSpeed = Random.Range(0.5f, 5f);
  }

  /////////////////////
  // Hide this object
  //
  void Hide() {
    currentAlpha = 0f;
    blendIn = false;
  }

  /////////////////////
  // Add left and right sway
  //
  void Sway() {
    // Each sway is a random sideways push of up to 30 in either direction.
    transform.GetComponent<Rigidbody2D>().AddForce(Vector2.right * Random.Range(-30f, 30f));
    Invoke("Sway", Random.Range(swayMin, swayMax));
  }
}
