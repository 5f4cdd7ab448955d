/*
 * Persistent input object that, on its first awake, wires the on-screen touch controls into the
 * default player input, but only when the device is judged touchable. Showing the controller
 * therefore takes effect only on such devices. Hiding and the debug panel toggles apply
 * everywhere.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.ExtInput
{
    public sealed class YuInInputGlobal : TaltaLorSingletonDontDestroyOnLoad<YuInInputGlobal>
    {
        [SerializeField] private YuInInputTouchController _touchController;
        [SerializeField] private YuInInputUi _ui;

        private bool _isMobileTouchable;

        protected override void AwakeOnce()
        {
            base.AwakeOnce();

            _isMobileTouchable = YuInInputHelper.IsMobileTouchable();
            if (_isMobileTouchable)
            {
                _touchController.RegisterPlayerInput(YuInInput.PlayerDefault);
            }
        }

        public void ShowController()
        {
            // On devices not judged touchable this assigns false, so the controls stay hidden.
            _touchController.Visible = _isMobileTouchable;
        }

        public void HideController()
        {
            _touchController.Visible = false;
        }

        public void ShowDebugUi()
        {
            _ui.gameObject.SetActive(true);
        }

        public void HideDebugUi()
        {
            _ui.gameObject.SetActive(false);
        }
    }
}
