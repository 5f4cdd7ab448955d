using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Asset that builds one kind of effect for a target that accepts it.
    /// </summary>
    public abstract class EffectConfig : ScriptableObject, IEffectConfig
    {
        public abstract bool CanApply(IGameEntity target);

        protected abstract Effect Create(IGameEntity target);

        public bool Apply(IGameEntity target, out Effect effect)
        {
            effect = CanApply(target) ? Create(target) : null;
            return effect != null;
        }
    }
}
