/*
 * Moves a background object by the camera's movement since InitCamera, scaled by Xspeed and
 * Yspeed, and destroys the object once it is 200 units past the left edge of the view.
 */
using UnityEngine;

public class ParallaxScroller : MonoBehaviour
{
    public Transform parallaxCamera;                            // Parallax background doesn't work if no camera is assigned.

    public float Xspeed = 0f;
    public float Yspeed = 0f; 

    private float camHalfHeight;
    private float camHalfWidth;

    private float xInitial;
    private float yInitial;

    private float xCameraInitial;
    private float yCameraInitial;

    private float xPos;
    private float yPos;

    // Use this for initialization
    void Start()
    {
        // Start always replaces any inspector-assigned camera with the main camera.
        parallaxCamera = Camera.main.transform;

        camHalfHeight = Camera.main.orthographicSize;
        // For an orthographic camera, half the visible width is the aspect ratio times
        // orthographicSize.
        camHalfWidth = Camera.main.aspect * camHalfHeight;

        InitCamera();
    }

    public void InitCamera()
    {
        xInitial = this.transform.position.x;
        yInitial = this.transform.position.y;

        xCameraInitial = parallaxCamera.position.x;
        yCameraInitial = parallaxCamera.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        // For example, with Xspeed 0.5 and the camera 10 units right of its start, the object sits
        // 5 units right of its own start; vertical camera movement is applied inverted.
        transform.position = new Vector3(xInitial + (parallaxCamera.position.x - xCameraInitial) * Xspeed, yInitial - (parallaxCamera.position.y - yCameraInitial) * Yspeed, transform.position.z);
        
        // The left edge of the view is camera x minus half the width.
        if(transform.position.x < parallaxCamera.position.x - camHalfWidth - 200f)
        {
            Destroy(gameObject);
        }
    }
}
