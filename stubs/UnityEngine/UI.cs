// Stand-in for the Unity engine: uGUI (UnityEngine.UI) and the event system
// (UnityEngine.EventSystems). The widgets keep their values and raise their events; nothing is drawn
// and no pointer ever hits them.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public float distance;
    }

    // The first enabled EventSystem is the current one.
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable()
        {
            if (current == null) current = this;
        }

        void OnDisable()
        {
            if (current == this) current = null;
        }

        // Nothing is drawn, so no pointer is ever over the UI.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get; set; }
    }

    public class Text : Graphic
    {
        string value = "";

        public virtual string text
        {
            get => value;
            set => this.value = value ?? "";
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        bool on;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        // A change of value sends onValueChanged.
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    // The value is kept between minValue and maxValue; a change sends onValueChanged.
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        float current;
        float min;
        float max = 1f;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue
        {
            get => min;
            set
            {
                min = value;
                Set(current);
            }
        }

        public float maxValue
        {
            get => max;
            set
            {
                max = value;
                Set(current);
            }
        }

        public float value
        {
            get => current;
            set => Set(value);
        }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, min, max);
            if (current.Equals(v)) return;
            current = v;
            onValueChanged.Invoke(v);
        }
    }

    public class HorizontalLayoutGroup : UIBehaviour
    {
    }
}
