/*
 * Sets IsInputEnabled on a YuCaCameraManagerInput on the manager's GameObject, and does nothing if
 * none exists.
 */
using UnityEngine;

namespace Solbetor.ExtCamera
{
    public static class YuCaCameraManagerExtensions
    {
        public static void ExtIsInputEnabled(this YuCaCameraManager cameraManager, bool value)
        {
            if (cameraManager.TryGetComponent(out YuCaCameraManagerInput input))
            {
                input.IsInputEnabled = value;
            }
        }
    }
}
