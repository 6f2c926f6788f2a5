// Stand-in for Unity's Animator and the animation clips behind it (Unity cannot be had here): it
// keeps the parameters that the scripts set and, where the host names them, calls the methods that
// a clip's animation events would call.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, List<string>> events = new Dictionary<string, List<string>>();

        /// <summary>
        /// Each parameter's value: a bool, a float, or for a trigger how many times it was set.
        /// </summary>
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>
        /// The clip that this trigger, or this bool turning true, plays calls the method by
        /// SendMessage.
        /// </summary>
        public void AddEvent(string parameter, string methodName)
        {
            if (!events.ContainsKey(parameter))
                events[parameter] = new List<string>();
            events[parameter].Add(methodName);
        }

        public void SetTrigger(string name)
        {
            parameters[name] = (parameters.TryGetValue(name, out object count) ? (int)count : 0) + 1;
            Play(name);
        }

        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            parameters[name] = value;
            if (value && !was)
                Play(name);
        }

        public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && value is bool on && on;

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        void Play(string parameter)
        {
            if (events.TryGetValue(parameter, out List<string> methods))
                methods.ForEach(gameObject.SendMessage);
        }
    }
}
