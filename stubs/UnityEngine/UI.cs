// A stand-in for the Unity engine, not Unity: the UI components that src/ uses, holding their
// state; the events that scripts wire to them.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (var call in listeners.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public sealed class Font : Object
    {
        public Font(string name) { this.name = name; }
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public Font font;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public class SliderEvent : UnityEvent<float> { }

        public float minValue, maxValue = 1f;
        public bool wholeNumbers;
        public SliderEvent onValueChanged = new SliderEvent();
        float current;

        // As the engine's slider does, a value is kept within its range, rounded when whole
        // numbers are asked for, and a change is announced.
        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(wholeNumbers ? (float)System.Math.Round(value) : value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
