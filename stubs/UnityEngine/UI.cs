// Stand-in for Unity's UI and events (Unity cannot be had here): sliders, toggles, dropdowns and
// buttons that the host clicks, with only the members that the game's scripts and the example call.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke() => new List<UnityAction>(calls).ForEach(call => call());
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0) => new List<UnityAction<T0>>(calls).ForEach(call => call(arg0));
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// The value is kept between 0 and maxValue.
    /// </summary>
    public class Slider : MonoBehaviour
    {
        float max = 1f;
        float current;

        public float maxValue
        {
            get => max;
            set { max = value; this.value = current; }
        }

        public float value
        {
            get => current;
            set => current = System.Math.Clamp(value, 0f, max);
        }
    }

    public class Toggle : MonoBehaviour
    {
        bool on;

        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>
        /// A change raises onValueChanged.
        /// </summary>
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }

        public class ToggleEvent : UnityEvent<bool>
        {
        }
    }

    public class Dropdown : MonoBehaviour
    {
        int current;

        public List<OptionData> options = new List<OptionData>();

        public DropdownEvent onValueChanged = new DropdownEvent();

        /// <summary>
        /// The chosen option's index; a change raises onValueChanged.
        /// </summary>
        public int value
        {
            get => current;
            set
            {
                if (current == value)
                    return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            current = 0;
        }

        public void AddOptions(List<string> optionTexts)
        {
            optionTexts.ForEach(text => options.Add(new OptionData(text)));
        }

        /// <summary>
        /// Nothing to draw here.
        /// </summary>
        public void RefreshShownValue()
        {
        }

        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        public class DropdownEvent : UnityEvent<int>
        {
        }
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}
