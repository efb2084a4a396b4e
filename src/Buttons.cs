/*
 * Scene-navigation and menu-panel handlers for UI buttons. Most handlers load a scene by name. Two
 * handlers swap which of the settings and pause panels is active, and the resume handler clears
 * the pause flag on the persistent GameManager instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Buttons : MonoBehaviour
{
    public GameObject settingsPanel;
    public GameObject pauseMenu;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnClick_SelectNumPlayers()
    {
        SceneManager.LoadScene("SelectNumPlayers");
    }

    public void onClick_PlayAgain()
    {
        SceneManager.LoadScene("GamePlay");
    }

    public void onClick_QuitGame()
    {
        Application.Quit();
    }

    public void onClick_SettingsScene()
    {
        SceneManager.LoadScene("Settings");
    }

    public void onClick_Credits()
    {
        SceneManager.LoadScene("Credits");
    }

    public void onClick_MainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void onClick_SettingsPanel()
    {
        // The pause menu is optional here, so the settings panel can also be opened from scenes
        // that have no pause menu.
        settingsPanel.SetActive(true);
        if (pauseMenu != null)
        {
            pauseMenu.SetActive(false);
        }
    }
    public void onClick_ResumeGame()
    {
        GameManager._instance.pauseGame = false;
    }
    public void OnClick_OpenPausePanel()
    {
        // In the standalone Settings scene, "back" returns to the main menu. Anywhere else it
        // swaps back to the pause panel, which requires both panel references to be assigned.
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Settings"))
        {
            SceneManager.LoadScene("MainMenu");
        }
        else
        {
            settingsPanel.SetActive(false);
            pauseMenu.SetActive(true);
        }
    }
}
