/*
 * Holds the label and toggle of one toggle row, and on Awake applies the shared button color block
 * from the YuGfBootstrap config to the toggle.
 */
using TMPro;
using UnityEngine.UI;
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    public sealed class YuGfToggle : TaltaLorMonoBehaviour
    {
        public TMP_Text label;
        public Toggle toggle;

        #region UNITY FUNCTIONS
        
        private void Awake()
        {
            toggle.colors = TaltaLorSingletonBase<YuGfBootstrap>.Instance.Config.menuCanvasSettings.buttonColorBlock;
        }
        
        #endregion
    }
}
