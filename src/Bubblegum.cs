/*
 * Outside the "Pachinko" level, grows this object from zero scale by 0.05 per fixed update until
 * it reaches 3, then emits one particle, resets to zero and regrows after a random 8 to 15 seconds
 * (the first time after 3 to 5). Growth runs only while the Player-tagged object's FlingMovement
 * is not dead.
 */
using UnityEngine;

public class Bubblegum : MonoBehaviour {
	public ParticleSystem ps;
	private FlingMovement flMov;
	private float currentFlate;
	private bool inflate;
	void Start () {
		if (Application.loadedLevelName != "Pachinko")
		{
		GameObject[] ps=GameObject.FindGameObjectsWithTag("Player");
			foreach (GameObject p in ps)
			{
				if(p.GetComponent<FlingMovement>()!=null)
				{
					flMov= p.GetComponent<FlingMovement>();
				}
			}
		GetComponent<Transform>().localScale= new Vector3(0,0,0);
		Invoke("StartInflation",Random.Range (3f, 5f));
		}
	}

	void FixedUpdate () {
		if (inflate && (currentFlate < 3f) && flMov.isDead==false) {
			currentFlate=currentFlate+0.05f;
			GetComponent<Transform>().localScale= new Vector3(currentFlate,currentFlate,0);
		} else if(inflate)
		{
			ps.Emit(1);
			currentFlate=0;
			inflate=false;
			GetComponent<Transform>().localScale= new Vector3(currentFlate,currentFlate,0);
			Invoke("StartInflation",Random.Range (8f, 15f));
		}
	}
	void StartInflation()
	{
		// If the player is dead, inflate stays false and no new Invoke is scheduled, so the cycle
		// stops.
		if (flMov.isDead == false) {
						inflate = true;
				}
	}
}
