/*
 * Kills the player once they have stayed inside this trigger for radKillDelay seconds. Entering
 * stamps the time, and each stay step compares against that stamp. For example, entering at 10 s
 * with a delay of 3 sends Kill on every stay step from 13 s onward.
 */
using UnityEngine;

public class Radiation : MonoBehaviour
{

    private float radEnteredTimeStamp;

    public float radKillDelay = 3;

    void Start()
    {
    }

    void Update()
    {

    }

    void OnTriggerStay2D(Collider2D other)
    {
        if(other.tag == "Player"){
            if (Time.time >= (radEnteredTimeStamp + radKillDelay))
            {
                other.SendMessageUpwards("Kill");
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            radEnteredTimeStamp = Time.time;
        }
    }
}
