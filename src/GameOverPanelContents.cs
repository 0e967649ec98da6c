/*
 * Reveals the polaroid on the game-over panel by setting the Animator's showPolaroid bool and
 * playing polaroidSound at the main camera's position at volume 0.75.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanelContents : MonoBehaviour {
  public AudioClip polaroidSound;

  /////////////////////
  // The Start function is called before the first frame update
  //
  void Start() {}

  /////////////////////
  // The Update function is called every frame
  //
  void Update() {}

  /////////////////////
  // Show polaroid image UI
  //
  public void ShowPolaroid() {
    // The bool is only ever set here, never cleared, so the polaroid stays shown.
    GetComponent<Animator>().SetBool("showPolaroid", true);
    AudioSource.PlayClipAtPoint(polaroidSound, Camera.main.transform.position, 0.75f);
  }
}
