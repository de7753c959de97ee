// Stand-in for Unity's UI components (Graphic, Image, Text, Button, Slider...): not the engine's code.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : Behaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
    }

    public class RawImage : Graphic
    {
        [SerializeField] private Texture m_Texture;
        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Selectable : Behaviour
    {
        [SerializeField] private bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Image image { get { return GetComponent<Image>(); } }
        public virtual bool IsInteractable() { return m_Interactable; }
    }

    public class Button : Selectable { }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();
        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public virtual float value { get { return m_Value; } set { Set(value); } }

        void Set(float v)
        {
            // This clamps to 0..1 with no minValue or maxValue, where Unity clamps to the slider's
            // range, which is 0..1 only by default.
            v = Mathf.Clamp01(v);
            if (m_Value == v) return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }

    public class ScrollRect : Behaviour
    {
        [SerializeField] private float m_VerticalNormalizedPosition = 1;
        public float verticalNormalizedPosition { get { return m_VerticalNormalizedPosition; } set { m_VerticalNormalizedPosition = value; } }
    }

    public class Dropdown : Selectable { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        static EventSystem s_Current;

        public static EventSystem current
        {
            get
            {
                // This finds or creates an EventSystem, where Unity's current gives null when none
                // is active.
                if (s_Current == null) s_Current = Object.FindObjectOfType<EventSystem>();
                if (s_Current == null) s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
                return s_Current;
            }
            set { s_Current = value; }
        }

        // The stand-in has no raycaster: no pointer is ever over a UI object.
        public bool IsPointerOverGameObject(int pointerId) { return false; }
    }
}
