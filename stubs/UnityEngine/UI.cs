// Stand-in for UnityEngine.UI (Graphic, Text, Image, Selectable, Button, Slider, InputField,
// ScrollRect) and UnityEngine.Events (UnityEvent, UnityAction). Nothing is drawn: each widget keeps
// its state, and events call their listeners when invoked (a Slider or InputField when its value changes).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();
        public void RemoveAllListeners() => listeners.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        /// <summary>
        /// Only listeners added by AddListener run here; Unity's Invoke also calls the persistent
        /// listeners set in the Inspector, which this stub does not keep.
        /// </summary>
        public void Invoke() { foreach (Delegate d in listeners.ToArray()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (Delegate d in listeners.ToArray()) ((UnityAction<T0>)d)(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0f;
        public float maxValue = 1f;
        private float _value;

        /// <summary>Clamped to [minValue, maxValue]; a change calls the onValueChanged listeners.</summary>
        public float value
        {
            get => Mathf.Clamp(_value, minValue, maxValue);
            set
            {
                float nuevo = Mathf.Clamp(value, minValue, maxValue);
                if (nuevo == _value) return;
                _value = nuevo;
                onValueChanged.Invoke(nuevo);
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        private string _text = "";

        /// <summary>A change calls the onValueChanged listeners.</summary>
        public string text
        {
            get => _text;
            set
            {
                // Any string is stored as given; Unity's InputField also cuts it to characterLimit
                // and applies its content-type validation, which this stub does not do.
                string nuevo = value ?? "";
                if (nuevo == _text) return;
                _text = nuevo;
                onValueChanged.Invoke(nuevo);
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }
}
