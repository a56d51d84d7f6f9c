/*
 * Endless spawner that fires every spawnTime seconds. Each time it places one of the first two
 * fish prefabs at a random point on the edge of a rectangle centred on this object, xDist and
 * yDist out from its centre. The coroutine keeps looping for as long as this object exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishSpawner : MonoBehaviour
{
    public float xDist;
    public float yDist;
    public GameObject[] fish;
    public float spawnTime;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(spawnFish());
    }

    IEnumerator spawnFish()
    {
        while (true)
        {
            yield return new WaitForSeconds(spawnTime);
            // The int form of Random.Range excludes its upper bound, so whichSide is 0 to 3 and
            // whichFish is 0 or 1. This means `fish` must hold at least two prefabs.
            int whichSide = Random.Range(0, 4);
            int whichFish = Random.Range(0, 2);
            switch (whichSide)
            {
                // Case 0 is the top edge, 1 the left, 2 the right and 3 the bottom. With xDist 10,
                // case 1 spawns at x - 10 with a random y within yDist.
                case 0:
                    Instantiate(fish[whichFish],
                    new Vector3(transform.position.x + Random.Range(-xDist, xDist),
                    transform.position.y + yDist, 0), Quaternion.identity);
                    break;
                case 1:
                    Instantiate(fish[whichFish],
                    new Vector3(transform.position.x - xDist,
                    transform.position.y - Random.Range(-yDist, yDist), 0), Quaternion.identity);
                    break;
                case 2:
                    Instantiate(fish[whichFish],
                    new Vector3(transform.position.x + xDist,
                    transform.position.y + Random.Range(-yDist, yDist), 0), Quaternion.identity);
                    break;
                case 3:
                    Instantiate(fish[whichFish],
                    new Vector3(transform.position.x - Random.Range(-xDist, xDist),
                    transform.position.y - yDist, 0), Quaternion.identity);
                    break;
            }
        }
    }
}
