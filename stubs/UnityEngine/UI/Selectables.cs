// Stand-in for Unity's UI controls (engine is not available here): Button, Toggle(Group), Slider, InputField, Dropdown
// keep their state and fire their events as Unity's do.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Takes the pointer press (as Unity's does) so that a click on it or its children lands on it.
    public class Selectable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable { get; set; } = true;

        /// <summary>
        /// Unity's check also honours a parent CanvasGroup whose interactable is off; no
        /// CanvasGroup is consulted here.
        /// </summary>
        protected bool Usable(PointerEventData eventData) => eventData.button == PointerEventData.InputButton.Left && isActiveAndEnabled && interactable;

        /// <summary>
        /// Both handlers do nothing here. Unity's press and release also update the pressed state,
        /// the selection and the colour or sprite transition.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData) { }
        public void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick { get; } = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Usable(eventData)) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        bool _isOn;
        ToggleGroup _group;

        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        public bool isOn
        {
            get => _isOn;
            set => Set(value, true);
        }

        // Joins the group while enabled; the group keeps one toggle on.
        public ToggleGroup group
        {
            get => _group;
            set
            {
                // Unlike Unity, a toggle that is already on when it joins a group does not switch
                // the group's other toggles off.
                _group?.toggles.Remove(this);
                _group = value;
                if (isActiveAndEnabled) OnEnable();
            }
        }

        internal void Set(bool value, bool notify)
        {
            if (_isOn == value) return;
            _isOn = value;
            // Unity's rule: the last toggle on in a group without allowSwitchOff stays on.
            if (_group != null && _group.isActiveAndEnabled && isActiveAndEnabled && (_isOn || (!_group.toggles.Any(t => t._isOn) && !_group.allowSwitchOff)))
            {
                _isOn = true;
                foreach (var t in _group.toggles.ToArray())
                    if (t != this) t.Set(false, notify);
            }
            if (notify) onValueChanged.Invoke(_isOn);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Usable(eventData)) isOn = !isOn;
        }

        void OnEnable()
        {
            if (_group != null && !_group.toggles.Contains(this)) _group.toggles.Add(this);
        }

        void OnDisable() => _group?.toggles.Remove(this);
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        public IEnumerable<Toggle> ActiveToggles() => toggles.Where(t => t.isOn).ToList();
    }

    public class Slider : Selectable
    {
        float _value;

        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        // Unity's default range, 0 to 1.
        public float value
        {
            get => _value;
            set
            {
                value = Math.Clamp(value, 0f, 1f);
                if (_value == value) return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable
    {
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        string _text = "";

        public UnityEvent<string> onValueChanged { get; } = new UnityEvent<string>();
        public UnityEvent<string> onEndEdit { get; } = new UnityEvent<string>();
        public OnValidateInput onValidateInput { get; set; }

        // Each character passes onValidateInput (a '\0' answer drops it), as in Unity.
        public string text
        {
            get => _text;
            set
            {
                // Unity's setter also cuts the text to characterLimit; no limit is applied here.
                value ??= "";
                if (onValidateInput != null)
                {
                    var s = "";
                    foreach (var c in value)
                    {
                        var v = onValidateInput(s, s.Length, c);
                        if (v != '\0') s += v;
                    }
                    value = s;
                }
                if (_text == value) return;
                _text = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text { get; set; }
        }

        int _value;
        Text _caption;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public UnityEvent<int> onValueChanged { get; } = new UnityEvent<int>();

        // The label showing the chosen option (a child "Label" when the scene gave none).
        public Text captionText
        {
            get
            {
                // Unity's captionText is only the Text the scene assigned, and it can be null;
                // here a missing one is created as a child.
                if (_caption == null)
                {
                    var label = new GameObject("Label");
                    label.transform.SetParent(transform, false);
                    _caption = label.AddComponent<Text>();
                }
                return _caption;
            }
        }

        public int value
        {
            get => _value;
            set
            {
                if (value == _value || options.Count == 0) return;
                _value = Math.Clamp(value, 0, options.Count - 1);
                Refresh();
                onValueChanged.Invoke(_value);
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            _value = 0;
            Refresh();
        }

        void Refresh() => captionText.text = options.Count > 0 ? options[_value].text : "";
    }
}
