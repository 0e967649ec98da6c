/*
 * Slides a light in local space against the player's horizontal movement, wraps it to the right
 * when it passes -100, and enlarges it slightly as the camera zooms.
 */
using UnityEngine;

public class ParticleLightScroller : MonoBehaviour {
    public Transform player;
    private float lastCameraX;

    public float speed = 0.2f;
    public DynamicCamera cam;

    private float originalScaleX;
    private float originalScaleY;

    

    // Use this for initialization
    void Start () {
        originalScaleX = transform.localScale.x;
        originalScaleY = transform.localScale.y;
        lastCameraX = player.position.x;
    }
	
	// Update is called once per frame
	void Update () {
        // If the player moved +10 since the last frame and speed is 0.2, the light moves -2.
        float moveX = (lastCameraX - player.position.x) * speed;

        float newX = transform.localPosition.x + moveX;
        if(newX < -100f)
        {
            // Integer arguments select the integer overload, so the new x is a whole number from
            // 120 to 159.
            newX = Random.Range(120, 160);
        }

        // InverseLerp clamps to 0..1, so each axis scales between its original size at minZoom and
        // 1.05 times that size at maxZoom.
        transform.localScale = new Vector3(originalScaleX + (originalScaleX / 20f) * Mathf.InverseLerp(cam.minZoom, cam.maxZoom, cam.currentZoom), originalScaleY + (originalScaleY / 20f) * Mathf.InverseLerp(cam.minZoom, cam.maxZoom, cam.currentZoom), transform.localScale.z);
        transform.localPosition = new Vector3(newX, transform.localPosition.y, transform.localPosition.z);

        lastCameraX = player.position.x;
    }
}
