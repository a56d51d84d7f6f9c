/*
 * Game-state controller for pausing, death, respawning and leaving the level. Pausing freezes time
 * and disables the crab's CrabMove, and death shows a menu and blocks the pause button. Retry
 * resumes play at the checkpoint indexed by currentCheckPoint, while Goal and ChangeScene end the
 * level. CheckPoint advances that index, CrabMove.Die calls DeathMenu, and WaveSystem's lastTime
 * is reset here so wave timing restarts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseAndRespawn : MonoBehaviour
{

    public GameObject deathScreen;
    public GameObject pauseMenu;
    public GameObject goalMenu;
    /// <summary>
    /// Index into checkPoints. It must stay below checkPoints.Length, because CheckPoint adds one
    /// on every claim.
    /// </summary>
    public int currentCheckPoint;
    public Transform[] checkPoints;
    public WaveSystem wSystem;
    CrabMove player;
    bool paused;
    bool dead;
    



    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<CrabMove>();
        wSystem.lastTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // While dead the pause button is ignored, so only Retry or a scene change leaves the death
        // screen.
        if(Input.GetButtonDown("Pause") && paused == true && dead == false)
        {
            DeactivatePauseMenu();
        }
        else if (Input.GetButtonDown("Pause") && paused == false && dead == false)
        {
            ActivatePauseMenu();
        }
    }

    public void Pause()
    {
        // A timeScale of 0 halts physics steps and scaled timers, and disabling CrabMove stops its
        // input handling.
        Time.timeScale = 0;
        player.enabled = false;
        paused = true;
    }

    public void Unpause()
    {
        Time.timeScale = 1;
        player.enabled = true;
        paused = false;
    }

    public void DeathMenu()
    {
        deathScreen.gameObject.SetActive(true);
        Pause();
        dead = true;
    }
    public void ActivatePauseMenu()
    {
        pauseMenu.gameObject.SetActive(true);
        Pause();
    }
    public void DeactivatePauseMenu()
    {
        pauseMenu.gameObject.SetActive(false);
        Unpause();
    }
    public void Retry()
    {
        deathScreen.gameObject.SetActive(false);
        DeactivatePauseMenu();
        Unpause();
        dead = false;
        // Resetting lastTime makes the next wave wait a full interval after the respawn.
        wSystem.lastTime = Time.time;
        
        // The camera is moved here, and CrabCam follows on from this position.
        Camera.main.transform.position = checkPoints[currentCheckPoint].position;
        player.transform.parent.position = checkPoints[currentCheckPoint].position;
        // Both the crab's body and its parent's body are stopped, so neither carries momentum into
        // the checkpoint.
        player.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
        player.transform.parent.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);

        // Every Enemy-tagged object is destroyed, so the player respawns with no enemies present.
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        
        foreach(GameObject i in enemies)
        {
            Destroy(i);
        }
    }
    public void Quit()
    {
        Application.Quit();
    }

    public void Goal()
    {
        Pause();
        goalMenu.gameObject.SetActive(true);
    }

    public void ChangeScene(int level)
    {
        // timeScale is global and survives scene loads, so it is restored first, or the new scene
        // would start frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene(level);
    }
}
