using UnityEngine;

/// <summary>
/// Shifts each layer by camera x movement times its scale; 0 keeps it fixed in the world, 1 moves
/// it with the camera.
/// </summary>
public class Parallax : MonoBehaviour
{
    public Transform[] backGround;
    /// <summary>
    /// Must be at least as long as backGround, since it is indexed by the same i.
    /// </summary>
    public float[] parallaxScale;
    Transform cam;
    Vector3 previousCamPos;
    

    // Start is called before the first frame update
    void Start()
    {
        cam = Camera.main.GetComponent<Transform>();
        previousCamPos = cam.position;

    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < backGround.Length; i++)
        {
            backGround[i].position = new Vector3(backGround[i].position.x - ((previousCamPos.x - cam.position.x) * parallaxScale[i]),
                backGround[i].position.y,
                backGround[i].position.z);
        }

        previousCamPos = cam.position;
        
    }
}
