/*
 * Back hides the pause menu's controls panel and shows its settings panel again; Escape is not
 * handled here.
 */
using UnityEngine;

public class ControlsMenu_PauseMenu : MonoBehaviour
{

    public GameObject settingsMenu;
    public GameObject controlsMenu;

    public void Back()
    {
        controlsMenu.SetActive(false);
        settingsMenu.SetActive(true);
    }
}
