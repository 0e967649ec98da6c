/*
 * Plays an eel's electric discharge. StartShock records the time, plays the sound, tells each
 * direct child to start its particles, and starts a flicker loop. The loop sends ShockOn and
 * ShockOff to the children every 0.1 seconds until ShockFXDuration has passed. shockFXActive marks
 * the running loop, and EelHead reads it.
 */
using UnityEngine;

public class EelMain : MonoBehaviour
{

	[Header ("Audio clips")]
	public AudioClip discharge;
	private AudioSource auSo;
	/// <summary>
	/// Calling StartShock again resets this time, which makes a running flicker loop last longer.
	/// </summary>
	private float shockStartedTimeStamp;
	public bool shockFXActive;
	public float ShockFXDuration =5f;

	// Use this for initialization
	void Start ()
	{
		shockFXActive = false;
		auSo = GetComponent<AudioSource> ();

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void StartShock ()
	{
		shockStartedTimeStamp = Time.time;
		if (auSo != null) {
			auSo.PlayOneShot (discharge);
		} else
			auSo = GetComponent<AudioSource> ();
		EnablePS ();
		// The flag keeps a second flicker loop from starting while one is already running.
		if (!shockFXActive)
			EnableShock ();
	}

	void EnableShock ()
	{
		shockFXActive = true;
		EnableShockSprites ();
		Invoke ("DisableShock", 0.1f);
	}

	void DisableShock ()
	{
		DisableShockSprites ();
		// Each on/off cycle takes 0.2 s, so the default 5 s gives about 25 flickers before the
		// flag clears.
		if (Time.time <= shockStartedTimeStamp + ShockFXDuration)
			Invoke ("EnableShock", 0.1f);
		else {
			shockFXActive = false;
		}
	}

	void EnablePS ()
	{
		foreach (Transform child in transform) {
			child.SendMessage ("StartPS");
		}
	}

	void EnableShockSprites ()
	{
		foreach (Transform child in transform) {
			child.SendMessage ("ShockOn");
		}


	}

	void DisableShockSprites ()
	{
		foreach (Transform child in transform) {
			child.SendMessage ("ShockOff");

		}

	}
}
