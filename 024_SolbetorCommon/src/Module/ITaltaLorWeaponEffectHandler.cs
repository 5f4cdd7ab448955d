/*
 * Weapon hit effect contract; OnHit receives the hit arguments and must assign the out nextEffect
 * flag.
 */
using UnityEngine;

namespace Solbetor.Common.Module
{
    public interface ITaltaLorWeaponEffectHandler
    {
        // 우선순위 (낮을수록 먼저)
        public int Order { get; }

        public void OnHit(TaltaLorWeaponEventArgs args, out bool nextEffect);
    }
}
