// Stand-in for the engine's UI library (UnityEngine.UI): graphics with a colour, images, texts,
// buttons, dropdowns, input fields and sliders. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public Font font;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class InputField : Selectable
    {
        public string text = string.Empty;
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float current;
        public float value
        {
            get { return current; }
            // No clamping is done here, whereas Unity's Slider clamps the value to its minimum and
            // maximum (0 to 1 by default).
            set { if (value != current) { current = value; onValueChanged.Invoke(value); } }
        }
    }

    public class Dropdown : Selectable
    {
        [System.Serializable]
        public class OptionData
        {
            public string text;
            public Sprite image;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }
        public class DropdownEvent : UnityEvent<int> { }

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        int current;
        public int value
        {
            get { return current; }
            set
            {
                int v = Mathf.Clamp(value, 0, Mathf.Max(0, options.Count - 1));
                if (v != current) { current = v; onValueChanged.Invoke(v); }
            }
        }
        public void ClearOptions() { options.Clear(); current = 0; }
        public void AddOptions(List<string> names) { foreach (string n in names) options.Add(new OptionData(n)); }
    }
}
