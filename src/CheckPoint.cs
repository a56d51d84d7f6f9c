/*
 * Marks a checkpoint as reached the first time a collider whose parent is tagged Player enters it.
 * On that first touch it opens its child animator and advances the shared respawn index in
 * PauseAndRespawn.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour
{
    PauseAndRespawn checkPointSystem;
    public bool claimed;


    // Start is called before the first frame update
    void Start()
    {
        checkPointSystem = FindObjectOfType<PauseAndRespawn>();
        if (claimed)
        {
            GetComponentInChildren<Animator>().SetBool("Open", true);
        }
    }
    void OnTriggerEnter2D (Collider2D col)
    {
        if (col.transform.parent != null)
        {
            if (col.transform.parent.tag == "Player" && !claimed)
            {
                claimed = true;
                GetComponentInChildren<Animator>().SetBool("Open", true);
                // The index grows by one per claim, so it tracks how many checkpoints have been
                // claimed and in what order, not which checkpoint this is.
                checkPointSystem.currentCheckPoint++;
            }
        }
    }
}
