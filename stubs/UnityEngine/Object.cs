// Stand-in for the Unity engine (Unity cannot be had here): objects, components, scripts and
// coroutines, with only the members that the game's scripts and the example call.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// True for an object that exists and is not destroyed.
        /// </summary>
        public static implicit operator bool(Object exists) => exists != null && !exists.destroyed;

        /// <summary>
        /// Takes the object out of physics at once and out of the scene at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        /// <summary>
        /// Copies the object and its components, fields as they are, as an active root object.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            foreach (Component component in original.components)
            {
                if (!(component is Transform))
                    copy.Attach(component.Copy());
            }
            copy.transform.localScale = original.transform.localScale;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.Wake();
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public string tag = "Untagged";
        public int layer;

        public Transform transform { get; }

        /// <summary>
        /// The new object joins the loaded scene.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (activeInHierarchy)
                Wake();
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                    return found;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            if (activeInHierarchy)
                Wake();
            return component;
        }

        /// <summary>
        /// Calls the method, private too, on every script of the object.
        /// </summary>
        public void SendMessage(string methodName)
        {
            Engine.Message(this, methodName);
        }

        /// <summary>
        /// Finds active objects only.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.Find(o => o.name == name && !o.destroyed && o.activeInHierarchy);
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        /// <summary>
        /// Awake for each script of this object and its active children that has not woken yet.
        /// </summary>
        internal void Wake()
        {
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour script && !script.awoken)
                {
                    script.awoken = true;
                    Engine.Call(script, "Awake");
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                    child.gameObject.Wake();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// Runs the routine to its first yield at once; the rest runs in the frames after.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine };
            if (coroutine.Advance())
                coroutines.Add(coroutine);
            return coroutine;
        }

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            copy.coroutines = new List<Coroutine>();
            return copy;
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal int frame;
        internal double resumeAt;

        /// <summary>
        /// Runs to the next yield; false once the routine has ended.
        /// </summary>
        internal bool Advance()
        {
            if (!routine.MoveNext())
                return false;
            frame = Engine.frame;
            resumeAt = Time.now + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }

        internal bool Due => Engine.frame > frame && Time.now >= resumeAt - 1e-6;
    }

    /// <summary>
    /// Counts scaled time, so it stands still while Time.timeScale is 0.
    /// </summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
