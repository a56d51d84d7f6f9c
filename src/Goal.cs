/*
 * When a Player or Player2 tagged collider touches it, tells the PauseAndRespawn on the
 * Respawn-tagged object to pause and show the goal menu.
 */
using UnityEngine;

public class Goal : MonoBehaviour
{
    PauseAndRespawn pauseAndRespawn;

    // Start is called before the first frame update
    void Start()
    {
        pauseAndRespawn = GameObject.FindGameObjectWithTag("Respawn").GetComponent<PauseAndRespawn>();
    }

    void OnTriggerEnter2D (Collider2D col)
    {
        if(col.tag == "Player" || col.tag == "Player2")
        {
            pauseAndRespawn.Goal();
        }
    }
}
