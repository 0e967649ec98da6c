/*
 * Keeps thrown trash for five seconds and plays a random impact sound on hard bumps. After that it
 * disables its collider, fades the sprite material's alpha by 0.02 per physics step and then
 * destroys itself.
 */
using UnityEngine;

public class Trash : MonoBehaviour {
  [Header("Audio clips")]
  public AudioClip impact1;
  public AudioClip impact2;
  public AudioClip impact3;

  SpriteRenderer sr;
  float currentAlpha = 1f;
  bool fadeOut;

  AudioSource auSo;

  /////////////////////
  // The Start function is called before the first frame update
  //
  void Start() {
    auSo = GetComponent<AudioSource>();

    sr = GetComponent<SpriteRenderer>();
    Invoke("FadeOut", 5f);
  }

  /////////////////////
  // The FixedUpdate function is called every fixed framerate frame, if the MonoBehaviour is enabled.
  //
  void FixedUpdate() {
    if(fadeOut) {
      if(currentAlpha > 0) {
        // Starting from 1, alpha reaches 0 after 50 steps, and the step after that destroys the
        // object.
        currentAlpha = Mathf.Max(0, currentAlpha - 0.02f);
        sr.material.SetColor("_Color", new Color(sr.material.color.r,
          sr.material.color.g,
          sr.material.color.b,
          currentAlpha));
      }
      else {
        Destroy(gameObject);
      }
    }
  }

  /////////////////////
  // Called when this object collides with another
  //
  void OnCollisionEnter2D(Collision2D coll) {
    if(coll.relativeVelocity.magnitude > 2f) {
      AudioClip audioClip;
      // The integer overload of Random.Range excludes its maximum, so this picks 1, 2 or 3 and the
      // default branch never runs.
      switch(Random.Range(1, 4)) {
        case 1:
          audioClip = impact1;
          break;
        case 2:
          audioClip = impact2;
          break;
        case 3:
          audioClip = impact3;
          break;
        default:
          audioClip = impact1;
          break;
      }
      // Volume grows with impact speed but stays within 0.01..0.1. A speed of 5 gives 0.05, and 10
      // or more gives 0.1. Speeds of 2 or less play nothing.
      auSo.PlayOneShot(audioClip, Mathf.Clamp(coll.relativeVelocity.magnitude / 100f, 0.01f, 0.1f));
    }
  }

  /////////////////////
  // Make this object fade out
  //
  void FadeOut() {
    fadeOut = true;
    // The CircleCollider2D is turned off before fading starts, so the trash stops colliding
    // through it.
    GetComponent<CircleCollider2D>().enabled = false;
  }
}
