// Stand-in for UnityEngine.UI controls (engine): Button, Toggle, Slider, Dropdown and InputField keep their values and fire their events when code clicks or sets them.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        private Image _image;
        public bool interactable { get; set; } = true;
        public ColorBlock colors { get; set; }
        // The target graphic; unset, it is the Image beside the control, as the editor sets it.
        public Image image { get => _image != null ? _image : GetComponent<Image>(); set => _image = value; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        private bool _isOn;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public bool isOn
        {
            get => _isOn;
            set { if (_isOn == value) return; _isOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// Not clamped and fires no event here, unlike Unity's Slider, which keeps value within
        /// minValue and maxValue and invokes onValueChanged on a change.
        /// </summary>
        public float value { get; set; }
    }

    public class Dropdown : Selectable
    {
        public class DropdownEvent : UnityEvent<int> { }
        public class OptionData { }
        private int _value;
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        // Kept within the options; a change fires onValueChanged.
        public int value
        {
            get => _value;
            set
            {
                int v = Mathf.Clamp(value, 0, Mathf.Max(0, options.Count - 1));
                if (v == _value) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }

        /// <summary>
        /// The texts are dropped here; Unity keeps each one as its option's text.
        /// </summary>
        public void AddOptions(List<string> texts) { foreach (string t in texts) options.Add(new OptionData()); }
        public void ClearOptions() { options.Clear(); _value = 0; }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        private string _text = "";
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public string text
        {
            get => _text;
            set { string v = value ?? ""; if (v == _text) return; _text = v; onValueChanged.Invoke(v); }
        }
    }
}
