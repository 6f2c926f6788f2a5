using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game started anew from the example's start, played with typed commands; each call returns what
/// the game printed meanwhile.
/// </summary>
public class Play
{
    readonly StringWriter output = new StringWriter();
    int read;
    string hero;

    public readonly Session Session;

    public Play()
    {
        PauseMenu.GameIsPaused = false;
        UnityEngine.Random.InitState(7);
        Session = new Session(output);
        Said();
    }

    /// <summary>
    /// In the game scene with the hero ("hero", "skeleton" or "knight") chosen and in play.
    /// </summary>
    public static Play As(string hero)
    {
        string toggle = hero == "hero" ? "WarriorToggle" : hero == "skeleton" ? "SkeletonToggle" : "KnightToggle";
        Play play = new Play { hero = hero };
        play.Do("click Play", "toggle " + toggle + " on", "click Play", "click Continue");
        return play;
    }

    public string Do(params string[] commands)
    {
        foreach (string command in commands)
            Session.Run(command);
        return Said();
    }

    string Said()
    {
        string all = output.ToString();
        string text = all.Substring(read);
        read = all.Length;
        Assert.DoesNotContain("Exception", text);
        return text;
    }

    public static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);

    public float X => Find(hero).transform.position.x;

    /// <summary>
    /// Walks the hero one frame at a time until it passes x, then lets it come to rest.
    /// </summary>
    public string WalkTo(float x)
    {
        int way = Math.Sign(x - X);
        string text = Do("axis Horizontal " + way);
        for (int i = 0; i < 500 && Math.Sign(x - X) == way; i++)
            text += Do("wait 0.02");
        return text + Do("axis Horizontal 0", "wait 0.3");
    }

    /// <summary>
    /// Walks into the archer's reach, takes its arrow, and walks out again.
    /// </summary>
    public string Shot()
    {
        string text = WalkTo(7.5f) + Do("wait 0.3");
        return text + WalkTo(5f);
    }

    /// <summary>
    /// Walks up to the enemy of that kind and attacks until it falls.
    /// </summary>
    public string Defeat(string kind)
    {
        string text = WalkTo(Find("enemy_" + kind).transform.position.x - 1.2f);
        for (int i = 0; i < 40 && !text.Contains("enemy_" + kind + " IsDead=true"); i++)
            text += Do("press Attack1", "wait 0.5");
        return text;
    }
}
