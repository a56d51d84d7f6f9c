/*
 * Camera follow that eases toward the Player transform plus `adjust`, but only on an axis where
 * the gap exceeds `margin`. It can then clamp to a min/max box and always pins z at -10.
 * PauseAndRespawn.Retry moves the camera directly, and this script carries on from that position.
 */
using UnityEngine;

public class CrabCam : MonoBehaviour
{
    Transform camTarget;
    public Vector2 margin, smooth, adjust;
    public bool useConstraints;
    public Vector2 minPos, maxPos;
    Vector2 target;

    // Start is called before the first frame update
    void Start()
    {
        camTarget = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
    }

    bool CheckXMargin()
    {
        // This is a dead zone: inside `margin` on an axis, the camera holds still on that axis.
        return Mathf.Abs(transform.position.x - (camTarget.position.x + adjust.x)) > margin.x;
    }

    bool CheckYMargin()
    {
        return Mathf.Abs(transform.position.y - (camTarget.position.y + adjust.y)) > margin.y;
    }

    // Update is called once per frame
    void Update()
    {
        if(camTarget != null)
        {
            target = transform.position;
            if(CheckXMargin())
            {
                // Lerp moves the camera by a share of the gap equal to smooth.x * deltaTime each
                // frame. With smooth.x 2 at 0.02 s per frame, a 3-unit gap closes by 0.12.
                target.x = Mathf.Lerp(transform.position.x, camTarget.position.x + adjust.x, smooth.x * Time.deltaTime);
            }

            if(CheckYMargin())
            {
                target.y = Mathf.Lerp(transform.position.y, camTarget.position.y + adjust.y, smooth.y * Time.deltaTime);
            }

            if (useConstraints)
            {
                target.x = Mathf.Clamp(target.x, minPos.x, maxPos.x);
                target.y = Mathf.Clamp(target.y, minPos.y, maxPos.y);
            }

            // z is forced to -10 every frame, whatever z a checkpoint position gave the camera.
            transform.position = new Vector3(target.x, target.y, -10f);
        }
    }
}
