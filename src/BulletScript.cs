/*
 * Destroys its own GameObject `duration` seconds after Start, so every bullet CrabMove fires
 * expires on a timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    public float duration;
    void Start()
    {
        StartCoroutine(deSpawn());
    }

    IEnumerator deSpawn()
    {
        yield return new WaitForSeconds(duration);
        Destroy(gameObject);
    }
}
