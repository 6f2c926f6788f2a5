/*
 * Leaves the credits screen for the main menu, either from the Back button or when Escape is
 * pressed.
 */
using UnityEngine;

public class CreditsMenu : MonoBehaviour
{
    public GameObject mainMenuUI;
    public GameObject creditsMenuUI;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Back();
    }

    public void Back()
    {
        creditsMenuUI.SetActive(false);
        mainMenuUI.SetActive(true);
    }
}
