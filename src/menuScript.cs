/*
 * Main menu controller. The exit button opens a confirmation canvas and disables the start and
 * exit buttons until NoPress reverses this. StartLevel loads build index 1, and ExitGame quits the
 * application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class menuScript : MonoBehaviour
{


    public Canvas quitMenu;
    public Button startText;
    public Button exitText;
    // Start is called before the first frame update
    void Start()
    {
        // Each field is replaced by the same-type component on its own object, so all three must
        // be assigned in the Inspector first.
        quitMenu = quitMenu.GetComponent<Canvas>();

        startText = startText.GetComponent<Button>();

        exitText = exitText.GetComponent<Button>();

        // The quit confirmation starts hidden.
        quitMenu.enabled = false;
    }

    public void ExitPress()
    {
        quitMenu.enabled = true;

        startText.enabled = false;
        exitText.enabled = false;
    }

    public void NoPress()
    {
        quitMenu.enabled = false;

        startText.enabled = true;
        exitText.enabled = true;
    }

    public void StartLevel()
    {
        SceneManager.LoadScene(1);

    }

    public void ExitGame()
    {
        Application.Quit();
    }


    // Update is called once per frame
    void Update()
    {



        
    }


}
