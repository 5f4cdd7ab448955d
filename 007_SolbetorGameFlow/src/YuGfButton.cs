using TMPro;
using UnityEngine.UI;
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    /// <summary>
    /// Labelled button row that takes its colours from the shared menu config.
    /// </summary>
    public sealed class YuGfButton : TaltaLorMonoBehaviour
    {
        public TMP_Text label;
        public Button button;

        #region UNITY FUNCTIONS

        private void Awake()
        {
            button.colors = TaltaLorSingletonBase<YuGfBootstrap>.Instance.Config.menuCanvasSettings.buttonColorBlock;
        }

        #endregion
    }
}
