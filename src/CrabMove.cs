/*
 * Player crab controller that runs in FixedUpdate. A two-point ground probe decides between
 * walking and swimming force, and also gates jumping and gripping; the same step drives animation
 * and fires bullets toward the cursor. `fix` and `source` are read from the parent object, so the
 * crab must be a child object. Die hands off to PauseAndRespawn, which also disables this
 * component while paused.
 */
using UnityEngine;

public class CrabMove : MonoBehaviour
{
    public float accel;
    public float swimAccel;
    public float swimAnimSpeed;
    public float decel;
    public float maxSpeed;
    public float jumpForce;
    public float groundCheckRadius;
    public float shotCooldown;
    public GameObject bullet;
    public float bulletSpeed;
    public LayerMask ground;
    public Transform right;
    public Transform[] groundCheckTransforms;
    public PauseAndRespawn death;
    Rigidbody2D body;
    Animator anim;
    FixedJoint2D fix;
    float lastShot;
    AudioSource source;

    float movement;

    // Start is called before the first frame update
    void Start()
    {
        body = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        fix = transform.parent.GetComponent<FixedJoint2D>();
        source = transform.parent.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void FixedUpdate()
    {
        // Walking force applies only below maxSpeed with at least one probe on ground. The else
        // branch uses swimAccel when no probe touches ground.
        if(Input.GetAxis("Horizontal") != 0 && body.velocity.magnitude < maxSpeed && groundCheck() >= 1)
        {
            body.AddForce(FindRight() * accel * Input.GetAxis("Horizontal"));
        }
        else if (Input.GetAxis("Horizontal") != 0 && body.velocity.magnitude < maxSpeed && groundCheck() == 0)
        {
            body.AddForce(FindRight() * swimAccel * Input.GetAxis("Horizontal"));
        }

        if(Input.GetAxis("Vertical") > 0 && 
            groundCheck() >= 1)
        {
            // The jump force is added on every physics step that Vertical stays positive while
            // grounded, not once per press.
            body.AddForce(new Vector2 (0, jumpForce));
        }

        if (Input.GetAxis("Vertical") < 0 && groundCheck() >= 1)
        {
            // Holding down while grounded enables the parent's FixedJoint2D. Releasing the key or
            // leaving the ground turns it off on the next step.
            fix.enabled = true;
            anim.SetBool("Holding", true);
        }
        else
        {
            fix.enabled = false;
            anim.SetBool("Holding", false);
        }

        if (groundCheck() == 0)
        {
            anim.SetFloat("Speed", Input.GetAxis("Horizontal") * swimAnimSpeed);
        }
        else
        {
            anim.SetFloat("Speed", body.velocity.x);
        }

        if (Input.GetKeyDown(KeyCode.Mouse0) && Time.time > lastShot + shotCooldown)
        {
            source.Play();
            lastShot = Time.time;
            GameObject shot = Instantiate(bullet, transform.position, Quaternion.identity);
            // The aim vector is clamped to length 1, not normalised, so a cursor 0.5 units away
            // gives the bullet half of bulletSpeed.
            Vector2 direction = Vector3.ClampMagnitude((Vector2)(Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position), 1);
            // Sets velocity on the bullet just spawned.
            shot.GetComponent<Rigidbody2D>().velocity = direction * bulletSpeed;
        }
    }

    /// <summary>
    /// Returns how many of the first two groundCheckTransforms overlap the ground layer, from 0 to
    /// 2, so the array needs at least two entries.
    /// </summary>
    int groundCheck()
    {
        int amount = 0;

        if (Physics2D.OverlapCircle(groundCheckTransforms[0].position, groundCheckRadius, ground) != null)
        {
            amount++;
        }

        if (Physics2D.OverlapCircle(groundCheckTransforms[1].position, groundCheckRadius, ground) != null)
        {
            amount++;
        }

        return amount;
    }

    Vector2 FindRight()
    {
        // This vector is not normalised, so movement force scales with the distance to the `right`
        // marker.
        return right.position - transform.position;
    }
    public void Die()
    {
        death.DeathMenu();
    }
}
