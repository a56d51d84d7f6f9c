using UnityEngine;

/// <summary>
/// Removed on contact with the Player tag only; Player2 does not collect it.
/// </summary>
public class Pickup : MonoBehaviour
{


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            Destroy(this.gameObject);
        }
    }
}
