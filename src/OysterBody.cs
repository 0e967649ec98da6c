using UnityEngine;

public class OysterBody : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void Spit()
	{
		SendMessageUpwards("SpitOut");
	}

	void Eat()
	{
		SendMessageUpwards("EatSprite");
	}

	void RemovePearl()
	{
		SendMessageUpwards("HidePearl");
	}

	void DisplayPearl()
	{
		SendMessageUpwards("ShowPearl");
	}

	void PresentRevealed()
	{
		SendMessageUpwards("ProcessPresent");
	}

	void PlayAudio()
	{
		SendMessageUpwards("PlayAudioClip");
	}



}
