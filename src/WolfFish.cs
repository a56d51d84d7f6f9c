/*
 * Enemy that chases the Player transform with the same direction-cosine stepping and facing logic
 * as Squipt, but without the random tint or the Speed parameter. Touching the player calls
 * CrabMove.Die. A bullet hit plays a death animation and sound, mirrors the fish horizontally and
 * disables its collider. The fish then floats upward until deathTime passes and it is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WolfFish : MonoBehaviour
{
    Transform player;
    public float speed;
    public float deathTime;
    public float floatSpeed;
    bool dead;
    Animator anim;


    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
    }

    void FixedUpdate()
    {
        // A dead fish rises by floatSpeed each physics step, and the chase branch is skipped.
        if (dead)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + floatSpeed, transform.position.z);
        }
        else
        {
            move2Target(player.position, speed);
            Vector3 difference = player.position - transform.position;
            float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
            // The rotation points local +y at the player: a difference of (0, 1) gives an Atan2 of
            // 90 and a z rotation of 0.
            transform.rotation = Quaternion.Euler(0f, 0f, rotationZ - 90);

            if (transform.position.x > player.position.x)
            {
                // Faces left when the player is to the left.
                transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
            }
            else
            {
                transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
            }
        }
    }

    void move2Target(Vector2 target, float move2TargetSpeed)
    {
        float angleToX, angleToY, newX, newY;

        // The cosine of each unsigned angle equals the signed component of the unit direction.
        // Toward (-3, 4) that is -0.6 and 0.8, scaled by speed * deltaTime.
        angleToX = Vector2.Angle(new Vector2(target.x - transform.position.x, target.y - transform.position.y), new Vector2(1, 0));
        angleToY = Vector2.Angle(new Vector2(target.x - transform.position.x, target.y - transform.position.y), new Vector2(0, 1));
        newX = (transform.position.x + (Mathf.Cos(angleToX * Mathf.Deg2Rad) * move2TargetSpeed * Time.deltaTime));
        newY = (transform.position.y + (Mathf.Cos(angleToY * Mathf.Deg2Rad) * move2TargetSpeed * Time.deltaTime));
        transform.position = new Vector3(newX, newY, transform.position.z);
    }



    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player" || col.tag == "Player2")
        {
            player.GetComponentInChildren<CrabMove>().Die();
        }
        else if (col.tag == "Bullet")
        {
            Destroy(col.gameObject);
            StartCoroutine(Die());
        }
    }

    IEnumerator Die()
    {
        dead = true;
        anim.SetBool("Dead", true);
        // With the collider off, later bullets pass through and contact can no longer kill the
        // player.
        GetComponent<Collider2D>().enabled = false;
        GetComponent<AudioSource>().time = 0.6f;
        GetComponent<AudioSource>().Play();
        // The x scale is negated once, mirroring whichever way the fish faced. FixedUpdate no
        // longer resets it, because `dead` skips the facing branch.
        transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
        yield return new WaitForSeconds(deathTime);
        Destroy(this.gameObject);
    }
}
