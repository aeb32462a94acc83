/*
 * Keeps the first UIManager in a static field and removes later ones. It opens the pause menu when
 * Escape is released, and offers button handlers that load the Main or MainMenu2 scene, quit, or
 * hide the pause menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    public static UIManager uiManager;

    public bool pause;

    public GameObject pauseMenu;

    private void Awake()
    {
        if (uiManager == null)
        {
            uiManager = this;
        }
        else
        {
            // Only this component is removed, not its GameObject.
            Destroy(this);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            pause = true;
            PauseMenu();
        }
    }

    public void StartButton()
    {
        SceneManager.LoadScene("Main");
    }

    public void MenuButton()
    {
        SceneManager.LoadScene("MainMenu2");
    }

    public void QuitButton()
    {
        Application.Quit();
    }

    public void PauseMenu()
    {
        if (pause)
        {
            pauseMenu.SetActive(true);
        }
    }

    public void ResumeButton()
    {
        pause = false;
        pauseMenu.SetActive(false);
    }
}
