/*
 * Holds the main menu's buttons. PlayGame loads the game scene, Settings and Credits each swap the
 * main panel for their own panel, and QuitGame logs before quitting, because Application.Quit has
 * no effect in the editor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public GameObject mainMenuUI;
    public GameObject settingsMenuUI;
    public GameObject creditsMenuUI;

    public void PlayGame()
    {
        SceneManager.LoadScene("GameScene");
    }

    public void Settings()
    {
        mainMenuUI.SetActive(false);
        settingsMenuUI.SetActive(true);
    }

    public void Credits()
    {
        mainMenuUI.SetActive(false);
        creditsMenuUI.SetActive(true);
    }
    
    public void QuitGame()
    {
        Debug.Log("quit");
        Application.Quit();
    }
}
