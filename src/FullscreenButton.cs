/*
 * Toggles the application's fullscreen state each time the Button on this GameObject is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class FullscreenButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		gameObject.GetComponent<Button>().onClick.AddListener(() => { OnClick(); });
	 }

    void Update()
    {

    }

    void OnClick()
    {
        Screen.fullScreen = !Screen.fullScreen;
    }
}
