using UnityEngine;

public class Goal : MonoBehaviour
{
    /// <summary>
    /// Found by the Respawn tag, so the PauseAndRespawn object must carry that tag.
    /// </summary>
    PauseAndRespawn goalGraffic;

    // Start is called before the first frame update
    void Start()
    {
        goalGraffic = GameObject.FindGameObjectWithTag("Respawn").GetComponent<PauseAndRespawn>();
    }

    void OnTriggerEnter2D (Collider2D col)
    {
        if(col.tag == "Player" || col.tag == "Player2")
        {
            goalGraffic.Goal();
        }
    }
}
