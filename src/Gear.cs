/*
 * Spins transformToRotate about its z axis by turningSpeed degrees on each physics step. The
 * object being rotated can be different from the one carrying this script.
 */
using UnityEngine;

public class Gear : MonoBehaviour {
  public Transform transformToRotate;
  public float turningSpeed = 0.1f;

  /////////////////////
  // The Start function is called before the first frame update
  //
  void Start() {}

  /////////////////////
  // The FixedUpdate function is called every fixed framerate frame, if the MonoBehaviour is enabled.
  //
  void FixedUpdate() {
    // With the default of 0.1 and Unity's default 50 fixed steps per second, this turns 5 degrees
    // per second.
    transformToRotate.Rotate(0, 0, turningSpeed);
  }
}
