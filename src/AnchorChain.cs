/*
 * Keeps a chain link on a hinge and fades its sprite out once MineExploded has been called.
 */
using UnityEngine;

public class AnchorChain : MonoBehaviour {

	public HingeJoint2D hj;
	public GameObject parent;
	public bool connectedToFloor;
	private SpriteRenderer sr;
	private bool decay = false;
	private float currentAlpha = 1;

	void Start () {
		sr = GetComponent<SpriteRenderer>();
		
		if(connectedToFloor)
		{
			// Anchors the hinge to the world point two units along the link's negative local x
			// axis; OnEnable repeats this so a re-enabled link is anchored at its current place.
			hj.connectedAnchor = transform.TransformPoint(-2, 0, 0);
		}
	}

	void OnEnable () {
		if(connectedToFloor)
		{
			hj.connectedAnchor = transform.TransformPoint(-2, 0, 0);
		}
	}

	public void MineExploded()
	{
		decay = true;
	}

	void FixedUpdate()
	{
		if(decay)
		{
			if(currentAlpha > 0)
			{
				// Alpha falls 0.01 per physics step, so a full fade takes 100 steps and then stays
				// at 0.
				currentAlpha = Mathf.Max(0, currentAlpha - 0.01f);
			}
			
			if(sr!=null)
			{
				sr.material.SetColor("_Color", new Color(sr.material.color.r, sr.material.color.g, sr.material.color.b, currentAlpha));
			}
		}
	}
}
