using UnityEngine;

public class Spike : MonoBehaviour {

    public ParticleSystem ps;

    // Use this for initialization
    void Start () {
        Invoke("EmitParticle", Random.Range(0.5f, 6f));
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void EmitParticle() {
        if (ps != null) {
            ps.Emit(1);
            Invoke("EmitParticle", Random.Range(5f, 20f));
        }
    }
}
