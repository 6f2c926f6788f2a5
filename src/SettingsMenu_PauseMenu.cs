/*
 * Runs the pause menu's settings panel. Start builds a resolution dropdown from Screen.resolutions
 * and selects the current screen size. The UI controls call SetResolution and SetFullScreen. Back
 * returns to the pause panel and Controls opens the pause menu's controls panel. There is no
 * Escape handling here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu_PauseMenu : MonoBehaviour
{
    Resolution[] resolutions;
    public Dropdown resolutionDropdown;
    public GameObject pauseMenu;
    public GameObject settingsMenu;
    public GameObject controlsMenu;

    private void Start()
    {
        List<Resolution> filteredResolutions = new List<Resolution>();

        // Both start as null, so the first mode is always kept.
        string prevResolutionWidth = null;
        string prevResolutionHeight = null;

        foreach (Resolution res in Screen.resolutions)
        {
            // Keeps a mode when its width or its height differs from the mode before it, so each
            // size is listed once, the first one too.
            if (res.width.ToString() != prevResolutionWidth || res.height.ToString() != prevResolutionHeight)
                filteredResolutions.Add(res);

            prevResolutionWidth = res.width.ToString();
            prevResolutionHeight = res.height.ToString();
        }
        // SetResolution indexes into this array, which lines up with the dropdown options built
        // below in the same order.
        resolutions = filteredResolutions.ToArray();

        resolutionDropdown.ClearOptions();

        List<string> options = new List<string>();

        // Entry 0 stays selected when the current resolution is not among the listed sizes.
        int currentResolution = 0;
        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + " x " + resolutions[i].height;
            options.Add(option);

            // For example, a current screen of 1280 x 720 stored at index 2 makes the dropdown
            // open on entry 2.
            if (resolutions[i].width == Screen.currentResolution.width)
            {
                if (resolutions[i].height == Screen.currentResolution.height)
                    currentResolution = i;
            }
        }

        resolutionDropdown.AddOptions(options);
        resolutionDropdown.value = currentResolution;
        // This updates the dropdown's caption to match the value that was just set.
        resolutionDropdown.RefreshShownValue();

    }

    public void SetFullScreen(bool isFullScreen)
    {
        Screen.fullScreen = isFullScreen;
    }

    public void SetResolution(int resolutionIndex)
    {
        Resolution resolution = resolutions[resolutionIndex];
        // The full-screen state stays as it is, and only the width and height change.
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }

    public void Back()
    {
        settingsMenu.SetActive(false);
        pauseMenu.SetActive(true);
    }

    public void Controls()
    {
        settingsMenu.SetActive(false);
        controlsMenu.SetActive(true);
    }

}
