/*
 * Drives the game from typed commands and writes only what changed after each one. The constructor
 * resets the engine, builds each loaded scene through Scenes.Build, and loads the main menu. Run
 * turns a command into input, or into a widget change found by name among active objects, then
 * advances frames. Print compares the scene against the snapshots in the dictionaries and writes
 * the differences: scene, shown and hidden objects, widgets, animator parameters, bodies, camera
 * shakes, time scale and screen. A scene load clears all snapshots, so everything in the new scene
 * is reported afresh.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the game from typed commands, as a player at the keys would, and after each prints what a
/// player would see change.
/// </summary>
public class Session
{
    readonly TextWriter output;
    /// <summary>
    /// This is set by the scene-loaded handler and cleared by Print once it has announced the
    /// scene.
    /// </summary>
    bool loaded;
    /// <summary>
    /// These three hold the last printed time scale, screen text and impulse count, so only changes
    /// are printed.
    /// </summary>
    float timeScale;
    string screen;
    int shakes;
    /// <summary>
    /// This field is replaced by each Print's fresh snapshot, so it is not readonly.
    /// </summary>
    Dictionary<GameObject, (bool shown, bool self)> objects = new Dictionary<GameObject, (bool, bool)>();
    readonly Dictionary<GameObject, (Vector3 at, bool right)> bodies = new Dictionary<GameObject, (Vector3, bool)>();
    readonly Dictionary<GameObject, string> widgets = new Dictionary<GameObject, string>();
    readonly Dictionary<Animator, Dictionary<string, object>> animators = new Dictionary<Animator, Dictionary<string, object>>();

    /// <summary>
    /// True once the game has quit.
    /// </summary>
    public bool Ended { get; private set; }

    /// <summary>
    /// Starts the game anew on the main menu.
    /// </summary>
    public Session(TextWriter output)
    {
        // Engine.Reset clears the scene, quit and log events, so it must run before the handlers
        // below subscribe.
        this.output = output;
        Engine.Reset();
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Scenes.Build(scene.name);
            loaded = true;
        };
        Application.logMessageReceived += (condition, stackTrace, type) => output.WriteLine(condition);
        Application.quitting += () => Ended = true;
        timeScale = Time.timeScale;
        screen = Screen();
        shakes = CinemachineImpulseSource.impulses;
        // LoadScene only marks the scene pending; the Frame call builds it at the frame's end and
        // then runs one more frame. Print then announces the scene and everything shown in it.
        SceneManager.LoadScene("MainMenu");
        Frame();
        Print();
    }

    /// <summary>
    /// Runs one typed command, and at least one frame unless nothing answers it.
    /// </summary>
    public void Run(string line)
    {
        // A blank line or one starting with # does nothing and runs no frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return;
        string name = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "press":
                // "press" holds the keys down for one frame, then releases them. The release is
                // seen in the frame Run adds at the end, because Input clears both sets after
                // every frame.
                foreach (string key in words.Skip(1))
                    Input.SetButton(key, true);
                Frame();
                foreach (string key in words.Skip(1))
                    Input.SetButton(key, false);
                break;
            case "hold":
            case "release":
                // "hold" and "release" each send a single edge; an axis, by contrast, keeps its
                // value across frames until changed.
                Input.SetButton(name, words[0] == "hold");
                break;
            case "axis":
                Input.SetAxis(name, Number(words[2]));
                break;
            case "click":
                // Only active objects are searched, so "click Back" reaches the Back button on the
                // visible panel. A missing target prints a message and runs no frame.
                Button button = Active<Button>(name);
                if (button == null)
                    return;
                button.onClick.Invoke();
                break;
            case "toggle":
                Toggle toggle = Active<Toggle>(name);
                if (toggle == null)
                    return;
                // Setting isOn raises the toggle's onValueChanged when the value actually changes,
                // as Unity's Toggle does.
                toggle.isOn = words[2] == "on";
                break;
            case "choose":
                Dropdown dropdown = Active<Dropdown>(name);
                if (dropdown == null)
                    return;
                // The rest of the line is joined, so an option containing spaces can be chosen.
                string text = string.Join(" ", words.Skip(2));
                int index = dropdown.options.FindIndex(option => option.text == text);
                if (index < 0)
                {
                    output.WriteLine("no option " + text);
                    return;
                }
                dropdown.value = index;
                break;
            case "wait":
                // Together with the frame after the switch, this runs round(seconds / 0.02)
                // frames: "wait 1" runs 49 here plus 1 more, making 50. The loop stops early if
                // the game quits.
                for (int i = 1; i < Math.Round(Number(name) / Time.fixedDeltaTime) && !Ended; i++)
                    Frame();
                break;
            default:
                output.WriteLine("unknown command " + words[0]);
                return;
        }
        Frame();
        Print();
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// One frame; a scene that it loads gets one more, so that its scripts have started.
    /// </summary>
    void Frame()
    {
        // The scene load happens at the end of Engine.Frame, and Start runs only at the start of a
        // frame. The extra frame lets a new scene's scripts start before anything is printed.
        bool before = loaded;
        Engine.Frame();
        if (loaded && !before)
            Engine.Frame();
    }

    T Active<T>(string name) where T : Component
    {
        // When several active objects share the name, the first in scene order that has the
        // component wins.
        T found = Engine.Objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        if (found == null)
            output.WriteLine("no active " + name);
        return found;
    }

    void Print()
    {
        if (loaded)
        {
            output.WriteLine("scene " + SceneManager.GetActiveScene().name);
            // After a load, every snapshot is cleared, so the new scene's objects, widgets and
            // bodies are all reported as new.
            objects.Clear();
            bodies.Clear();
            widgets.Clear();
            animators.Clear();
            loaded = false;
        }

        // An object is told of where it turns by itself, not where only its parent did.
        Dictionary<GameObject, (bool shown, bool self)> now = Engine.Objects.ToDictionary(o => o, o => (o.activeInHierarchy, o.activeSelf));
        foreach (KeyValuePair<GameObject, (bool shown, bool self)> pair in now)
        {
            (bool shown, bool self) was = objects.TryGetValue(pair.Key, out var seen) ? seen : (false, pair.Value.self);
            GameObject parent = pair.Key.transform.parent?.gameObject;
            bool parentTurned = parent != null && now[parent].shown != (objects.TryGetValue(parent, out var parentSeen) && parentSeen.shown);
            // For example, hiding pauseMenuUI prints only "pauseMenuUI hidden", not its children;
            // a child whose own active flag changed is still reported.
            if (pair.Value.shown != was.shown && (!parentTurned || pair.Value.self != was.self))
                output.WriteLine(pair.Key.name + (pair.Value.shown ? " shown" : " hidden"));
        }
        // Objects removed since the last print are reported hidden, if they were shown.
        foreach (GameObject gone in objects.Keys.Where(o => !now.ContainsKey(o) && objects[o].shown))
            output.WriteLine(gone.name + " hidden");
        objects = now;

        // A widget is told of when it changes in sight or comes into sight.
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            string state = Widget(o);
            if (state != null && (!widgets.TryGetValue(o, out string was) || was != state))
                output.WriteLine(o.name + " " + state);
            // Non-widgets are stored too, as null, and inactive objects are forgotten below, so a
            // widget that reappears is printed again.
            widgets[o] = state;
        }
        foreach (GameObject o in Engine.Objects.Where(o => !o.activeInHierarchy))
            widgets.Remove(o);

        foreach (Animator animator in Engine.Objects.Select(o => o.GetComponent<Animator>()).Where(a => a != null))
        {
            animators.TryGetValue(animator, out Dictionary<string, object> was);
            foreach (KeyValuePair<string, object> parameter in animator.parameters)
            {
                object before = null;
                was?.TryGetValue(parameter.Key, out before);
                if (parameter.Value is int count)
                {
                    // A trigger is stored as a count, so each setting since the last print gets
                    // its own "!" line; for example, a count going from 1 to 3 prints two lines.
                    for (int i = before is int counted ? counted : 0; i < count; i++)
                        output.WriteLine(animator.name + " " + parameter.Key + "!");
                }
                else if (!parameter.Value.Equals(before))
                    output.WriteLine(animator.name + " " + parameter.Key + "=" + Text(parameter.Value));
            }
            animators[animator] = new Dictionary<string, object>(animator.parameters);
        }

        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Rigidbody2D>() != null))
        {
            Vector3 at = o.transform.position;
            // Enemies are drawn facing left, everything else facing right.
            bool right = (o.transform.rotation * new Vector3(o.transform.localScale.x, 0f)).x > 0f != (o.GetComponent<EnemyLookAtPlayer>() != null);
            // Smaller moves are not printed, and the stored position changes only when a line is
            // printed, so slow drifts add up until they reach 0.05.
            if (!bodies.TryGetValue(o, out var was) || (at - was.at).magnitude >= 0.05f || right != was.right)
            {
                output.WriteLine(o.name + " at (" + Text(at.x, "0.0") + ", " + Text(at.y, "0.0") + ") facing " + (right ? "right" : "left"));
                bodies[o] = (at, right);
            }
        }

        // The loop prints one line for each impulse generated since the last print.
        for (; shakes < CinemachineImpulseSource.impulses; shakes++)
            output.WriteLine("camera shake");
        if (Time.timeScale != timeScale)
            output.WriteLine("time scale " + Text(timeScale = Time.timeScale));
        if (Screen() != screen)
            output.WriteLine(screen = Screen());
    }

    static string Widget(GameObject o)
    {
        if (o.GetComponent<Slider>() is Slider slider)
            return Text(slider.value) + "/" + Text(slider.maxValue);
        if (o.GetComponent<Toggle>() is Toggle toggle)
            return toggle.isOn ? "on" : "off";
        if (o.GetComponent<Dropdown>() is Dropdown dropdown)
            return "[" + string.Join(" | ", dropdown.options.Select(option => option.text)) + "] " + dropdown.options.ElementAtOrDefault(dropdown.value)?.text;
        return null;
    }

    static string Screen() => "screen " + UnityEngine.Screen.width + " x " + UnityEngine.Screen.height + (UnityEngine.Screen.fullScreen ? " fullscreen" : " windowed");

    static string Text(object value, string format = "0.#")
    {
        if (value is bool on)
            return on ? "true" : "false";
        // Adding 0.0 turns -0 into 0. With "0.#", 0.56 prints as "0.6" and 2.0 as "2"; with "0.0",
        // positions always keep one decimal, so 1 prints as "1.0".
        return (Math.Round(Convert.ToDouble(value), 1) + 0.0).ToString(format, CultureInfo.InvariantCulture);
    }
}
