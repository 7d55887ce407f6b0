// Stand-in for Unity's UI controls (UnityEngine.UI): Selectable, Button, Toggle, InputField, Slider,
// Scrollbar and Dropdown keep their values and raise their events. Nothing is drawn or raycast;
// Button and Toggle take a click through IPointerClickHandler, as the host drives them.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        Graphic m_TargetGraphic;

        /// <summary>The target graphic as an Image; unset, the Image beside it (as the editor wires it).</summary>
        public Image image
        {
            get => m_TargetGraphic is Image i && i != null ? i : GetComponent<Image>();
            set => m_TargetGraphic = value;
        }
        public bool interactable { get; set; } = true;
        public ColorBlock colors { get; set; } = new ColorBlock { normalColor = Color.white };
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button presses it here; Unity's Button ignores clicks other than the
            // left button.
            if (IsActive() && interactable) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_IsOn;

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any button flips it here; Unity's Toggle reacts only to the left button.
            if (IsActive() && interactable) isOn = !isOn;
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        SubmitEvent m_OnEndEdit = new SubmitEvent();
        OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        Text m_TextComponent;
        string m_Text = "";

        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        /// <summary>The label showing the text; unset, the child "Text" of Unity's default InputField.</summary>
        public Text textComponent
        {
            get => m_TextComponent != null ? m_TextComponent : m_TextComponent = transform.Find("Text").GetComponent<Text>();
            set => m_TextComponent = value;
        }
        public string text
        {
            get => m_Text;
            set
            {
                value ??= "";
                if (m_Text == value) return;
                m_Text = value;
                textComponent.text = value;
                m_OnValueChanged.Invoke(value);
            }
        }
        /// <summary>Gives the field the keyboard focus; headless there is no keyboard.</summary>
        public void ActivateInputField() { }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        SliderEvent m_OnValueChanged = new SliderEvent();
        float m_MinValue, m_MaxValue = 1f, m_Value;

        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
        public float value { get => m_Value; set => Set(value); }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == v) return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        float m_Value;
        /// <summary>
        /// No event is raised; Unity's Scrollbar raises onValueChanged when the value changes.
        /// </summary>
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }
        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        List<OptionData> m_Options = new List<OptionData>();
        DropdownEvent m_OnValueChanged = new DropdownEvent();
        int m_Value;

        public List<OptionData> options { get => m_Options; set => m_Options = value; }
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || m_Options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                m_OnValueChanged.Invoke(m_Value);
            }
        }
        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
        }
        /// <summary>Shows the chosen option in the caption; nothing is drawn here.</summary>
        public void RefreshShownValue() { }
    }
}
