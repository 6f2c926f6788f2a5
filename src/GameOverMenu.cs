/*
 * Handles the buttons on the end-of-game panel. Continue hides that panel and turns movement and
 * attack back on for the character chosen by the selection flags. PlayAgain reloads the game
 * scene, MainMenu loads the menu scene, and QuitGame exits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverMenu : MonoBehaviour
{
    public GameObject gameFinishedMenuUI;
    public GameObject hero;
    public GameObject skeleton;
    public GameObject knight;
    public WeatherAndCharacterSelectionMenu characterSelectionScript;
    

    /// <summary>
    /// The flags are tested in the order warrior, skeleton, knight, and the first flag that is set
    /// decides which character is re-enabled. If no flag is set, only the panel is hidden.
    /// </summary>
    public void Continue()
    {
        gameFinishedMenuUI.SetActive(false);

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

    public void PlayAgain()
    {
        // Loading the scene fresh resets every component in it, including health and enemy state.
        SceneManager.LoadScene("GameScene");
    }

    public void MainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void QuitGame()
    {
        Debug.Log("quit");
        Application.Quit();
    }
}
