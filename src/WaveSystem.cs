using UnityEngine;

/// <summary>
/// Spawns a wave ahead of the player every intervalVar + intervalBase seconds, since
/// intervalVarFactor stays 1.
/// </summary>
public class WaveSystem : MonoBehaviour
{
    Transform player;
    public GameObject wave;

    public float intervalBase;
    public float intervalVar;
    float intervalVarFactor = 1;
    public float spawnDistance;
    public float lastTime;


    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        lastTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // With base 5, var 2 and lastTime 10, the next wave spawns after time 17.
        if (intervalVar * intervalVarFactor + intervalBase + lastTime < Time.time)
        {
            // Spawned spawnDistance to the right at the player's height, at z 0.
            Instantiate(wave, new Vector3(player.position.x + spawnDistance, 
                player.position.y, 0), Quaternion.identity);
            lastTime = Time.time;
            
        }
    }
}
