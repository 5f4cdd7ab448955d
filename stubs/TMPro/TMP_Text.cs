// Stand-in for TMPro.TMP_Text: the text, font size, style, alignment and colour of a TextMeshPro text (nothing is drawn).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// Text is stored as set (null is kept as ""). preferredWidth/preferredHeight estimate the laid-out size with a plain
    /// font model: every character half the font size wide, every line 1.2 times the font size high.
    /// </summary>
    public abstract class TMP_Text : MaskableGraphic, ILayoutSource
    {
        private const float CharacterWidth = 0.5f;
        private const float LineHeight = 1.2f;

        [SerializeField] protected string m_text = "";
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected FontStyles m_fontStyle = FontStyles.Normal;
        [SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;

        protected TMP_Text() { }

        public virtual string text
        {
            get => m_text;
            set => m_text = value ?? "";
        }

        public float fontSize
        {
            get => m_fontSize;
            set => m_fontSize = value;
        }

        public FontStyles fontStyle
        {
            get => m_fontStyle;
            set => m_fontStyle = value;
        }

        public TextAlignmentOptions alignment
        {
            get => m_textAlignment;
            set => m_textAlignment = value;
        }

        public float preferredWidth
        {
            get
            {
                var longest = 0;
                foreach (var line in Lines)
                    longest = Mathf.Max(longest, line.Length);
                return longest * m_fontSize * CharacterWidth;
            }
        }

        public float preferredHeight => string.IsNullOrEmpty(m_text) ? 0f : Lines.Length * m_fontSize * LineHeight;

        private string[] Lines => (m_text ?? "").Split('\n');

        float ILayoutSource.LayoutMin(int axis) => 0f;

        float ILayoutSource.LayoutPreferred(int axis) => axis == 0 ? preferredWidth : preferredHeight;
    }
}
