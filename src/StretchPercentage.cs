/*
 * Shows stretchPercentage as text, for example "42 %". While the value is positive and
 * displayStretch is set, the label fades in by alphaGain per physics step; otherwise it fades out
 * by alphaLoss. Alpha stays within 0..1 and is applied on every step.
 */
using UnityEngine;

public class StretchPercentage : MonoBehaviour {
  public Transform parent;
  public int stretchPercentage;
  public float alphaGain;
  public float alphaLoss;
  public bool displayStretch;

  float currentAlpha;

  UnityEngine.UI.Text tx;

  /////////////////////
  // The Start function is called before the first frame update
  //
  void Start() {
    GetComponent<CanvasRenderer>().SetAlpha(0);
    tx = GetComponent<UnityEngine.UI.Text>();
  }

  /////////////////////
  // The FixedUpdate function is called every fixed framerate frame, if the MonoBehaviour is enabled.
  //
  void FixedUpdate() {
    if(stretchPercentage > 0 && displayStretch) {
      // The text is only rewritten while it is being shown, so during a fade-out the last value
      // stays visible.
      tx.text = stretchPercentage.ToString() + " %";

      if(currentAlpha < 1f) {
        currentAlpha = Mathf.Min(1f, currentAlpha + alphaGain);
      }
    }
    else {
      currentAlpha = Mathf.Max(0f, currentAlpha - alphaLoss);
    }

    GetComponent<CanvasRenderer>().SetAlpha(currentAlpha);
  }
}
