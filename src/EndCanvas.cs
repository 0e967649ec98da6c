/*
 * Shows a list of strings one at a time, switching every 5 seconds and loading "Main" once the
 * list runs out. While started is set, each entry fades in from transparent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class EndCanvas : MonoBehaviour {

		public Text displayText;
		public List<string> Texts;
		public int textIndex=-1;
		public float currentOpacity;
		public bool started;

		// Use this for initialization
		void Start () {

		
		}
	
		void FixedUpdate () {
				if(started)
				{
                    if (currentOpacity<1f)
                    {
                        // At 0.01 per fixed step, full opacity is reached after 100 steps, and Min
                        // stops it from passing 1.
                        currentOpacity = Mathf.Min(1f, currentOpacity + 0.01f);
                    }

					displayText.color=new Color(displayText.color.r,displayText.color.g,displayText.color.b,currentOpacity);
				}
		}

		public void DisplayNextText()
		{
			// textIndex starts at -1, so the first call shows Texts[0]; with 3 entries the fourth
			// call reaches index 3 and loads "Main".
			textIndex++;
			if (textIndex < Texts.Count)
			{
				currentOpacity=0;
				displayText.color=new Color(displayText.color.r,displayText.color.g,displayText.color.b,currentOpacity);
				displayText.text= Texts[textIndex];
				Invoke("DisplayNextText",5);
			}
			else
			{
				Application.LoadLevel("Main");
			}
		}
}
