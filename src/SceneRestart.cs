/*
 * Maps keyboard keys to game controls every frame. Escape pauses the game, or quits if it is
 * already paused or panels are shown. R resets the score and reloads the scene, P pauses, C opens
 * the checkpoint screen and F toggles fullscreen.
 */
using UnityEngine;

public class SceneRestart : MonoBehaviour {

	public float minSwipeDistY; 
	public float minSwipeDistX;
    public Score score;
    public GameStateControl gsc;
    public GUIEvents gui;

    Vector2 startPos;

    bool paused;

	// Use this for initialization
	void Start () {
       
	}
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (gui.paused || gui.panelsDisplayed)
            {
                Application.Quit();
            }
            else
            {
                gui.pauseGame();
            }
        }

		if( Input.GetKeyDown(KeyCode.R)) {
         
            Reset();
		}

        if (Input.GetKeyDown(KeyCode.P))
        {
            gui.pauseGame();
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            gui.DisplayCheckpointGUI();
        }

        if (Input.GetKeyDown(KeyCode.F))
        {
            GoFullscreen();
        }
	}

    void Reset()
    {
        // The score is cleared before the scene reload begins.
        score.Reset();
        Restart();
    }

    public void GoFullscreen()
    {
        Screen.fullScreen = !Screen.fullScreen;
    }

    void Restart()
    {
		// Time.timeScale persists across scene loads, so it is reset first in case the game was
		// paused.
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevelName);
    }

    void Exit()
    {
        Application.Quit();
    }

    void SceneSwitch()
    {
        Time.timeScale = 1;
        Application.LoadLevel("SceneChanger");
    }

}
