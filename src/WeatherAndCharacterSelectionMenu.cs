using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WeatherAndCharacterSelectionMenu : MonoBehaviour
{
    // Game objects for different menus
    public GameObject weatherAndCharacterSelectionMenu;
    public GameObject controlsMenu;
    // Dropdown for weather selecting
    public Dropdown weatherSelectionDropdown;
    // Animators for all of the characters
    public Animator animator_enemy_warrior;
    public Animator animator_enemy_archer;
    public Animator animator_enemy_skeleton_sword;
    public Animator animator_enemy_skeleton_shield;
    public Animator animator_enemy_skeleton_javelin;
    public Animator animator_enemy_wizard;
    public Animator animator_enemy_knight;
    public Animator animator_enemy_knight_shield;
    public Animator animator_enemy_king;
    // Game objects checkmark gree status for all of the player characters
    public GameObject hero_checkmark;
    public GameObject skeleton_checkmark;
    public GameObject knight_checkmark;
    // Toggles to select/deselect all of the player characters
    public Toggle WarriorToggle;
    public Toggle SkeletonToggle;
    public Toggle KnightToggle;
    // Game objects for all of the playable characters
    public GameObject hero;
    public GameObject skeleton;
    public GameObject knight;
    // Weather environments
    public GameObject sunnyEnvironment;
    public GameObject rainyEnvironment;
    public GameObject snowyEnvironment;
    // Boolean to keep track of the character being selected
    public bool isWarriorSelected;
    public bool isSkeletonSelected;
    public bool isKnightSelected;
    // Game objects for health bars for all of the player characters
    public GameObject healthBar_hero_canvas;
    public GameObject healthBar_player_skeleton_canvas;
    public GameObject healthBar_player_knight_canvas;

    public void Start()
    {
        // Make sure PlayerMovement script is disabled
        hero.GetComponent<PlayerMovement>().enabled = false;
        // Make sure PlayerAttack script is disabled
        hero.GetComponent<PlayerAttack>().enabled = false;
        // Turn off health bar game objects
        healthBar_hero_canvas.SetActive(false);
        // Make sure PlayerMovement script is disabled
        skeleton.GetComponent<PlayerMovement>().enabled = false;
        // Make sure PlayerAttack script is disabled
        skeleton.GetComponent<PlayerAttack>().enabled = false;
        // Turn off health bar game objects
        healthBar_player_skeleton_canvas.SetActive(false);
        // Make sure PlayerMovement script is disabled
        knight.GetComponent<PlayerMovement>().enabled = false;
        // Make sure PlayerAttack script is disabled
        knight.GetComponent<PlayerAttack>().enabled = false;
        // Turn off health bar game objects
        healthBar_player_knight_canvas.SetActive(false);
    }
    /// <summary>
    /// Escape only ever leaves the screen that is showing. The selection menu is checked first, so
    /// it goes to the main menu. The controls menu steps back one screen. Once both menus are
    /// hidden during play, Escape does nothing here.
    /// </summary>
    private void Update()
    {
        // If the player presses escape, deal with menus appropriately
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (weatherAndCharacterSelectionMenu.activeInHierarchy)
            {
                MainMenu();
            }
            else if (controlsMenu.activeInHierarchy)
            {
                Back();
            }
        }
    }
    // Function to go to the controls menu (next screen after weather and character selection)
    public void Play()
    {
        // With no hero chosen, none of the branches match and the button does nothing, so the
        // player cannot reach the controls screen without a hero. The three branches do the same
        // thing, so any one flag being true is enough.
        if (isWarriorSelected) // If the player selected the warrior player character
        {
            weatherAndCharacterSelectionMenu.SetActive(false);
            controlsMenu.SetActive(true);
        }
        else if (isSkeletonSelected) // If the player selected the skeleton player character
        {
            weatherAndCharacterSelectionMenu.SetActive(false);
            controlsMenu.SetActive(true);
        }
        else if (isKnightSelected) // If the player selected the knight player character
        {
            weatherAndCharacterSelectionMenu.SetActive(false);
            controlsMenu.SetActive(true);
        }
    }
    // Function to continue and start the game with selected options
    public void Continue()
    {
        // Only one flag should be true, because each Select method clears the other two. If more
        // than one were set, the warrior, then the skeleton, then the knight would win in that
        // order, and only that hero's movement, attack and health bar would be switched on.
        if (isWarriorSelected) // If the player selected the warrior player character
        {
            controlsMenu.SetActive(false);
            // These scripts were switched off in Start so the hero cannot move or attack behind
            // the menus. This is the only place shown that switches them back on.
            hero.GetComponent<PlayerMovement>().enabled = true;
            hero.GetComponent<PlayerAttack>().enabled = true;
            healthBar_hero_canvas.SetActive(true);
        }
        else if (isSkeletonSelected) // If the player selected the skeleton player character
        {
            controlsMenu.SetActive(false);
            skeleton.GetComponent<PlayerMovement>().enabled = true;
            skeleton.GetComponent<PlayerAttack>().enabled = true;
            healthBar_player_skeleton_canvas.SetActive(true);
        }
        else if (isKnightSelected) // If the player selected the knight player character
        {
            controlsMenu.SetActive(false);
            knight.GetComponent<PlayerMovement>().enabled = true;
            knight.GetComponent<PlayerAttack>().enabled = true;
            healthBar_player_knight_canvas.SetActive(true);
        }
    }
    // Function to go back to the character and weather selection page (back from controls page)
    public void Back()
    {
        // The selection flags, toggles and environments are left as they were, so returning to the
        // selection screen keeps the earlier choices.
        controlsMenu.SetActive(false);
        weatherAndCharacterSelectionMenu.SetActive(true);
    }
    // Function to go back to the main menu
    public void MainMenu()
    {
        // The scene name must match a scene included in the build, or the load fails at runtime.
        SceneManager.LoadScene("MainMenu");
    }
    // Method to select the weather - Selected from the select weather dropdown
    public void SelectWeather()
    {
        // This matches on the option's display text, not its index. Renaming or translating a
        // dropdown label makes that weather unreachable. An unmatched label leaves the current
        // environment unchanged.
        if (weatherSelectionDropdown.options[weatherSelectionDropdown.value].text == "Sunny") // Check if player selected "Sunny"
        {
            // Make sunny environment game object active
            sunnyEnvironment.SetActive(true);
            // Make rainy and snowy environment game objects not active
            rainyEnvironment.SetActive(false);
            // Exactly one environment is active after each matching branch, whatever was active
            // before.
            snowyEnvironment.SetActive(false);
        }
        else if (weatherSelectionDropdown.options[weatherSelectionDropdown.value].text == "Rainy") // Check if player selected "Rainy"
        {
            // Make rainy environment game object active
            rainyEnvironment.SetActive(true);
            // Make sunny and snowy environment game objects not active
            sunnyEnvironment.SetActive(false);
            snowyEnvironment.SetActive(false);
        }
        else if (weatherSelectionDropdown.options[weatherSelectionDropdown.value].text == "Snowy") // Check if player selected "Snowy"
        {
            // Make snowy environment game object active
            snowyEnvironment.SetActive(true);
            // Make sunny and rainy environment game objects not active
            rainyEnvironment.SetActive(false);
            sunnyEnvironment.SetActive(false);
        }
    }
    // Methods that deal with character selection boolean, gree checkmark, playable character turn off/on, and dealing with animations on other menu
    // Function to select the Warrior
    public void SelectWarrior(bool selectedCharacter)
    {
        // The toggle's current state is read directly, so this works whether it was switched on by
        // the player or from code. Setting isOn on a Toggle raises its onValueChanged event when
        // the value changes. If the other toggles call SelectSkeleton and SelectKnight, their off
        // branches run next and clear their own animator booleans.
        if (WarriorToggle.isOn) // Check if Warrior toggle was selected
        {
            // Deselect all other toggles
            SkeletonToggle.isOn = false;
            KnightToggle.isOn = false;
            // Activate check mark game object for Warrior
            hero_checkmark.SetActive(true);
            skeleton_checkmark.SetActive(false);
            knight_checkmark.SetActive(false);
            // Make the Warrior game object visible and the other playable characters game objects invisible
            hero.SetActive(true);
            skeleton.SetActive(false);
            knight.SetActive(false);
            // Set boolean value to change gameplay aspects such as animations and enemy movement towards Warrior
            isWarriorSelected = true;
            isSkeletonSelected = false;
            isKnightSelected = false;
            // Change enemy animations towards Warrior boolean value
            animator_enemy_warrior.SetBool("WarriorSelected", true);
            animator_enemy_archer.SetBool("WarriorSelected", true);
            animator_enemy_skeleton_sword.SetBool("WarriorSelected", true);
            animator_enemy_skeleton_shield.SetBool("WarriorSelected", true);
            animator_enemy_skeleton_javelin.SetBool("WarriorSelected", true);
            animator_enemy_wizard.SetBool("WarriorSelected", true);
            animator_enemy_knight.SetBool("WarriorSelected", true);
            animator_enemy_knight_shield.SetBool("WarriorSelected", true);
            animator_enemy_king.SetBool("WarriorSelected", true);
        }
        else
        {
            // Make the Warrior game object and its check mark not visible
            hero.SetActive(false);
            hero_checkmark.SetActive(false);
            // Set boolean value to false since Warrior not longer selected
            isWarriorSelected = false;
            // Change enemy animations to no longer face towards Warrior
            animator_enemy_warrior.SetBool("WarriorSelected", false);
            animator_enemy_archer.SetBool("WarriorSelected", false);
            animator_enemy_skeleton_sword.SetBool("WarriorSelected", false);
            animator_enemy_skeleton_shield.SetBool("WarriorSelected", false);
            animator_enemy_skeleton_javelin.SetBool("WarriorSelected", false);
            animator_enemy_wizard.SetBool("WarriorSelected", false);
            animator_enemy_knight.SetBool("WarriorSelected", false);
            animator_enemy_knight_shield.SetBool("WarriorSelected", false);
            animator_enemy_king.SetBool("WarriorSelected", false);
        }
    }
    // Function to select the Skeleton
    public void SelectSkeleton(bool selectedCharacter)
    {
        // Same pattern as SelectWarrior. The other toggles are switched off first so the group
        // behaves like a single choice.
        if (SkeletonToggle.isOn) // Check if Skeleton toggle was selected
        {
            // Deselect all other toggles
            WarriorToggle.isOn = false;
            KnightToggle.isOn = false;
            // Activate check mark game object for Skeleton
            hero_checkmark.SetActive(false);
            skeleton_checkmark.SetActive(true);
            knight_checkmark.SetActive(false);
            // Make the Skeleton game object visible and the other playable characters game objects invisible
            hero.SetActive(false);
            skeleton.SetActive(true);
            knight.SetActive(false);
            // Set boolean value to change gameplay aspects such as animations and enemy movement towards Skeleton
            isWarriorSelected = false;
            isSkeletonSelected = true;
            isKnightSelected = false;
            // Change enemy animations towards Skeleton boolean value
            animator_enemy_warrior.SetBool("SkeletonSelected", true);
            animator_enemy_archer.SetBool("SkeletonSelected", true);
            animator_enemy_skeleton_sword.SetBool("SkeletonSelected", true);
            animator_enemy_skeleton_shield.SetBool("SkeletonSelected", true);
            animator_enemy_skeleton_javelin.SetBool("SkeletonSelected", true);
            animator_enemy_wizard.SetBool("SkeletonSelected", true);
            animator_enemy_knight.SetBool("SkeletonSelected", true);
            animator_enemy_knight_shield.SetBool("SkeletonSelected", true);
            animator_enemy_king.SetBool("SkeletonSelected", true);
        }
        else
        {
            // Make the Skeleton game object and its check mark not visible
            skeleton.SetActive(false);
            skeleton_checkmark.SetActive(false);
            // Set boolean value to false since Skeleton not longer selected
            isSkeletonSelected = false;
            // Change enemy animations to no longer face towards Skeleton
            animator_enemy_warrior.SetBool("SkeletonSelected", false);
            animator_enemy_archer.SetBool("SkeletonSelected", false);
            animator_enemy_skeleton_sword.SetBool("SkeletonSelected", false);
            animator_enemy_skeleton_shield.SetBool("SkeletonSelected", false);
            animator_enemy_skeleton_javelin.SetBool("SkeletonSelected", false);
            animator_enemy_wizard.SetBool("SkeletonSelected", false);
            animator_enemy_knight.SetBool("SkeletonSelected", false);
            animator_enemy_knight_shield.SetBool("SkeletonSelected", false);
            animator_enemy_king.SetBool("SkeletonSelected", false);
        }
    }
    // Function to select the Knight
    public void SelectKnight(bool selectedCharacter)
    {
        // Same pattern as SelectWarrior and SelectSkeleton. Any change to one of the three should
        // be mirrored in the other two.
        if (KnightToggle.isOn) // Check if Knight toggle was selected
        {
            // Deselect all other toggles
            WarriorToggle.isOn = false;
            SkeletonToggle.isOn = false;
            // Activate check mark game object for Knight
            hero_checkmark.SetActive(false);
            skeleton_checkmark.SetActive(false);
            knight_checkmark.SetActive(true);
            // Make the Knight game object visible and the other playable characters game objects invisible
            hero.SetActive(false);
            skeleton.SetActive(false);
            knight.SetActive(true);
            // Set boolean value to change gameplay aspects such as animations and enemy movement towards Knight
            isWarriorSelected = false;
            isSkeletonSelected = false;
            isKnightSelected = true;
            // Change enemy animations towards Knight boolean value
            animator_enemy_warrior.SetBool("KnightSelected", true);
            animator_enemy_archer.SetBool("KnightSelected", true);
            animator_enemy_skeleton_sword.SetBool("KnightSelected", true);
            animator_enemy_skeleton_shield.SetBool("KnightSelected", true);
            animator_enemy_skeleton_javelin.SetBool("KnightSelected", true);
            animator_enemy_wizard.SetBool("KnightSelected", true);
            animator_enemy_knight.SetBool("KnightSelected", true);
            animator_enemy_knight_shield.SetBool("KnightSelected", true);
            animator_enemy_king.SetBool("KnightSelected", true);
        }
        else
        {
            // Make the Knight game object and its check mark not visible
            knight.SetActive(false);
            knight_checkmark.SetActive(false);
            // Set boolean value to false since Knight not longer selected
            isKnightSelected = false;
            // Change enemy animations to no longer face towards Knight
            animator_enemy_warrior.SetBool("KnightSelected", false);
            animator_enemy_archer.SetBool("KnightSelected", false);
            animator_enemy_skeleton_sword.SetBool("KnightSelected", false);
            animator_enemy_skeleton_shield.SetBool("KnightSelected", false);
            animator_enemy_skeleton_javelin.SetBool("KnightSelected", false);
            animator_enemy_wizard.SetBool("KnightSelected", false);
            animator_enemy_knight.SetBool("KnightSelected", false);
            animator_enemy_knight_shield.SetBool("KnightSelected", false);
            animator_enemy_king.SetBool("KnightSelected", false);
        }
    }
}
