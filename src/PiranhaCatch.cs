/*
 * Acts as a trigger that captures a player who is alive and not hidden. It tells its parent
 * Catched, sends Kill to the player, and damps the player's rigidbody. After that it pulls the
 * player in and shrinks it each physics step. Once the player is within 1 unit, it hides the
 * player's sprites and sends CloseMouth upwards.
 */
using UnityEngine;

public class PiranhaCatch : MonoBehaviour
{
    private bool catched = false;

    private GameObject capturedPlayer;

    private float playerScale;

    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {
        if (catched && capturedPlayer != null)
        {
            float distance = Vector2.Distance(capturedPlayer.transform.position, transform.position);
            if (distance > 1f)
            {
                capturedPlayer.GetComponent<Rigidbody2D>().gravityScale = 0f;
                // Velocity is five times the remaining offset, so the pull slows down as the
                // player gets close.
                capturedPlayer.GetComponent<Rigidbody2D>().velocity = (transform.position - capturedPlayer.transform.position) * 5f;
                // Lerp clamps its t value: at distance 5 or more the player keeps its original
                // scale, and at 2.5 it is halfway between 0.3 and the original.
                float newScale = Mathf.Lerp(0.3f, playerScale, distance / 5f);
                capturedPlayer.transform.localScale = new Vector3(newScale, newScale, capturedPlayer.transform.localScale.z);
            }
            else
            {
                // Both messages repeat each physics step while the player stays within 1 unit.
                capturedPlayer.SendMessage("HideSprites");
                SendMessageUpwards("CloseMouth");

            }
        }
    }


    void OnTriggerEnter2D(Collider2D other)
    {
        // GetComponentInParent must find FlingMovement and ShowHideReciever on the player, or
        // these property reads fail.
        if (other.tag == "Player" && !catched && !other.GetComponentInParent<FlingMovement>().isDead && !other.GetComponentInParent<ShowHideReciever>().isHidden)
        {
            catched = true;
            SendMessageUpwards("Catched");
            other.SendMessageUpwards("Kill");

            // Treats the collider's parent object as the player root, whose rigidbody and trail
            // are changed below.
            capturedPlayer = other.transform.parent.gameObject;

            playerScale = capturedPlayer.transform.localScale.x;
            
            capturedPlayer.GetComponent<Rigidbody2D>().velocity = new Vector3();
            capturedPlayer.GetComponent<Rigidbody2D>().angularVelocity = 0f;

            capturedPlayer.GetComponent<Rigidbody2D>().gravityScale = 0f;
            capturedPlayer.GetComponent<Rigidbody2D>().drag = 5f;
            capturedPlayer.GetComponent<Rigidbody2D>().mass = 0.01f;


            capturedPlayer.GetComponent<TrailRenderer>().enabled = false;
        }
        
    }
}
