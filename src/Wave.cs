using UnityEngine;

/// <summary>
/// Moves left by speed each frame, so its pace depends on frame rate.
/// </summary>
public class Wave : MonoBehaviour
{
    public Vector2 waveStrength;
    public Vector2 waveStrengthBase;
    public float speed;
    public float deSpawn;
    Transform player;


    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();

    }

    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(transform.position.x - speed,
            transform.position.y,
            transform.position.z);
        // Destroyed once it is left of the player by more than -deSpawn; a negative deSpawn lets
        // it pass the player first.
        if (transform.position.x < player.position.x + deSpawn)
        {
            Destroy(this.gameObject);
        }
        
    }
}
