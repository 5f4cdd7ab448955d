/*
 * Wraps a TextMeshPro dropdown as a menu row. On Awake it takes its color block from the
 * YuGfBootstrap config. EventSystem select and deselect callbacks then switch the dropdown label
 * between the config's selected and unselected text colors.
 */
using Solbetor.Core;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Solbetor.GameFlow
{
    public sealed class YuGfDropdown : TaltaLorMonoBehaviour, ISelectHandler, IDeselectHandler
    {
        public TMP_Text label;
        public TMP_Dropdown dropdown;
        public TMP_Text dropdownLabel;

        #region UNITY FUNCTIONS

        private void Awake()
        {
            dropdown.colors = TaltaLorSingletonBase<YuGfBootstrap>.Instance.Config.menuCanvasSettings.buttonColorBlock;
            // Starts in the unselected color, since no select event has arrived yet.
            UpdateColor(false);
        }

        #endregion

        #region PROPERTY FUNCTIONS

        /// <summary>
        /// Reads the live dropdown value, so callers get whichever option is chosen at the moment
        /// they ask.
        /// </summary>
        public int SelectedIndex => dropdown.value;

        #endregion

        #region EVENT PROPERTY FUNCTIONS

        public void OnSelect(BaseEventData eventData)
        {
            UpdateColor(true);
        }

        public void OnDeselect(BaseEventData eventData)
        {
            UpdateColor(false);
        }

        #endregion

        #region PRIVATE INTERFACE FUNCTIONS

        private void UpdateColor(bool selected)
        {
            dropdownLabel.color = TaltaLorSingletonBase<YuGfBootstrap>.Instance.Config.menuCanvasSettings.GetTextColor(selected);
        }

        #endregion
    }
}
