/*
 * Scrolls a background texture with the player's x position and enlarges the quad as the
 * DynamicCamera zooms out; speed sets both the scroll rate and the extra scale.
 */
using UnityEngine;

public class BackgroundScroller : MonoBehaviour {

	public float speed;
	public Transform player;
	public int sortingOrder;
	float originalScaleX;
	float originalScaleY;
	float pos;
	public DynamicCamera cam;
	
	void Start()
	{
		
		GetComponent<MeshRenderer>().sortingLayerName = "Background";
		GetComponent<MeshRenderer>().sortingOrder = sortingOrder;
		originalScaleX = transform.localScale.x;
		originalScaleY = transform.localScale.y;
		
	}
	
	void Update()
	{
		
		
		if (cam!=null) {
			// For example, x 300 at speed 0.005 gives an offset of 1.5, which is shifted down to
			// 0.5.
			pos = player.position.x * speed;
			if (pos > 1) {
				pos--;
			}
		
			// At minZoom the scale is the original; at maxZoom it is the original × (2.5 + speed),
			// so a speed of 0.5 triples it.
			transform.localScale = new Vector3 (originalScaleX + (originalScaleX*(1.5f + speed) * Mathf.InverseLerp (cam.minZoom, cam.maxZoom, cam.currentZoom)), originalScaleY + (originalScaleY*(1.5f + speed) * Mathf.InverseLerp (cam.minZoom, cam.maxZoom, cam.currentZoom)), transform.localScale.z);
			GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2 (pos, 0);
		}
		
	}
	
}
