// Stand-in for Unity's UI (UnityEngine.UI): the widgets src/ uses, holding their state as plain
// values; the stand-in player shows them and sends the typed clicks and input to them.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>The Image on the same object, as the prefab holds it.</summary>
        public Image image { get { return gameObject.GetComponent<Image>() ?? gameObject.AddComponent<Image>(); } }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && enabled && gameObject.activeInHierarchy) onClick.Invoke();
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = string.Empty;
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        int selected;
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        /// <summary>Kept within the options; a change is sent to onValueChanged.</summary>
        public int value
        {
            get { return selected; }
            set
            {
                int v = value < 0 || options.Count == 0 ? 0 : value >= options.Count ? options.Count - 1 : value;
                if (v == selected) return;
                selected = v;
                onValueChanged.Invoke(v);
            }
        }

        public void ClearOptions() { options.Clear(); selected = 0; }

        public void AddOptions(List<string> optionList)
        {
            foreach (string o in optionList) options.Add(new OptionData(o));
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float current, min, max = 1f;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get { return min; } set { min = value; this.value = current; } }
        public float maxValue { get { return max; } set { max = value; this.value = current; } }

        /// <summary>Kept within minValue and maxValue; a change is sent to onValueChanged.</summary>
        public float value
        {
            get { return current; }
            set
            {
                float v = System.Math.Min(System.Math.Max(value, min), max);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
