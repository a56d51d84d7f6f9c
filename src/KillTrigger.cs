/*
 * Hazard zone: any Player or Player2 tagged collider entering it calls Die on the CrabMove under
 * the Player object, which opens the death menu.
 */
using UnityEngine;

public class KillTrigger : MonoBehaviour
{
    Transform player;


    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player" || col.tag == "Player2")
        {
            player.GetComponentInChildren<CrabMove>().Die();
        }
    }
}
