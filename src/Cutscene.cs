/*
 * Provides cutscene steps that start the fish's "cough" animation, emit cloud particles with thud
 * or jump sounds at the fish's position and play a whistle there. Destroy hands off to the end
 * canvas and removes this object.
 */
using UnityEngine;

public class Cutscene : MonoBehaviour {
		public EndCanvas canvas;
		public GameObject fish;
		public ParticleSystem clouds;
		public ParticleSystem jumpClouds;
		public AudioClip thud;
		public AudioClip whistle;
		public AudioClip jump;
		// Use this for initialization
		void Start () {
		}
		// Update is called once per frame
		void Update () {
	
		}
		public void TriggerFishAnim()
		{
				fish.GetComponent<Animator> ().SetBool ("cough", true);
		}
		public void EmitClouds()
		{
				clouds.Emit (10);
				AudioSource.PlayClipAtPoint (thud, fish.transform.position, 0.75f);
		}
		public void EmitJumpClouds()
		{
				jumpClouds.Emit (5);
				AudioSource.PlayClipAtPoint (jump, fish.transform.position, 0.4f);
		}
		public void playWhistle()
		{
				AudioSource.PlayClipAtPoint (whistle, fish.transform.position, 0.75f);
		}
        public void Destroy()
        {
            // The first DisplayNextText call shows entry 0 at zero opacity, and setting started
            // lets EndCanvas.FixedUpdate fade it in.
            canvas.DisplayNextText();
            canvas.started = true;
            Destroy(gameObject);
        }
}
