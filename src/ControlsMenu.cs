/*
 * Escape or the Back button hides the controls panel and shows the settings panel again.
 */
using UnityEngine;

public class ControlsMenu : MonoBehaviour
{
    public GameObject settingsMenuUI;
    public GameObject controlsMenuUI;

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
            Back();
    }

    public void Back()
    {
        controlsMenuUI.SetActive(false);
        settingsMenuUI.SetActive(true);
    }
}
