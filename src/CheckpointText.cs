/*
 * Sets the assigned label to "New Highscore!" when the loaded level is "Endless" and otherwise
 * leaves its text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckpointText : MonoBehaviour
{
		public Text checkpointText;
		// Use this for initialization
		
		void Start ()
		{
				if (Application.loadedLevelName == "Endless") {
						checkpointText.text = "New Highscore!";
				}
	
		}

		void Update ()
		{
	
		}
}
