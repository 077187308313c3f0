// Stand-in for Unity's UI components (UnityEngine.UI): nothing is drawn; they keep the values the
// scripts set, and buttons, sliders and toggles raise their events.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
    }

    public class Image : MaskableGraphic
    {
        private float fill = 1;

        public Sprite sprite { get; set; }

        /// <summary>Kept within 0..1, as in Unity.</summary>
        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp(value, 0, 1);
        }
    }

    public class Selectable : Behaviour
    {
        private Image targetImage;

        public bool interactable { get; set; } = true;

        /// <summary>The Image on the same object unless one was set.</summary>
        public Image image
        {
            get => targetImage != null ? targetImage : GetComponent<Image>();
            set => targetImage = value;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float current;

        /// <summary>
        /// Unlike Unity's Slider, changing minValue or maxValue here does not clamp the current
        /// value again or raise onValueChanged.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        /// <summary>Clamped to minValue..maxValue; a change raises onValueChanged, as in Unity.</summary>
        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v != current)
                {
                    current = v;
                    onValueChanged.Invoke(v);
                }
            }
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool on;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        /// <summary>A change raises onValueChanged, as in Unity.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                if (value != on)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content { get; set; }
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        /// <summary>
        /// Stored as given; Unity computes it from the content and viewport sizes.
        /// </summary>
        public float horizontalNormalizedPosition { get; set; }
    }

    public class Scrollbar : Selectable
    {
        /// <summary>
        /// Unity's Scrollbar keeps value within 0..1 and raises onValueChanged on a change; here it
        /// is a plain stored number.
        /// </summary>
        public float value { get; set; }
    }
}
