// Stand-in for the Unity engine's UI components (UnityEngine.UI): Text, Image, Slider, Toggle, Button, ScrollRect.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        /// <summary>
        /// Plain field keeps null; Unity's Text setter stores an empty string instead.
        /// </summary>
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Slider : MonoBehaviour
    {
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        float min, max = 1, current;

        // Changing a bound clamps the value again, as Unity does.
        public float minValue { get { return min; } set { min = value; this.value = current; } }
        public float maxValue { get { return max; } set { max = value; this.value = current; } }

        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, min, max);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }

        public float normalizedValue
        {
            // Exact equality here; Unity's Slider also returns 0 when the bounds are only
            // approximately equal.
            get { return max == min ? 0 : (current - min) / (max - min); }
            set { this.value = min + (max - min) * Mathf.Clamp01(value); }
        }
    }

    public class Toggle : MonoBehaviour
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool toggled;

        public bool isOn
        {
            get { return toggled; }
            set
            {
                if (value == toggled) return;
                toggled = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class ScrollRect : MonoBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        float horizontal, vertical;

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontal, vertical); }
            // Fires at once; Unity's ScrollRect moves its content and raises onValueChanged later,
            // in LateUpdate.
            set
            {
                float h = Mathf.Clamp01(value.x), v = Mathf.Clamp01(value.y);
                if (h == horizontal && v == vertical) return;
                horizontal = h;
                vertical = v;
                onValueChanged.Invoke(normalizedPosition);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return horizontal; }
            set { normalizedPosition = new Vector2(value, vertical); }
        }
    }
}
