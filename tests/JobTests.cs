/*
 * Each test drives the game through a Play session with typed commands and checks the text printed
 * since the previous Do call. Because Do returns only new output, a message printed in an earlier
 * batch is not seen again, and the order of calls within one Play decides which menu or position
 * the next command acts on. Play.As starts a session already in the game scene with the chosen
 * hero, while new Play() starts at the main menu. Some checks read object state directly through
 * Play.Find, Play.X or Engine.Objects. Every new Play fixes the random seed at 7, so counts that
 * depend on chance come out the same on each run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of ../shared/JOBS.md, played from the start as a player would.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Expected resolution list: ascending, each size once. The assertions expect it to be followed
    /// by "1920 x 1080".
    /// </summary>
    const string Sizes = "[800 x 600 | 1024 x 768 | 1280 x 720 | 1280 x 1024 | 1360 x 768 | 1366 x 768 | 1920 x 1080]";

    [Fact]
    public void MainMenuStepsBetweenItsPanelsPlaysAndQuits()
    {
        Play play = new Play();
        Assert.Contains("settingsMenuUI shown", play.Do("click Settings"));
        Assert.Contains("mainMenuUI shown", play.Do("press Escape"));
        Assert.Contains("creditsMenuUI shown", play.Do("click Credits"));
        Assert.Contains("creditsMenuUI hidden", play.Do("click Back"));
        // Credits is opened again so that the next Escape is tested from the credits panel rather
        // than from the main menu.
        play.Do("click Credits");
        Assert.Contains("mainMenuUI shown", play.Do("press Escape"));
        Assert.Contains("scene GameScene", play.Do("click Play"));

        // Needs a second session because the first one has already left for GameScene, and Quit is
        // clicked from the main menu.
        Play quitting = new Play();
        Assert.Contains("quit", quitting.Do("click Quit"));
        // Checks that the session really ended, not only that "quit" was printed.
        Assert.True(quitting.Session.Ended);
    }

    [Fact]
    public void SettingsListEachSizeOnceAndSetTheScreen()
    {
        Play play = new Play();
        Assert.Contains("resolutionDropdown " + Sizes + " 1920 x 1080", play.Do("click Settings"));
        // Fullscreen stays on when only the resolution changes, and the next step keeps 1280 x
        // 1024 when only fullscreen changes, so each control leaves the other's setting alone.
        Assert.Contains("screen 1280 x 1024 fullscreen", play.Do("choose resolutionDropdown 1280 x 1024"));
        Assert.Contains("screen 1280 x 1024 windowed", play.Do("toggle fullscreenToggle off"));
        Assert.Contains("controlsMenuUI shown", play.Do("click Controls"));
        Assert.Contains("settingsMenuUI shown", play.Do("press Escape"));
        // Both commands run in one batch, so the "hidden" printed by Back is part of the returned
        // text.
        Assert.Contains("controlsMenuUI hidden", play.Do("click Controls", "click Back"));

        // The pause menu has its own pages, named without the UI suffix (settingsMenu,
        // controlsMenu, pauseMenu). Each Back steps up one page.
        Play paused = Play.As("hero");
        Assert.Contains("resolutionDropdown " + Sizes + " 1920 x 1080", paused.Do("press Escape", "click Settings"));
        Assert.Contains("screen 800 x 600 fullscreen", paused.Do("choose resolutionDropdown 800 x 600"));
        Assert.Contains("screen 800 x 600 windowed", paused.Do("toggle fullscreenToggle off"));
        Assert.Contains("controlsMenu shown", paused.Do("click Controls"));
        Assert.Contains("settingsMenu shown", paused.Do("click Back"));
        Assert.Contains("pauseMenu shown", paused.Do("click Back"));
    }

    [Fact]
    public void SelectionShowsOneHeroAndOneWeatherThenStartsThePlay()
    {
        Play play = new Play();
        play.Do("click Play");
        // With no hero chosen yet, Play must not move on to the controls menu.
        Assert.DoesNotContain("controlsMenu shown", play.Do("click Play"));
        string warrior = play.Do("toggle WarriorToggle on");
        Assert.Contains("hero_checkmark shown", warrior);
        Assert.Contains("hero shown", warrior);
        // Choosing a hero also sets a flag on enemies (here enemy_king) telling them which hero is
        // in play.
        Assert.Contains("enemy_king WarriorSelected=true", warrior);
        Assert.Contains("enemy_archer KnightSelected=true", play.Do("toggle KnightToggle on"));
        // Picking the skeleton after the knight hides the knight's model and checkmark and clears
        // KnightSelected, so only one hero stays chosen.
        string skeleton = play.Do("toggle SkeletonToggle on");
        Assert.Contains("knight hidden", skeleton);
        Assert.Contains("knight_checkmark hidden", skeleton);
        Assert.Contains("skeleton shown", skeleton);
        Assert.Contains("skeleton_checkmark shown", skeleton);
        Assert.Contains("enemy_archer KnightSelected=false", skeleton);
        Assert.Contains("enemy_archer SkeletonSelected=true", skeleton);
        Assert.Contains("rainyEnvironment shown", play.Do("choose weatherSelectionDropdown Rainy"));
        // Among the three environments, only the chosen one is active.
        Assert.Equal(new[] { "rainyEnvironment" }, new[] { "sunnyEnvironment", "rainyEnvironment", "snowyEnvironment" }.Where(e => Play.Find(e).activeSelf));

        Assert.Contains("controlsMenu shown", play.Do("click Play"));
        Assert.Contains("weatherAndCharacterSelectionMenu shown", play.Do("click Back"));
        // Escape on the controls menu must not open the pause menu.
        Assert.DoesNotContain("pauseMenuUI shown", play.Do("click Play", "press Escape"));
        string started = play.Do("click Play", "click Continue");
        Assert.Contains("controlsMenu hidden", started);
        // The health bar shown belongs to the chosen hero, here the skeleton.
        Assert.Contains("Canvas_healthBar_player_skeleton shown", started);
        Assert.Contains("skeleton at (", play.Do("axis Horizontal 1", "wait 0.3"));

        // Escape in the selection menu goes back to MainMenu without pausing, so time scale is
        // never set to 0.
        Play leaving = new Play();
        leaving.Do("click Play");
        string left = leaving.Do("press Escape");
        Assert.Contains("scene MainMenu", left);
        Assert.DoesNotContain("time scale 0", left);
    }

    [Fact]
    public void HeroWalksTurnsJumpsCrouchesDashesAndBlocks()
    {
        Play play = Play.As("hero");
        Transform hero = Play.Find("hero").transform;
        Assert.Contains("hero at (", play.Do("axis Horizontal 1", "wait 1"));
        // After one second of walking right, the hero must be past x 6.
        Assert.True(hero.position.x > 6f);
        Assert.Contains("facing left", play.Do("axis Horizontal -1", "wait 0.02"));
        // Setting the axis to 0 and waiting lets the hero come to rest before the jump.
        play.Do("axis Horizontal 0", "wait 0.3");

        Assert.Contains("hero IsJumping=true", play.Do("press Jump", "wait 0.1"));
        Assert.True(hero.position.y > 1f);
        Assert.Contains("hero IsJumping=false", play.Do("wait 1"));
        // After a second the hero has landed back at y 0.6, checked to two decimals.
        Assert.Equal(0.6f, hero.position.y, 2);

        float x = play.X;
        Assert.Contains("hero IsCrouching=true", play.Do("hold Crouch", "axis Horizontal 1", "wait 0.5"));
        // Half a second of crouch-walking must cover between 0.5 and 2 units.
        Assert.InRange(play.X - x, 0.5f, 2f);
        Assert.Contains("hero IsCrouching=false", play.Do("release Crouch", "axis Horizontal 0", "wait 0.3"));
        x = play.X;
        Assert.Contains("hero Dash=true", play.Do("press Dash", "wait 0.2"));
        // The axis was set back to 0 earlier, so the more than 2 units covered in 0.2 s come from
        // the dash alone.
        Assert.True(play.X - x > 2f);

        Play knight = Play.As("knight");
        x = knight.X;
        Assert.Contains("knight IsBlocking=true", knight.Do("hold Attack2", "axis Horizontal 1", "wait 0.5"));
        // While blocking, the knight stays in place even though the axis is 1.
        Assert.Equal(x, knight.X, 2);
        Assert.Contains("knight IsBlocking=false", knight.Do("release Attack2", "wait 0.5"));
        // The axis is still 1 after Attack2 is released, so the knight walks more than 2 units in
        // 0.5 s.
        Assert.True(knight.X > x + 2f);
    }

    [Fact]
    public void AttackHitsWhatIsInReachAtMostTwiceASecond()
    {
        Play play = Play.As("hero");
        string air = play.Do("press Attack1");
        Assert.Contains("hero Attack", air);
        Assert.DoesNotContain("Hit!", air);
        // A second attack right after the first is ignored, which keeps attacks to at most about
        // two a second.
        Assert.DoesNotContain("hero Attack", play.Do("press Attack1"));

        // The axis goes to -1 and back to 0 before the wait. The 0.5 s wait lets the attack
        // cooldown pass before the dummy is hit.
        Assert.Contains("TrainingDummy Hit!", play.Do("axis Horizontal -1", "axis Horizontal 0", "wait 0.5", "press Attack1"));
        play.WalkTo(10.8f);
        string hit = play.Do("press Attack1");
        // One hit lowers the archer from 75 to 42, a loss of 33.
        Assert.Contains("Canvas_healthBar_archer 42/75", hit);
        Assert.Contains("enemy_archer Hurt!", hit);
    }

    [Fact]
    public void EachEnemyKindFallsAndTheKingEndsTheGame()
    {
        Play play = Play.As("knight");
        // A single knight fights every kind in the order Scenes.Kinds gives, walking from one
        // enemy to the next.
        foreach (string kind in Scenes.Kinds)
        {
            string fight = play.Defeat(kind);
            Assert.Contains("Canvas_healthBar_" + kind + " hidden", fight);
            Assert.Contains("enemy_" + kind + " IsDead=true", fight);
            // Kinds whose names end in "shield" must block at least once before they fall.
            if (kind.EndsWith("shield"))
                Assert.Contains("enemy_" + kind + " Block!", fight);
            if (kind != "king")
                Assert.DoesNotContain("enemy_" + kind, play.Do("press Attack1", "wait 0.5"));
        }
        // Measured from the end of the king's fight, the finished menu appears after more than 0.4
        // s and by 1 s.
        Assert.DoesNotContain("gameFinishedMenuUI shown", play.Do("wait 0.4"));
        Assert.Contains("gameFinishedMenuUI shown", play.Do("wait 0.6"));
        float x = play.X;
        // After the game ends, input neither attacks nor moves the knight.
        Assert.DoesNotContain("knight Attack", play.Do("axis Horizontal -1", "press Attack1", "wait 0.5"));
        Assert.Equal(x, play.X, 2);
    }

    [Fact]
    public void GameFinishedMenuContinuesPlaysAgainLeavesAndQuits()
    {
        Play play = Finished();
        Assert.Contains("gameFinishedMenuUI hidden", play.Do("click Continue"));
        Assert.Contains("knight at (", play.Do("axis Horizontal -1", "wait 0.5"));
        // Each of these buttons leaves the scene, so every one gets a fresh finished session.
        Assert.Contains("scene GameScene", Finished().Do("click PlayAgain"));
        Assert.Contains("scene MainMenu", Finished().Do("click MainMenu"));
        play = Finished();
        Assert.Contains("quit", play.Do("click Quit"));
        Assert.True(play.Session.Ended);
    }

    /// <summary>
    /// Knight defeats only the king, then waits 1 s, long enough for the finished menu to appear.
    /// </summary>
    static Play Finished()
    {
        Play play = Play.As("knight");
        play.Defeat("king");
        play.Do("wait 1");
        return play;
    }

    [Fact]
    public void ArrowsTakeTwentyUntilTheHeroFallsAndAStoneRefills()
    {
        Play warrior = Play.As("hero");
        string hit = warrior.Shot();
        // Each arrow takes 20 health: 350 becomes 330.
        Assert.Contains("Canvas_healthBar_hero 330/350", hit);
        Assert.Contains("hero Hurt!", hit);
        Assert.Contains("camera shake", hit);
        // Walking to x -5.5 reaches the stone, which hides its icon and restores the bar to 350.
        string refill = warrior.WalkTo(-5.5f);
        Assert.Contains("HealthRefillIcon1 hidden", refill);
        Assert.Contains("Canvas_healthBar_hero 350/350", refill);

        Play skeleton = Play.As("skeleton");
        string shots = "";
        // Shots stop once a death shows up, so the count of "skeleton Hit!" (pieces from Split
        // minus one) is the number of arrows needed, expected to be 8.
        for (int i = 0; i < 10 && !shots.Contains("IsDead"); i++)
            shots += skeleton.Shot();
        Assert.Equal(8, shots.Split("skeleton Hit!").Length - 1);
        Assert.Contains("skeleton IsDead=true", shots);
        // The hero's death is passed on to the enemies (IsHeroDead on enemy_wizard) and brings up
        // the game over menu.
        Assert.Contains("enemy_wizard IsHeroDead=true", shots);
        Assert.Contains("gameOverMenuUI shown", shots);
        float x = skeleton.X;
        skeleton.Do("axis Horizontal 1", "wait 0.5");
        // A dead hero no longer moves on input.
        Assert.Equal(x, skeleton.X, 2);

        Play knight = Play.As("knight");
        // The knight's bar starts at 200, so one arrow leaves 180.
        Assert.Contains("Canvas_healthBar_player_knight 180/200", knight.Shot());
    }

    [Fact]
    public void ArcherTurnsToTheHeroOnEitherSideAndItsArrowHits()
    {
        Play play = Play.As("hero");
        string left = play.WalkTo(7.5f) + play.Do("wait 0.3");
        Assert.Contains("enemy_archer IsPlayerDetected=true", left);
        Assert.Contains("arrow(Clone) hidden", left);
        Assert.Contains("Canvas_healthBar_hero 330/350", left);
        // After the hit the arrow is gone from the world, not merely hidden.
        Assert.DoesNotContain(Engine.Objects, o => o.name == "arrow(Clone)");

        play.WalkTo(18f);
        // The hero first walks past the archer to x 18, then comes back from the right. The archer
        // at x 12 turns right, and its arrow takes the bar from 330 to 310.
        string right = play.WalkTo(16.5f) + play.Do("wait 0.3");
        Assert.Contains("enemy_archer at (12.0, 0.6) facing right", right);
        Assert.Contains("Canvas_healthBar_hero 310/350", right);
    }

    [Fact]
    public void EnemyDetectsTheHeroInReachAndFacesItKeepingItsBarSize()
    {
        Play play = Play.As("hero");
        Transform sword = Play.Find("enemy_skeleton_sword").transform;
        Transform bar = Play.Find("Canvas_healthBar_skeleton_sword").transform;
        Assert.Contains("enemy_skeleton_sword IsPlayerDetected=true", play.WalkTo(23.5f));
        // Beyond reach, the enemy drops detection and prints no position or turn.
        string past = play.WalkTo(30f);
        Assert.Contains("enemy_skeleton_sword IsPlayerDetected=false", past);
        Assert.DoesNotContain("enemy_skeleton_sword at", past);

        string back = play.WalkTo(28f);
        Assert.Contains("enemy_skeleton_sword IsPlayerDetected=true", back);
        Assert.Contains("enemy_skeleton_sword at (26.0, 0.6) facing right", back);
        // The bar's scale makes up for the enemy's flip and scale, so the product of the two stays
        // 2.5 in size on x and z.
        Assert.Equal(2.5f, Mathf.Abs(sword.localScale.x * bar.localScale.x), 3);
        Assert.Equal(2.5f, Mathf.Abs(sword.localScale.z * bar.localScale.z), 3);
        // Output from both walks is joined, since the turn to the left may print during either
        // one.
        Assert.Contains("enemy_skeleton_sword at (26.0, 0.6) facing left", play.WalkTo(22f) + play.WalkTo(24f));
    }

    [Fact]
    public void PauseMenuStopsThePlayAndStepsThroughItsPages()
    {
        Play play = Play.As("hero");
        string paused = play.Do("press Escape");
        Assert.Contains("pauseMenuUI shown", paused);
        Assert.Contains("time scale 0", paused);
        float x = play.X;
        play.Do("axis Horizontal 1", "wait 0.5");
        // While paused, held input does not move the hero.
        Assert.Equal(x, play.X, 2);
        Assert.Contains("time scale 1", play.Do("press Escape"));

        // The axis is reset first so the hero does not walk off after the next resume.
        play.Do("axis Horizontal 0", "press Escape");
        Assert.Contains("settingsMenu shown", play.Do("click Settings"));
        Assert.Contains("controlsMenu shown", play.Do("click Controls"));
        Assert.Contains("settingsMenu shown", play.Do("click Back"));
        Assert.Contains("pauseMenu shown", play.Do("click Back"));
        Assert.Contains("pauseMenuUI hidden", play.Do("click Resume"));
        string again = play.Do("press Escape");
        Assert.Contains("pauseMenuUI shown", again);
        // Reopening the pause menu shows its first page, not the last page that was open.
        Assert.True(Play.Find("pauseMenu").activeSelf && !Play.Find("settingsMenu").activeSelf);

        string left = play.Do("click MainMenu");
        Assert.Contains("scene MainMenu", left);
        // Leaving through the pause menu restores time scale 1 for the main menu.
        Assert.Contains("time scale 1", left);
        play = Play.As("hero");
        play.Do("press Escape");
        Assert.Contains("quit", play.Do("click Quit"));
        Assert.True(play.Session.Ended);
    }
}
