/*
 * Rotates and tints a UI ring while the FlingMovement reports a drag. It fades from clear to
 * highlightColor over fadeInTime, then eases to regularColor over fadeRegularTime. On release it
 * fades to clear over fadeOutTime. FixedUpdate detects changes in dragStarted by comparing it with
 * touchStarted. The invoked HighlightReached and StopFadeOut end the timed phases, and
 * stateChangeTimeStamp restarts at each phase change.
 */
using UnityEngine;

public class TouchIndicator : MonoBehaviour {
  public FlingMovement flmov;
  public Color highlightColor;
  public Color regularColor;
  public float fadeInTime;
  public float fadeRegularTime;
  public float fadeOutTime;

  Color fadeOutColor;
  float stateChangeTimeStamp;
  bool fadeOut;
  bool touchStarted;
  bool highlightReached;

  // Use this for initialization
  void Start() {

  }

  // FixedUpdate is called every fixed framerate frame
  void FixedUpdate() {
    if(flmov.dragStarted && !touchStarted) {
      touchStarted = true;
      fadeOut = false;
      highlightReached = false;
      stateChangeTimeStamp = Time.time;

      // If the drag ends before this fires, HighlightReached sees touchStarted as false and does
      // nothing.
      Invoke("HighlightReached", fadeInTime);
    }
    else if(!flmov.dragStarted && touchStarted) {
      touchStarted = false;
      highlightReached = false;
      fadeOut = true;
      stateChangeTimeStamp = Time.time;
      // The colour read at the moment of release becomes the starting colour of the fade-out.
      fadeOutColor = GetComponent<UnityEngine.UI.Image>().color;
      // InverseLerp reaches 1 at fadeOutTime, so the extra 0.1 s lets the last lerp step land on
      // clear before fadeOut is cleared.
      CancelInvoke("StopFadeOut");
      Invoke("StopFadeOut", fadeOutTime + 0.1f);
    }

    if(touchStarted) {
      // The ring turns two degrees per physics step while it is held.
      transform.Rotate(0f, 0f, 2f);
    }
    if(touchStarted && !highlightReached) {
      GetComponent<UnityEngine.UI.Image>().color = Color.Lerp(Color.clear, highlightColor, Mathf.InverseLerp(0f, fadeInTime, Time.time - stateChangeTimeStamp));
    }
    if(touchStarted && highlightReached) {
      GetComponent<UnityEngine.UI.Image>().color = Color.Lerp(highlightColor, regularColor, Mathf.InverseLerp(0f, fadeRegularTime, Time.time - stateChangeTimeStamp));
    }
    if(!touchStarted && fadeOut) {
      GetComponent<UnityEngine.UI.Image>().color = Color.Lerp(fadeOutColor, Color.clear, Mathf.InverseLerp(0f, fadeOutTime, Time.time - stateChangeTimeStamp));
    }
  }

  void HighlightReached() {
    if(touchStarted) {
      highlightReached = true;
      stateChangeTimeStamp = Time.time;
    }
  }

  void StopFadeOut() {
    if(fadeOut) {
      fadeOut = false;
    }
  }
}
