/*
 * Builds one of the game's two scenes in code, called from the scene-loaded handler with the
 * scene's name. Each part is made by creating GameObjects through Make, adding components and
 * filling their fields. Box, Button, Toggle and Dropdown add colliders and UI widgets; Set fills
 * fields by name through reflection. The game scene is built in a fixed order: ground and
 * selection menu, heroes, bars, dummy, refill stones, enemies, the archer's bow, the
 * cross-references, then the pause and game-over menus. Later steps need the objects made by
 * earlier ones.
 */
using System.Linq;
using System.Reflection;
using Cinemachine;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes in code, as Unity's scene files would: the objects, their fields,
/// the button, toggle and dropdown wiring, the controller's events and the animation events.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The enemy kinds from left to right, the archer nearest the heroes.
    /// </summary>
    public static readonly string[] Kinds = { "archer", "warrior", "skeleton_sword", "skeleton_shield", "skeleton_javelin", "wizard", "knight", "knight_shield", "king" };

    /// <summary>
    /// The world size of each kind's health bar, which EnemyLookAtPlayer keeps when it turns.
    /// </summary>
    static readonly float[] BarSizes = { 1f, 1f, 2.5f, 2.5f, 2.5f, 3f, 3.5f, 1.1f, 2.3f };

    /// <summary>
    /// A name other than these two builds nothing, so that scene loads empty.
    /// </summary>
    public static void Build(string scene)
    {
        if (scene == "MainMenu")
            BuildMainMenu();
        else if (scene == "GameScene")
            BuildGameScene();
    }

    static void BuildMainMenu()
    {
        // Only mainMenuUI starts active, so the main menu is the one panel shown after loading;
        // the other panels wait hidden for the menu scripts to turn them on.
        GameObject mainMenuUI = Make("mainMenuUI");
        GameObject settingsMenuUI = Make("settingsMenuUI", active: false);
        GameObject controlsMenuUI = Make("controlsMenuUI", active: false);
        GameObject creditsMenuUI = Make("creditsMenuUI", active: false);

        // The MainMenu script sits on the panel it controls.
        MainMenu menu = mainMenuUI.AddComponent<MainMenu>();
        menu.mainMenuUI = mainMenuUI;
        menu.settingsMenuUI = settingsMenuUI;
        menu.creditsMenuUI = creditsMenuUI;
        // Each button is a child of its panel, named by its label; a typed "click Play" finds it
        // by that name among active objects.
        Button(mainMenuUI, "Play", menu.PlayGame);
        Button(mainMenuUI, "Settings", menu.Settings);
        Button(mainMenuUI, "Credits", menu.Credits);
        Button(mainMenuUI, "Quit", menu.QuitGame);

        SettingsMenu settings = settingsMenuUI.AddComponent<SettingsMenu>();
        settings.mainMenuUI = mainMenuUI;
        settings.settingsMenuUI = settingsMenuUI;
        settings.controlsMenuUI = controlsMenuUI;
        // No options are passed here, so the resolution dropdown starts with an empty list.
        settings.resolutionDropdown = Dropdown(settingsMenuUI, "resolutionDropdown", settings.SetResolution);
        // The toggle starts at the screen's current fullscreen state, and Toggle sets it before
        // listening, so building it does not call SetFullScreen.
        Toggle(settingsMenuUI, "fullscreenToggle", Screen.fullScreen, settings.SetFullScreen);
        Button(settingsMenuUI, "Controls", settings.Controls);
        Button(settingsMenuUI, "Back", settings.Back);

        ControlsMenu controls = controlsMenuUI.AddComponent<ControlsMenu>();
        controls.settingsMenuUI = settingsMenuUI;
        controls.controlsMenuUI = controlsMenuUI;
        Button(controlsMenuUI, "Back", controls.Back);

        CreditsMenu credits = creditsMenuUI.AddComponent<CreditsMenu>();
        credits.mainMenuUI = mainMenuUI;
        credits.creditsMenuUI = creditsMenuUI;
        Button(creditsMenuUI, "Back", credits.Back);
    }

    static void BuildGameScene()
    {
        // The ground is centred at x 30 and is 90 wide, so it spans x -15 to 75, with its top at y
        // 0. That range covers the heroes at 0, the stones at -5 to -9 and the last enemy at 62.
        GameObject ground = Make("Ground", x: 30f, y: -0.5f);
        // The Ground layer is the one the hero controllers' m_WhatIsGround mask selects.
        ground.layer = LayerMask.NameToLayer("Ground");
        Box(ground, 90f, 1f);

        // The script sits on its own object; the panel it shows and hides is a separate object
        // with a lowercase first letter.
        WeatherAndCharacterSelectionMenu selection = Make("WeatherAndCharacterSelectionMenu").AddComponent<WeatherAndCharacterSelectionMenu>();
        GameObject selectionMenu = Make("weatherAndCharacterSelectionMenu");
        GameObject controlsMenu = Make("controlsMenu", active: false);
        selection.weatherAndCharacterSelectionMenu = selectionMenu;
        selection.controlsMenu = controlsMenu;
        // The chosen index is discarded, and SelectWeather is called. The options run Sunny,
        // Rainy, Snowy, so the default index 0 matches sunnyEnvironment being the one environment
        // active at start.
        selection.weatherSelectionDropdown = Dropdown(selectionMenu, "weatherSelectionDropdown", value => selection.SelectWeather(), "Sunny", "Rainy", "Snowy");
        // All three toggles start off, and all three checkmarks start hidden.
        selection.WarriorToggle = Toggle(selectionMenu, "WarriorToggle", false, selection.SelectWarrior);
        selection.SkeletonToggle = Toggle(selectionMenu, "SkeletonToggle", false, selection.SelectSkeleton);
        selection.KnightToggle = Toggle(selectionMenu, "KnightToggle", false, selection.SelectKnight);
        selection.hero_checkmark = Make("hero_checkmark", selectionMenu, active: false);
        selection.skeleton_checkmark = Make("skeleton_checkmark", selectionMenu, active: false);
        selection.knight_checkmark = Make("knight_checkmark", selectionMenu, active: false);
        Button(selectionMenu, "Play", selection.Play);
        Button(selectionMenu, "MainMenu", selection.MainMenu);
        Button(controlsMenu, "Continue", selection.Continue);
        Button(controlsMenu, "Back", selection.Back);
        selection.sunnyEnvironment = Make("sunnyEnvironment");
        selection.rainyEnvironment = Make("rainyEnvironment", active: false);
        selection.snowyEnvironment = Make("snowyEnvironment", active: false);

        // Only the first hero gets the warrior's split collider; all three start hidden and are
        // also handed to the selection script.
        GameObject hero = selection.hero = Hero("hero", selection, true);
        GameObject skeleton = selection.skeleton = Hero("skeleton", selection, false);
        GameObject knight = selection.knight = Hero("knight", selection, false);
        selection.healthBar_hero_canvas = Make("Canvas_healthBar_hero");
        selection.healthBar_player_skeleton_canvas = Make("Canvas_healthBar_player_skeleton");
        selection.healthBar_player_knight_canvas = Make("Canvas_healthBar_player_knight");
        // Each health-bar script sits on its own canvas and gets a Slider on the same object;
        // Session prints that slider as value/max while the canvas is active.
        HealthBar_Hero heroBar = selection.healthBar_hero_canvas.AddComponent<HealthBar_Hero>();
        HealthBar_Player_Skeleton skeletonBar = selection.healthBar_player_skeleton_canvas.AddComponent<HealthBar_Player_Skeleton>();
        HealthBar_Player_Knight knightBar = selection.healthBar_player_knight_canvas.AddComponent<HealthBar_Player_Knight>();
        heroBar.slider = heroBar.gameObject.AddComponent<Slider>();
        skeletonBar.slider = skeletonBar.gameObject.AddComponent<Slider>();
        knightBar.slider = knightBar.gameObject.AddComponent<Slider>();

        Make("CameraShakeManager").AddComponent<CameraShakeManager>();

        // The dummy stands just left of the heroes' x 0. It is on the Enemy layer, so the heroes'
        // attack mask finds it.
        GameObject dummy = Make("TrainingDummy", x: -1.4f, y: 0.6f);
        dummy.layer = LayerMask.NameToLayer("Enemy");
        dummy.AddComponent<Rigidbody2D>().gravityScale = 3f;
        Box(dummy, 0.6f, 1.2f);
        dummy.AddComponent<TrainingDummy>().animator = dummy.AddComponent<Animator>();

        Collider2D[] stones = new Collider2D[3];
        GameObject[] icons = new GameObject[3];
        // Three stones are placed 2 apart leftward, at x -5, -7 and -9, each with its icon 0.75
        // above it.
        for (int i = 0; i < 3; i++)
        {
            stones[i] = Box(Make("HealthRefillStone" + (i + 1), x: -5f - 2f * i, y: 0.25f), 0.5f, 0.5f);
            // The stones are triggers, so a hero walks through them rather than standing on them.
            stones[i].isTrigger = true;
            icons[i] = Make("HealthRefillIcon" + (i + 1), x: -5f - 2f * i, y: 1f);
        }

        // These two panels are shared: heroes, enemies, the pause menu and the game-over menu all
        // hold the same objects.
        GameObject gameOverMenuUI = Make("gameOverMenuUI", active: false);
        GameObject gameFinishedMenuUI = Make("gameFinishedMenuUI", active: false);

        // These arrays keep each kind's parts by its Kinds index, so that later loops can
        // cross-wire every enemy with every other kind.
        Animator[] enemyAnimators = new Animator[Kinds.Length];
        EnemyStats[] enemyStats = new EnemyStats[Kinds.Length];
        Component[] enemyBars = new Component[Kinds.Length];
        for (int i = 0; i < Kinds.Length; i++)
        {
            // For example, i 0 (archer) goes to x 12, i 1 to 20, i 2 to 26 and i 8 (king) to 62;
            // the extra 2 widens only the gap after the archer.
            GameObject enemy = Make("enemy_" + Kinds[i], x: 12f + 6f * i + (i > 0 ? 2f : 0f), y: 0.6f);
            // Each enemy's tag equals its name, for example "enemy_archer".
            enemy.tag = enemy.name;
            enemy.layer = LayerMask.NameToLayer("Enemy");
            enemy.transform.localScale = new Vector3(2f, 2f, 2f);
            enemy.AddComponent<Rigidbody2D>().gravityScale = 3f;
            Box(enemy, 0.5f, 0.6f);
            // A wider trigger box, 5 wide for the archer and 3 for the rest, is added over the
            // solid 0.5 body.
            Box(enemy, i == 0 ? 5f : 3f, 0.6f).isTrigger = true;
            Animator animator = enemyAnimators[i] = enemy.AddComponent<Animator>();
            // Setting IsPlayerDetected on this animator (a trigger, or a bool turning true) sends
            // LookAtPlayer to the enemy's scripts.
            animator.AddEvent("IsPlayerDetected", "LookAtPlayer");

            EnemyStats stats = enemyStats[i] = enemy.AddComponent<EnemyStats>();
            stats.animator = animator;
            stats.gameFinishedMenuUI = gameFinishedMenuUI;
            stats.hero = hero;
            stats.skeleton = skeleton;
            stats.knight = knight;
            stats.characterSelectionScript = selection;

            EnemyLookAtPlayer look = enemy.AddComponent<EnemyLookAtPlayer>();
            look.characterSelectionScript = selection;
            // The canvas sits 0.5 above the enemy's centre.
            GameObject canvas = Make("Canvas_healthBar_" + Kinds[i], enemy, y: 0.5f);
            // Halving undoes the enemy's scale of 2, so the bar's world size is its BarSizes
            // entry: for the wizard, 3 / 2 = 1.5 local, times 2 gives 3.
            canvas.transform.localScale = new Vector3(BarSizes[i] / 2f, BarSizes[i] / 2f, BarSizes[i] / 2f);
            // Each enemy's look script gets only its own kind's field filled, for example
            // child_enemy_wizard.
            Set(look, "child_enemy_" + Kinds[i], canvas);
            // Bar returns the kind's bar script as a plain Component, so its slider field is
            // filled by name.
            enemyBars[i] = Bar(canvas, Kinds[i]);
            Set(enemyBars[i], "slider", canvas.AddComponent<Slider>());
        }
        // This runs in a second loop because every bar must exist first. Each enemy's stats then
        // gets all nine healthBar_ fields, one per kind, not only its own.
        foreach (EnemyStats stats in enemyStats)
        {
            for (int i = 0; i < Kinds.Length; i++)
                Set(stats, "healthBar_" + Kinds[i], enemyBars[i]);
        }

        // Kinds[0] is the archer, so the first enemy gets the bow.
        GameObject archer = enemyStats[0].gameObject;
        EnemyBow bow = archer.AddComponent<EnemyBow>();
        // Both fire points are 0.4 in front of the left-facing archer, with the lower one 0.2
        // down.
        bow.firePoint_straight = Make("firePoint_straight", archer, x: -0.4f).transform;
        bow.firePoint_under = Make("firePoint_under", archer, x: -0.4f, y: -0.2f).transform;
        // Turning them 180° about y points them left, the way enemies face.
        bow.firePoint_straight.localRotation = bow.firePoint_under.localRotation = Quaternion.Euler(0f, 180f, 0f);
        // The arrow prefab is an inactive root object, not a child of the archer. It has no
        // gravity and a trigger box, so it flies straight and passes through bodies.
        bow.arrowPrefab = Make("arrow", active: false);
        bow.arrowPrefab.AddComponent<Rigidbody2D>().gravityScale = 0f;
        Box(bow.arrowPrefab, 0.4f, 0.1f).isTrigger = true;
        bow.arrowPrefab.AddComponent<EnemyArrow>().characterSelectionScript = selection;
        // This is added after the LookAtPlayer event, so when the archer detects a player it first
        // turns, then shoots.
        enemyAnimators[0].AddEvent("IsPlayerDetected", "Shoot");

        // All three heroes share one set of bars, stones, icons and panels, so whichever one is
        // selected finds the same objects.
        foreach (GameObject player in new[] { hero, skeleton, knight })
        {
            HeroStats stats = player.GetComponent<HeroStats>();
            stats.gameOverMenuUI = gameOverMenuUI;
            stats.characterSelectionScript = selection;
            stats.animator = player.GetComponent<Animator>();
            stats.healthBar_hero = heroBar;
            stats.healthBar_player_skeleton = skeletonBar;
            stats.healthBar_player_knight = knightBar;
            stats.HealthRefillStone1 = stones[0];
            stats.HealthRefillStone2 = stones[1];
            stats.HealthRefillStone3 = stones[2];
            stats.HealthRefillIcon1 = icons[0];
            stats.HealthRefillIcon2 = icons[1];
            stats.HealthRefillIcon3 = icons[2];
        }
        // The selection script and each hero's stats get an animator_enemy_ field for every kind,
        // which makes 36 fills in all.
        for (int i = 0; i < Kinds.Length; i++)
        {
            foreach (object target in new object[] { selection, hero.GetComponent<HeroStats>(), skeleton.GetComponent<HeroStats>(), knight.GetComponent<HeroStats>() })
                Set(target, "animator_enemy_" + Kinds[i], enemyAnimators[i]);
        }

        // Inside the hidden pauseMenuUI, pauseMenu starts active while settings and controls start
        // hidden. Showing pauseMenuUI therefore shows the pause buttons first.
        PauseMenu pause = Make("PauseMenu").AddComponent<PauseMenu>();
        pause.pauseMenuUI = Make("pauseMenuUI", active: false);
        pause.pauseMenu = Make("pauseMenu", pause.pauseMenuUI);
        pause.settingsMenu = Make("settingsMenu", pause.pauseMenuUI, active: false);
        // This second object named controlsMenu lives under pauseMenuUI. A click by name only
        // reaches whichever copy is active.
        pause.controlsMenu = Make("controlsMenu", pause.pauseMenuUI, active: false);
        pause.gameOverMenuUI = gameOverMenuUI;
        pause.hero = hero;
        pause.skeleton = skeleton;
        pause.knight = knight;
        pause.characterSelectionScript = selection;
        Button(pause.pauseMenu, "Resume", pause.Resume);
        Button(pause.pauseMenu, "Settings", pause.Settings);
        Button(pause.pauseMenu, "MainMenu", pause.MainMenu);
        Button(pause.pauseMenu, "Quit", pause.QuitGame);

        // The pause menu's settings repeat the main menu's resolution dropdown, fullscreen toggle
        // and buttons, but on the pause panels.
        SettingsMenu_PauseMenu settings = pause.settingsMenu.AddComponent<SettingsMenu_PauseMenu>();
        settings.pauseMenu = pause.pauseMenu;
        settings.settingsMenu = pause.settingsMenu;
        settings.controlsMenu = pause.controlsMenu;
        settings.resolutionDropdown = Dropdown(pause.settingsMenu, "resolutionDropdown", settings.SetResolution);
        Toggle(pause.settingsMenu, "fullscreenToggle", Screen.fullScreen, settings.SetFullScreen);
        Button(pause.settingsMenu, "Controls", settings.Controls);
        Button(pause.settingsMenu, "Back", settings.Back);

        ControlsMenu_PauseMenu controls = pause.controlsMenu.AddComponent<ControlsMenu_PauseMenu>();
        controls.settingsMenu = pause.settingsMenu;
        controls.controlsMenu = pause.controlsMenu;
        Button(pause.controlsMenu, "Back", controls.Back);

        // PlayAgain, MainMenu and Quit appear on both panels; Continue appears only on the
        // game-finished one.
        GameOverMenu gameOver = Make("GameOverMenu").AddComponent<GameOverMenu>();
        gameOver.gameFinishedMenuUI = gameFinishedMenuUI;
        gameOver.hero = hero;
        gameOver.skeleton = skeleton;
        gameOver.knight = knight;
        gameOver.characterSelectionScript = selection;
        Button(gameOverMenuUI, "PlayAgain", gameOver.PlayAgain);
        Button(gameOverMenuUI, "MainMenu", gameOver.MainMenu);
        Button(gameOverMenuUI, "Quit", gameOver.QuitGame);
        Button(gameFinishedMenuUI, "Continue", gameOver.Continue);
        Button(gameFinishedMenuUI, "PlayAgain", gameOver.PlayAgain);
        Button(gameFinishedMenuUI, "MainMenu", gameOver.MainMenu);
        Button(gameFinishedMenuUI, "Quit", gameOver.QuitGame);
    }

    /// <summary>
    /// A playable hero, hidden until selected, standing on the ground at x 0.
    /// </summary>
    static GameObject Hero(string name, WeatherAndCharacterSelectionMenu selection, bool warrior)
    {
        // Heroes start hidden at x 0, 0.6 above the ground's top.
        GameObject hero = Make(name, y: 0.6f, active: false);
        Rigidbody2D rb = hero.AddComponent<Rigidbody2D>();
        rb.gravityScale = 3f;
        // The warrior's solid box covers only the lower half (0.6 high, offset -0.3). The
        // crouch-disable box added below fills the upper half, so both together span the same 1.2
        // as the other heroes' single box.
        Box(hero, 0.6f, warrior ? 0.6f : 1.2f, warrior ? -0.3f : 0f);
        Animator animator = hero.AddComponent<Animator>();
        // Each of the three attack triggers sends Attack to the hero's scripts when set.
        foreach (string attack in new[] { "Attack1", "Attack2", "Attack3" })
            animator.AddEvent(attack, "Attack");

        CharacterController2D controller = hero.AddComponent<CharacterController2D>();
        // GetMask returns an int, and reflection will not store a boxed int in a LayerMask field,
        // so the value is cast first.
        Set(controller, "m_WhatIsGround", (LayerMask)LayerMask.GetMask("Ground"));
        // The ground check sits 0.5 below the hero's centre, and the ceiling check 0.6 above.
        Set(controller, "m_GroundCheck", Make("GroundCheck", hero, y: -0.5f).transform);
        Set(controller, "m_CeilingCheck", Make("CeilingCheck", hero, y: 0.6f).transform);
        if (warrior)
            Set(controller, "m_CrouchDisableCollider", Box(hero, 0.6f, 0.6f, 0.3f));

        PlayerMovement movement = hero.AddComponent<PlayerMovement>();
        movement.characterSelectionScript = selection;
        movement.controller = controller;
        movement.animator = animator;
        movement.rb = rb;
        // The controller gets new events here, and the movement script's landing and crouch
        // handlers are subscribed to them.
        controller.OnLandEvent = new UnityEvent();
        controller.OnLandEvent.AddListener(movement.onLanding);
        controller.OnCrouchEvent = new CharacterController2D.BoolEvent();
        controller.OnCrouchEvent.AddListener(movement.onCrouching);

        PlayerAttack attacker = hero.AddComponent<PlayerAttack>();
        attacker.characterSelectionScript = selection;
        attacker.animator = animator;
        // The attack point is 0.5 in front of the hero, and enemyLayers limits hits to the Enemy
        // layer of the dummy and enemies.
        attacker.attackPoint = Make("AttackPoint", hero, x: 0.5f).transform;
        attacker.enemyLayers = LayerMask.GetMask("Enemy");

        // HeroStats is added with no fields filled; BuildGameScene fills them once the panels,
        // bars, stones and enemies exist.
        hero.AddComponent<HeroStats>();
        hero.AddComponent<CinemachineImpulseSource>();
        return hero;
    }

    /// <summary>
    /// Any kind other than the eight named cases gets the king's bar; among Kinds, only "king"
    /// reaches the default.
    /// </summary>
    static Component Bar(GameObject canvas, string kind)
    {
        switch (kind)
        {
            case "archer": return canvas.AddComponent<HealthBar_Archer>();
            case "warrior": return canvas.AddComponent<HealthBar_Warrior>();
            case "skeleton_sword": return canvas.AddComponent<HealthBar_Skeleton_Sword>();
            case "skeleton_shield": return canvas.AddComponent<HealthBar_Skeleton_Shield>();
            case "skeleton_javelin": return canvas.AddComponent<HealthBar_Skeleton_Javelin>();
            case "wizard": return canvas.AddComponent<HealthBar_Wizard>();
            case "knight": return canvas.AddComponent<HealthBar_Knight>();
            case "knight_shield": return canvas.AddComponent<HealthBar_Knight_Shield>();
            default: return canvas.AddComponent<HealthBar_King>();
        }
    }

    /// <summary>
    /// The object is activated or hidden before parenting, and its position is local to the parent,
    /// or to the world when parent is null.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f, bool active = true)
    {
        GameObject made = new GameObject(name);
        made.SetActive(active);
        made.transform.SetParent(parent?.transform);
        made.transform.localPosition = new Vector3(x, y);
        return made;
    }

    /// <summary>
    /// The offset moves the box only vertically, by y.
    /// </summary>
    static BoxCollider2D Box(GameObject owner, float width, float height, float y = 0f)
    {
        BoxCollider2D box = owner.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0f, y);
        return box;
    }

    /// <summary>
    /// The new child's name is what a typed click looks for.
    /// </summary>
    static void Button(GameObject panel, string name, UnityAction call)
    {
        Make(name, panel).AddComponent<Button>().onClick.AddListener(call);
    }

    static Toggle Toggle(GameObject panel, string name, bool isOn, UnityAction<bool> call)
    {
        Toggle toggle = Make(name, panel).AddComponent<Toggle>();
        // isOn is set before the listener is added, so the starting value calls nothing.
        toggle.isOn = isOn;
        toggle.onValueChanged.AddListener(call);
        return toggle;
    }

    /// <summary>
    /// With no options passed, the dropdown starts empty.
    /// </summary>
    static Dropdown Dropdown(GameObject panel, string name, UnityAction<int> call, params string[] options)
    {
        Dropdown dropdown = Make(name, panel).AddComponent<Dropdown>();
        dropdown.AddOptions(options.ToList());
        dropdown.onValueChanged.AddListener(call);
        return dropdown;
    }

    /// <summary>
    /// Fills a field by its name, private too, as the scene's serialized values would.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        // GetField returns null when no instance field has that name, so a mistyped or missing
        // field throws here and stops the build. The value must also be assignable to the field's
        // type.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
