/*
 * Covers the narrower rules under the job tests: only the warrior crouches and dashes, shield
 * kinds block some hits, a dead archer stops shooting, a blocked arrow does no harm, a stone
 * refills only once, and Escape is ignored under the game over menu. Each test starts from Play.As
 * and checks printed text.
 */
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void OnlyTheWarriorCrouchesAndDashes()
    {
        Play play = Play.As("skeleton");
        // Crouch and Dash are both tried with a non-warrior hero, and the output must contain
        // neither flag.
        string tried = play.Do("hold Crouch", "axis Horizontal 1", "wait 0.3", "press Dash", "wait 0.3");
        Assert.DoesNotContain("IsCrouching", tried);
        Assert.DoesNotContain("Dash=", tried);
    }

    [Fact]
    public void ShieldKindsBlockSomeHitsAndLoseNothingOnABlock()
    {
        Play play = Play.As("knight");
        // From x 30.8 the knight can reach enemy_skeleton_shield.
        play.WalkTo(30.8f);
        int blocks = 0, hits = 0;
        string attack = "";
        // The loop stops at the death or after 20 attacks in all.
        while (!attack.Contains("IsDead=true") && blocks + hits < 20)
        {
            attack = play.Do("press Attack1", "wait 0.5");
            bool blocked = attack.Contains("enemy_skeleton_shield Block!");
            // Each attack either is blocked or changes the bar, never both and never neither.
            Assert.NotEqual(blocked, attack.Contains("Canvas_healthBar_skeleton_shield "));
            if (blocked)
                blocks++;
            else
                hits++;
        }
        Assert.Equal(4, hits);
        // It always takes exactly 4 hits that land. The number of blocks depends on chance, which
        // is fixed by the seed, and must fall between 1 and 8.
        Assert.InRange(blocks, 1, 8);
    }

    [Fact]
    public void DeadArcherShootsNoMore()
    {
        Play play = Play.As("knight");
        play.Defeat("archer");
        // Walking back and forth through where the archer's reach was brings no arrow and no
        // detection.
        string back = play.WalkTo(4f) + play.WalkTo(8f) + play.Do("wait 0.5");
        Assert.DoesNotContain("arrow", back);
        Assert.DoesNotContain("IsPlayerDetected=true", back);
    }

    [Fact]
    public void BlockedArrowTakesNothingAndEndsTheBlock()
    {
        Play play = Play.As("knight");
        string walk = play.Do("axis Horizontal 1");
        // The knight walks in one frame at a time until the archer detects it, with at most 200
        // steps.
        for (int i = 0; i < 200 && !walk.Contains("IsPlayerDetected=true"); i++)
            walk = play.Do("wait 0.02");
        string blocked = play.Do("axis Horizontal 0", "hold Attack2", "wait 0.4");
        Assert.Contains("knight Block!", blocked);
        // A blocked arrow ends the block even though Attack2 is still held. It causes no shake and
        // leaves the bar unchanged.
        Assert.Contains("knight IsBlocking=false", blocked);
        Assert.DoesNotContain("camera shake", blocked);
        Assert.DoesNotContain("Canvas_healthBar_player_knight", blocked);
        Assert.False(Play.Find("knight").GetComponent<PlayerMovement>().isPlayerBlocking);
    }

    [Fact]
    public void UsedStoneRefillsNoMore()
    {
        Play play = Play.As("hero");
        play.Shot();
        Assert.Contains("Canvas_healthBar_hero 350/350", play.WalkTo(-5.5f));
        Assert.Contains("Canvas_healthBar_hero 330/350", play.Shot());
        string again = play.WalkTo(-5.5f);
        // The second visit to the stone neither heals nor touches any icon.
        Assert.DoesNotContain("Canvas_healthBar_hero", again);
        Assert.DoesNotContain("HealthRefillIcon", again);
    }

    [Fact]
    public void EscapeIsIgnoredUnderTheGameOverMenu()
    {
        Play play = Play.As("skeleton");
        string shots = "";
        // The skeleton hero is shot until the game over menu appears.
        for (int i = 0; i < 10 && !shots.Contains("gameOverMenuUI shown"); i++)
            shots += play.Shot();
        string escape = play.Do("press Escape");
        Assert.DoesNotContain("pauseMenuUI", escape);
        Assert.DoesNotContain("time scale", escape);
    }
}
