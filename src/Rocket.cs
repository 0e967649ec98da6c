/*
 * Controls a rocket's particle effect. Starting the effect stops and replays the particle system
 * so it begins fresh, and emission can be switched off separately.
 */
using UnityEngine;

public class Rocket : MonoBehaviour {

	public ParticleSystem ps;

	private void Start() {

	}
	
	private void FixedUpdate() {

	}

	public void StartEmission() {
		ps.Stop();
		ps.Play();
		ps.enableEmission = true;
	}
	public void StopEmission() {
		ps.enableEmission = false;
	}

}
