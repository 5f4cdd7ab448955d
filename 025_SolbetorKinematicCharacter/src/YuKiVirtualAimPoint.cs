/*
 * On Awake, adds a wire-sphere debug drawer with debugging switched on to this object.
 */
using Solbetor.Core;

namespace Solbetor.Kinematic.Character {
    public class YuKiVirtualAimPoint : TaltaLorMonoBehaviour
    {
        private void Awake()
        {
            var debugWireSphere = gameObject.AddComponent<TaltaLorDebugDrawWireSphere>();
            debugWireSphere.isDebugging = true;
        }
    }
}
