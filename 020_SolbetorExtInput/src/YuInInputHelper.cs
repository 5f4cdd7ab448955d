/*
 * True only on a mobile platform when the default player's active input is Touch and a touchscreen
 * exists; reading PlayerDefault also triggers its lazy creation.
 */
using UnityEngine;
using UnityEngine.InputSystem;

namespace Solbetor.ExtInput
{
    public static class YuInInputHelper
    {
        public static bool IsMobileTouchable()
        {
            return Application.isMobilePlatform
                && YuInInput.PlayerDefault.ActiveInputType == YuInPlayerInput.YuInInputType.Touch
                && Touchscreen.current != null;
        }
    }
}
