// Stand-in for the Unity engine's player loop (Unity cannot be had here): the frames, time, input,
// screen, log and quit, with only the members that the game's scripts and the example call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs the frames of the loaded scene; the host calls Frame, as Unity's player loop would.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int frame;
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// The objects of the loaded scene, active or not.
        /// </summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>
        /// One frame of 0.02 s: Start of new scripts, FixedUpdate and the physics step (unless time
        /// stands still), Update, coroutines, then destroys and a pending scene load.
        /// </summary>
        public static void Frame()
        {
            frame++;
            Time.now += Time.deltaTime;
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started && s.enabled && Active(s)))
            {
                script.started = true;
                Call(script, "Start");
            }
            if (Time.timeScale > 0f)
            {
                Each("FixedUpdate");
                Physics2D.Step();
            }
            Each("Update");
            foreach (MonoBehaviour script in Scripts())
            {
                if (!Active(script))
                    script.coroutines.Clear();
                foreach (Coroutine coroutine in script.coroutines.Where(c => c.Due).ToList())
                {
                    if (!coroutine.Advance())
                        script.coroutines.Remove(coroutine);
                }
            }
            Input.EndFrame();
            foreach (Object gone in doomed)
            {
                if (gone is Component component)
                    component.gameObject.components.Remove(component);
                else if (gone is GameObject o)
                    Remove(o);
            }
            doomed.Clear();
            SceneManager.LoadPending();
        }

        /// <summary>
        /// Starts anew: no scene, no time passed, no input, the display's own mode.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            doomed.Clear();
            frame = 0;
            Time.now = 0;
            Time.timeScale = 1f;
            Input.Reset();
            Screen.Reset();
            Physics2D.Reset();
            SceneManager.Reset();
            Application.Reset();
        }

        static List<MonoBehaviour> Scripts() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static bool Active(MonoBehaviour s) => !s.destroyed && !s.gameObject.destroyed && s.gameObject.activeInHierarchy;

        static bool Runs(MonoBehaviour s) => s.started && s.enabled && Active(s);

        /// <summary>
        /// Calls the method on the scripts that run at the start of the phase and still do.
        /// </summary>
        static void Each(string method)
        {
            foreach (MonoBehaviour script in Scripts().Where(Runs).ToList())
            {
                if (Runs(script))
                    Call(script, method);
            }
        }

        internal static void Message(GameObject target, string method, params object[] args)
        {
            foreach (MonoBehaviour script in target.components.OfType<MonoBehaviour>().ToList())
                Call(script, method, args);
        }

        /// <summary>
        /// Calls the script's method of that name, private too, if it has one; an exception it
        /// throws is logged, and the frame goes on.
        /// </summary>
        internal static void Call(MonoBehaviour script, string method, params object[] args)
        {
            Type type = script.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo info))
                methods[(type, method)] = info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null || info.GetParameters().Length != args.Length)
                return;
            try
            {
                info.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Application.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message, e.InnerException.StackTrace, LogType.Exception);
            }
        }

        internal static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject o)
            {
                foreach (Component component in o.components)
                    component.destroyed = true;
                foreach (Transform child in o.transform.children)
                    Destroy(child.gameObject);
            }
            doomed.Add(obj);
        }

        static void Remove(GameObject o)
        {
            objects.Remove(o);
            o.transform.SetParent(null);
        }
    }

    public static class Time
    {
        internal static double now;

        public static float timeScale = 1f;

        public static float deltaTime => 0.02f * timeScale;

        public static float fixedDeltaTime => 0.02f;

        public static float time => (float)now;
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        static readonly HashSet<string> down = new HashSet<string>();
        static readonly HashSet<string> up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());

        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);

        public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);

        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

        /// <summary>
        /// Fed by the host: a key or button goes down, or up, for the next frame.
        /// </summary>
        public static void SetButton(string name, bool pressed)
        {
            (pressed ? down : up).Add(name);
        }

        /// <summary>
        /// Fed by the host: the raw axis keeps this value until changed.
        /// </summary>
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            axes.Clear();
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        /// <summary>
        /// The stand-in display's modes, by size, some sizes repeated at other refresh rates.
        /// </summary>
        static readonly Resolution[] modes = new[]
        {
            (800, 600), (800, 600), (1024, 768), (1024, 768), (1280, 720), (1280, 1024),
            (1360, 768), (1366, 768), (1920, 1080), (1920, 1080)
        }.Select(m => new Resolution { width = m.Item1, height = m.Item2 }).ToArray();

        static Screen()
        {
            Reset();
        }

        public static Resolution[] resolutions => modes;

        public static Resolution currentResolution => modes[modes.Length - 1];

        public static int width { get; private set; }

        public static int height { get; private set; }

        public static bool fullScreen { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Reset()
        {
            SetResolution(currentResolution.width, currentResolution.height, true);
        }
    }

    public enum LogType
    {
        Exception,
        Log
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        internal static void Reset()
        {
            logMessageReceived = null;
            quitting = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Application.Log(message.ToString(), "", LogType.Log);
        }
    }

    /// <summary>
    /// Draws nothing: there is no renderer here.
    /// </summary>
    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
    }
}

namespace UnityEngine.Assertions.Must
{
    /// <summary>
    /// Empty: only the namespace is used.
    /// </summary>
    public static class MustExtensions
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        static string pending;
        static Scene active;

        /// <summary>
        /// Raised for the new scene once the old one is gone; the host builds the scene then.
        /// </summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// The scene changes at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        public static Scene GetActiveScene() => active;

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            foreach (GameObject o in Engine.objects)
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            Engine.objects.Clear();
            Physics2D.Reset();
            active = new Scene { name = pending };
            pending = null;
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            pending = null;
            active = default;
            sceneLoaded = null;
        }
    }
}
