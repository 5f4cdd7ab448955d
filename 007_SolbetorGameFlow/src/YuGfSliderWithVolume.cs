/*
 * Holds the label, slider and value text of one slider row, and on Awake gives the slider the
 * shared button color block from the YuGfBootstrap config.
 */
using Solbetor.Core;
using TMPro;
using UnityEngine.UI;

namespace Solbetor.GameFlow
{
    public sealed class YuGfSliderWithVolume : TaltaLorMonoBehaviour
    {
        public TMP_Text label;
        public Slider slider;
        public TMP_Text volume;


        #region UNITY FUNCTIONS

        private void Awake()
        {
            slider.colors = TaltaLorSingletonBase<YuGfBootstrap>.Instance.Config.menuCanvasSettings.buttonColorBlock;
        }
        
        #endregion
    }
}
