// Stand-in for UnityEngine.UI.ColorBlock: the tint colours a Selectable uses per state.
using System;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock : IEquatable<ColorBlock>
    {
        /// <summary>
        /// Unlike Unity's ColorBlock, no property exposes these fields, and there are no == or !=
        /// operators.
        /// </summary>
        [SerializeField] private Color _normalColor;
        [SerializeField] private Color _highlightedColor;
        [SerializeField] private Color _pressedColor;
        [SerializeField] private Color _selectedColor;
        [SerializeField] private Color _disabledColor;
        [SerializeField] private float _colorMultiplier;
        [SerializeField] private float _fadeDuration;

        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            _normalColor = new Color32(255, 255, 255, 255),
            _highlightedColor = new Color32(245, 245, 245, 255),
            _pressedColor = new Color32(200, 200, 200, 255),
            _selectedColor = new Color32(245, 245, 245, 255),
            _disabledColor = new Color32(200, 200, 200, 128),
            _colorMultiplier = 1f,
            _fadeDuration = 0.1f
        };

        public bool Equals(ColorBlock other) =>
            _normalColor == other._normalColor && _highlightedColor == other._highlightedColor && _pressedColor == other._pressedColor &&
            _selectedColor == other._selectedColor && _disabledColor == other._disabledColor &&
            _colorMultiplier == other._colorMultiplier && _fadeDuration == other._fadeDuration;

        public override bool Equals(object obj) => obj is ColorBlock other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(_normalColor, _highlightedColor, _pressedColor, _selectedColor, _disabledColor, _colorMultiplier, _fadeDuration);

    }
}
