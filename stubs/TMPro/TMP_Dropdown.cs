// Stand-in for TMPro.TMP_Dropdown: a list of options and the chosen index, raising onValueChanged when it changes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// value is an index into options, kept within them; the caption text shows the chosen option's text after each
    /// change. The pop-up list is not shown here.
    /// </summary>
    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string _text;
            [SerializeField] private Sprite _image;

            public OptionData() { }

            public OptionData(string text) => _text = text;

            public string text
            {
                get => _text;
                set => _text = value;
            }

            public Sprite image
            {
                get => _image;
                set => _image = value;
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField] private TMP_Text _captionText;
        [SerializeField] private Image _captionImage;
        [SerializeField] private int _value;
        [SerializeField] private List<OptionData> _options = new List<OptionData>();
        [SerializeField] private DropdownEvent _onValueChanged = new DropdownEvent();

        protected TMP_Dropdown() { }

        /// <summary>Setting a different index (clamped to the options) raises onValueChanged; nothing happens without options.</summary>
        public int value
        {
            get => _value;
            set
            {
                if (_options.Count == 0) return;
                var input = Mathf.Clamp(value, 0, _options.Count - 1);
                if (input == _value) return;
                _value = input;
                RefreshShownValue();
                _onValueChanged.Invoke(_value);
            }
        }

        public List<OptionData> options => _options;

        public DropdownEvent onValueChanged
        {
            get => _onValueChanged;
            set => _onValueChanged = value;
        }

        /// <summary>Adds one option per text, keeping the chosen index.</summary>
        public void AddOptions(List<string> options)
        {
            foreach (var text in options)
                _options.Add(new OptionData(text));
            RefreshShownValue();
        }

        /// <summary>Drops every option; the chosen index goes back to 0 without onValueChanged.</summary>
        public void ClearOptions()
        {
            _options.Clear();
            _value = 0;
            RefreshShownValue();
        }

        /// <summary>Shows the chosen option in the caption text and image.</summary>
        public void RefreshShownValue()
        {
            var data = _value >= 0 && _value < _options.Count ? _options[_value] : null;
            if (_captionText != null) _captionText.text = data?.text ?? "";
            if (_captionImage != null)
            {
                _captionImage.sprite = data?.image;
                _captionImage.enabled = _captionImage.sprite != null;
            }
        }
    }
}
