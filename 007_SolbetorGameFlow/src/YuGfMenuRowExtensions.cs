using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Solbetor.GameFlow
{
    /// <summary>
    /// Builds panel rows from their prefabs. Each row gets its start value before its listener, so
    /// building a row never calls back.
    /// </summary>
    public static class YuGfMenuRowExtensions
    {
        public static YuGfToggle CreateToggle(this YuGfToggle prefab, Transform parent, string label, bool isOn,
            UnityAction<bool> onChanged)
        {
            YuGfToggle row = Object.Instantiate(prefab, parent);
            row.label.text = label;
            row.toggle.isOn = isOn;
            row.toggle.onValueChanged.AddListener(onChanged);
            return row;
        }

        /// <summary>
        /// One option per value, by its text; selectedIndex indexes values.
        /// </summary>
        public static YuGfDropdown CreateEnumDropdown<T>(this YuGfDropdown prefab, Transform parent, string label,
            IReadOnlyList<T> values, int selectedIndex, UnityAction<int> onChanged)
        {
            YuGfDropdown row = Object.Instantiate(prefab, parent);
            row.label.text = label;
            row.dropdown.ClearOptions();
            row.dropdown.AddOptions(values.Select(value => value.ToString()).ToList());
            row.dropdown.value = selectedIndex;
            row.dropdown.onValueChanged.AddListener(onChanged);
            return row;
        }

        /// <summary>
        /// The range is set before the value, so the value is not clamped to the prefab's range.
        /// </summary>
        public static YuGfSliderWithVolume CreateSliderWithVolume(this YuGfSliderWithVolume prefab, Transform parent,
            string label, float value, UnityAction<float> onChanged, float minValue, float maxValue)
        {
            YuGfSliderWithVolume row = Object.Instantiate(prefab, parent);
            row.label.text = label;
            row.slider.minValue = minValue;
            row.slider.maxValue = maxValue;
            row.slider.value = value;
            row.volume.text = value.ToString("0.##");
            row.slider.onValueChanged.AddListener(onChanged);
            return row;
        }
    }
}
