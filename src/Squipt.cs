/*
 * Enemy that tints itself a random pale colour, then on each physics step moves at a fixed speed
 * straight toward the Player transform while turning to face it. Touching the player calls
 * CrabMove.Die. A bullet hit instead starts a death coroutine that shuts off collisions and floats
 * the body upward until it is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Squipt : MonoBehaviour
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
        // Color takes 0 to 1 channels, so 180 to 255 is scaled down, with full alpha.
        GetComponent<SpriteRenderer>().color = new Color(Random.Range(180.0f, 255.0f) / 255, Random.Range(180.0f, 255.0f) / 255, Random.Range(180.0f, 255.0f) / 255, 1.0f);
        anim = GetComponentInChildren<Animator>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        anim.SetFloat("Speed", 1);
    }

    void FixedUpdate()
    {
        // After death it rises by floatSpeed units on each physics step instead of chasing.
        if (dead)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + floatSpeed, transform.position.z);
        }
        else
        {
            move2Target(player.position, speed);
            Vector3 difference = player.position - transform.position;
            float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
            // Atan2 gives the angle from +x, and subtracting 90 points the sprite's up axis at the
            // player. A player straight above gives 90, so the rotation is 0.
            transform.rotation = Quaternion.Euler(0f, 0f, rotationZ - 90);

            if (transform.position.x > player.position.x)
            {
                // Only x flips to face the player; the y and z scale stay.
                transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
            }
            else
            {
                transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
            }
        }
    }

    /// <summary>
    /// Vector2.Angle is unsigned, yet the cosine of the angle to +x or +y still equals the signed x
    /// or y part of the unit direction. Toward (3, 4) this gives 0.6 and 0.8, and toward (-3, 4) it
    /// gives -0.6 and 0.8, so each step moves speed * deltaTime along that direction.
    /// </summary>
    void move2Target(Vector2 target, float move2TargetSpeed)
    {
        float angleToX, angleToY, newX, newY;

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
        else if(col.tag == "Bullet")
        {
            Destroy(col.gameObject);
            // The bullet is removed at once, while the enemy's own removal waits deathTime inside
            // the coroutine.
            StartCoroutine(Die());
        }
    }

    IEnumerator Die()
    {
        dead = true;
        anim.SetFloat("Speed", 0);
        anim.SetBool("Dead", true);
        // Playback starts 0.6 seconds into the clip.
        GetComponent<AudioSource>().time = 0.6f;
        GetComponent<AudioSource>().Play();
        // Disabling the collider stops any further bullet or player triggers while the body floats
        // away.
        GetComponent<Collider2D>().enabled = false;
        yield return new WaitForSeconds(deathTime);
        Destroy(this.gameObject);
    }
}
