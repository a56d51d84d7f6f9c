/*
 * A bobbing pickup that a Player or Player2 tagged collider collects on contact. It raises a shell
 * count shared by every instance, rewrites the on-screen counter and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class Collectibles : MonoBehaviour
{
    Text counter;
    public static int shells;
    public float bob;



    // Start is called before the first frame update
    void Start()
    {
        counter = GameObject.FindGameObjectWithTag("ShellCounter").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Sin(Time.time) * bob is added on every frame, so the object drifts up while the sine is
        // positive and down while it is negative.
        transform.position = new Vector3(
        transform.position.x,
        transform.position.y + Mathf.Sin(Time.time) * bob,
        transform.position.z);
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player" || col.tag == "Player2")
        {
            shells++;
            counter.text = "X " + shells;
            Destroy(this.gameObject);
            // The pickup sound comes from the Player2-tagged object's AudioSource, not from this
            // object.
            GameObject.FindGameObjectWithTag("Player2").GetComponent<AudioSource>().Play();
        }
    }
}
