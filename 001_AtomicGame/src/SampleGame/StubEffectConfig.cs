/*
 * Effect config asset that accepts any target and creates a stub effect tied to this config and
 * that target.
 */
using Atomic.Game;
using UnityEngine;

namespace SampleGame
{
    [CreateAssetMenu(fileName = "StubEffectConfig", menuName = "Atomic/GameEntity/Effects/StubEffectConfig")]
    public sealed class StubEffectConfig : EffectConfig
    {
        public override bool CanApply(IGameEntity target)
        {
            // No condition is checked, so every target passes.
            return true;
        }

        protected override Effect Create(IGameEntity target)
        {
            return new StubEffect(this, target);
        }
    }


}
