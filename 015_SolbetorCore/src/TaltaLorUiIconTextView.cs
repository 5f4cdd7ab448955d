/*
 * Colours an icon and a text by an active flag, using serialized active and inactive colours.
 * Setting IsActive reapplies the colours at once, Awake applies the initial state, and subclasses
 * extend Refresh to colour more parts.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Solbetor.Core
{
    public class TaltaLorUiIconTextView : TaltaLorMonoBehaviour
    {
        [SerializeField] protected Color _activeTextColor = Color.white;
        [SerializeField] protected Color _inactiveTextColor = Color.gray;
        [SerializeField] protected Color _activeIconColor = Color.white;
        [SerializeField] protected Color _inactiveIconColor = Color.gray;

        public Image icon;
        public TMP_Text text;

        private bool _isActive;
        public bool IsActive
        {
            get => _isActive;
            set
            {
                // Refresh runs even when the value is unchanged, so setting it also reapplies any
                // changed colour fields.
                _isActive = value;
                Refresh();
            }
        }

        protected virtual void Awake()
        {
            Refresh();
        }

        /// <summary>
        /// Both icon and text must be assigned before Awake, since Refresh writes to each.
        /// </summary>
        protected virtual void Refresh()
        {
            text.color = _isActive ? _activeTextColor : _inactiveTextColor;
            icon.color = _isActive ? _activeIconColor : _inactiveIconColor;
        }
    }
}
