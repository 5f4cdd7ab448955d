/*
 * Extends the icon and text view with a second text whose colour follows IsActive, applied after
 * the base class colours the first text and icon.
 */
using TMPro;
using UnityEngine;

namespace Solbetor.Core
{
    public sealed class TaltaLorUiIconText2View : TaltaLorUiIconTextView
    {
        [SerializeField] Color _activeText2Color = Color.white;
        [SerializeField] Color _inactiveText2Color = Color.gray;
        
        public TMP_Text text2;

        protected override void Refresh()
        {
            base.Refresh();
            text2.color = IsActive ? _activeText2Color : _inactiveText2Color;
        }
    }
}
