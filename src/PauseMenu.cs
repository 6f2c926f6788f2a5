/*
 * Pauses and resumes the game with Escape. Pausing sets Time.timeScale to zero, shows the pause
 * panel and disables movement and attack on the character picked by the selection flags. Resume
 * undoes each of these steps. GameIsPaused is static, so it survives scene loads, which is why
 * MainMenu clears it. Settings swaps the pause panel for its settings sub-panel, and the settings
 * script handles the way back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    /// <summary>
    /// Update reads this flag to choose between Pause and Resume. Being static, it is shared by
    /// every PauseMenu instance and can be read without a reference.
    /// </summary>
    public static bool GameIsPaused = false;

    public GameObject pauseMenuUI;
    public GameObject gameOverMenuUI;
    public GameObject pauseMenu;
    public GameObject settingsMenu;
    public GameObject controlsMenu;
    public GameObject hero;
    public GameObject skeleton;
    public GameObject knight;
    public WeatherAndCharacterSelectionMenu characterSelectionScript;

    void Update()
    {
        // Escape is ignored while the game over menu is up, so pausing cannot resume a dead
        // player, and while the selection or its controls screen shows, where Escape leaves it.
        if (Input.GetKeyDown(KeyCode.Escape) && gameOverMenuUI.activeInHierarchy == false
            && characterSelectionScript.weatherAndCharacterSelectionMenu.activeInHierarchy == false
            && characterSelectionScript.controlsMenu.activeInHierarchy == false)
        {
            // The same key both opens and closes the pause panel, decided only by this flag.
            if (GameIsPaused)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }
    }

    void Pause()
    {
        pauseMenuUI.SetActive(true);
        // Freezing time stops physics steps and Time-based timers, but Update still runs and input
        // is still read. That is why the player scripts are disabled below.
        Time.timeScale = 0f;
        GameIsPaused = true;
        // Sub-panels left open from an earlier pause are closed, so the pause always reopens on
        // its main panel.
        controlsMenu.SetActive(false);
        settingsMenu.SetActive(false);
        pauseMenu.SetActive(true);

        // The first flag that is set decides which character is frozen. The other two characters
        // are not touched.
        if (characterSelectionScript.isWarriorSelected)
        {
            hero.GetComponent<PlayerMovement>().enabled = false;
            hero.GetComponent<PlayerAttack>().enabled = false;
        }
        else if (characterSelectionScript.isSkeletonSelected)
        {
            skeleton.GetComponent<PlayerMovement>().enabled = false;
            skeleton.GetComponent<PlayerAttack>().enabled = false;
        }
        else if (characterSelectionScript.isKnightSelected)
        {
            knight.GetComponent<PlayerMovement>().enabled = false;
            knight.GetComponent<PlayerAttack>().enabled = false;
        }
    }

    /// <summary>
    /// Resume is public so that a button can call it. It does not reset the sub-panels, because
    /// Pause does that the next time it runs.
    /// </summary>
    public void Resume()
    {
        pauseMenuUI.SetActive(false);
        Time.timeScale = 1f;
        GameIsPaused = false;

        if (characterSelectionScript.isWarriorSelected)
        {
            hero.GetComponent<PlayerMovement>().enabled = true;
            hero.GetComponent<PlayerAttack>().enabled = true;
        }
        else if (characterSelectionScript.isSkeletonSelected)
        {
            skeleton.GetComponent<PlayerMovement>().enabled = true;
            skeleton.GetComponent<PlayerAttack>().enabled = true;
        }
        else if (characterSelectionScript.isKnightSelected)
        {
            knight.GetComponent<PlayerMovement>().enabled = true;
            knight.GetComponent<PlayerAttack>().enabled = true;
        }
    }

    /// <summary>
    /// Only the panels are swapped. The game stays paused and timeScale stays at zero.
    /// </summary>
    public void Settings()
    {
        pauseMenu.SetActive(false);
        settingsMenu.SetActive(true);
    }

    public void MainMenu()
    {
        // Time scale and the pause flag are reset because they carry over into the next scene.
        SceneManager.LoadScene("MainMenu");
        Time.timeScale = 1f;
        GameIsPaused = false;
    }

    public void QuitGame()
    {
        Debug.Log("quit");
        Application.Quit();
    }
}
