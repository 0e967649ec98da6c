/*
 * Plays one-shot voice clips at the main camera's position at volume 0.75, one method per clip,
 * and throws a freshly spawned weight. PlayHuh also clears the "cough" animator flag that
 * Cutscene.TriggerFishAnim sets, ending that animation state.
 */
using UnityEngine;

public class CutsceneFish : MonoBehaviour {
		public AudioClip gasp1;
		public AudioClip gasp2;
		public AudioClip gasp3;
		public AudioClip sneeze;
		public AudioClip hmm;
		public AudioClip huh;
		public GameObject weight; 
		public Transform weightPosition;
		// Use this for initialization
		void Start () {
	
		}
	
		// Update is called once per frame
		void Update () {
	
		}
		public void PlayGasp1()
		{
				AudioSource.PlayClipAtPoint (gasp1, Camera.main.transform.position, 0.75f);
		}
		public void PlayGasp2()
		{
				AudioSource.PlayClipAtPoint (gasp2, Camera.main.transform.position, 0.75f);
		}
		public void PlayGasp3()
		{
				AudioSource.PlayClipAtPoint (gasp3, Camera.main.transform.position, 0.75f);
		}
		public void PlaySneeze()
		{
				AudioSource.PlayClipAtPoint (sneeze, Camera.main.transform.position, 0.75f);
		}
		public void PlayHmm()
		{
				AudioSource.PlayClipAtPoint (hmm, Camera.main.transform.position, 0.75f);
		}
		public void PlayHuh()
		{
				GetComponent<Animator> ().SetBool ("cough", false);
				AudioSource.PlayClipAtPoint (huh, Camera.main.transform.position, 0.75f);
				
		}
		public void SpawnWeight()
		{
				// The weight prefab must carry a Rigidbody2D, because the cast result is used
				// directly for the physics calls below.
				GameObject weightRef = Instantiate(weight,weightPosition.position,new Quaternion()) as GameObject;
				// A force of (600, 1000) pushes the copy right and upward, while the torque of 10
				// starts it spinning.
				weightRef.GetComponent<Rigidbody2D>().AddForce(new Vector2(600f,1000f));
				weightRef.GetComponent<Rigidbody2D>().AddTorque(10);
		}
}
