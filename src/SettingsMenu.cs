/*
 * Runs the main menu's settings panel. Start fills the resolution dropdown from Screen.resolutions
 * and selects the current screen size. SetResolution and SetFullScreen are called by the UI
 * controls. Escape or Back returns to the main menu, and Controls opens the controls panel.
 * SetResolution uses its index on the same array the dropdown was built from, so the two must stay
 * in the same order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour
{
    Resolution[] resolutions;
    public Dropdown resolutionDropdown;
    public GameObject mainMenuUI;
    public GameObject settingsMenuUI;
    public GameObject controlsMenuUI;

    private void Start()
    {
        List<Resolution> filteredResolutions = new List<Resolution>();

        // Both start as null, so the first mode never matches and is always kept.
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
        // SetResolution looks up modes in this filtered array, not in Screen.resolutions.
        resolutions = filteredResolutions.ToArray();

        resolutionDropdown.ClearOptions();

        List<string> options = new List<string>();

        // The first entry stays selected if the current resolution is not in the list.
        int currentResolution = 0;
        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + " x " + resolutions[i].height;
            options.Add(option);

            // If the current screen is 1920 x 1080 and that size is at index 5, the dropdown opens
            // on entry 5.
            if (resolutions[i].width == Screen.currentResolution.width)
            {
                if (resolutions[i].height == Screen.currentResolution.height)
                    currentResolution = i;
            }
        }

        resolutionDropdown.AddOptions(options);
        resolutionDropdown.value = currentResolution;
        // This makes the dropdown's caption show the selected entry.
        resolutionDropdown.RefreshShownValue();

    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
            Back();
    }

    public void SetFullScreen(bool isFullScreen)
    {
        Screen.fullScreen = isFullScreen;
    }

    public void SetResolution(int resolutionIndex)
    {
        Resolution resolution = resolutions[resolutionIndex];
        // The current full-screen setting is kept, so only the size changes.
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }

    public void Back()
    {
        settingsMenuUI.SetActive(false);
        mainMenuUI.SetActive(true);
    }

    public void Controls()
    {
        settingsMenuUI.SetActive(false);
        controlsMenuUI.SetActive(true);
    }
}
