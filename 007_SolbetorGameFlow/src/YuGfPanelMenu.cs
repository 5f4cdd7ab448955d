/*
 * Content block shown in place of buttons for a PanelPrefab action. YuGfMenuController sets Config
 * right after instantiating it, and the setter passes the new value to OnConfig subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    public class YuGfPanelMenu : TaltaLorMonoBehaviour
    {
        [SerializeField] private LayoutElement _layoutElement;

        public event Action<YuGfBootstrapConfig> OnConfig;

        public YuGfBootstrapConfig Config
        {
            get => _config;
            set => SetConfig(value);
        }

        private YuGfBootstrapConfig _config;

        private void SetConfig(YuGfBootstrapConfig value)
        {
            _config = value;
            OnConfig?.Invoke(_config);
        }
    }
}
