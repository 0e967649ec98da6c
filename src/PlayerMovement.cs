/*
 * Drives a CharacterController forward along its local x at a fixed speed and steers along local z
 * with the Vertical axis. The Jump button or any touch sets an upward speed, and gravity is
 * applied each frame. The camera follows 10 units above the player.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public Camera playerCamera;

    public float speed = 12f;
    public float jumpSpeed = 8f;
    public float gravity = 20f;

    private Vector3 moveDirection = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        if (playerCamera == null)
        {
            playerCamera = Camera.main;
        }

        playerCamera.transparencySortMode = TransparencySortMode.Orthographic;
    }

    // Update is called once per frame
    void Update()
    {
        //Moving fish along X axis with speed
        CharacterController controller = GetComponent<CharacterController>();
        // Keeps the previous vertical speed unless grounded, where it resets to 0.
        float verticalSpeed = controller.isGrounded ? 0f : moveDirection.y;
        // The x component is fixed at 1, so the player always moves forward.
        moveDirection = new Vector3(1, 0 , Input.GetAxis("Vertical"));
        moveDirection = transform.TransformDirection(moveDirection);

        moveDirection *= speed;
        // Restores the vertical speed after scaling, so `speed` does not affect it.
        moveDirection.y = verticalSpeed;

        if (Input.GetButton("Jump"))
        {
            moveDirection.y = jumpSpeed;

        }
        // Any touch counts as holding jump, resetting the upward speed every frame while held.
        if (Input.touchCount > 0)
        {
            moveDirection.y = jumpSpeed;
            
        }

        // With gravity 20 and a 0.02 s frame, the vertical speed drops by 0.4 per frame.
        moveDirection.y -= gravity * Time.smoothDeltaTime;
        
        controller.Move(moveDirection * Time.smoothDeltaTime);

        // The camera keeps its own z while tracking the player's x and y.
        playerCamera.transform.position = new Vector3(transform.position.x, transform.position.y + 10f, playerCamera.transform.position.z);
    }
}
