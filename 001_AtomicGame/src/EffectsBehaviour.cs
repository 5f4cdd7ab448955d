/*
 * Each fixed tick advances every effect on the entity and discards those that report completion.
 * Removal goes through EffectsUseCase, which edits this same list while the loop runs.
 */
namespace Atomic.Game
{
    using System.Collections.Generic;

    public sealed class EffectsBehaviour : IGameEntityInit, IGameEntityFixedTick
    {
        /// <summary>
        /// Cached in Init; FixedTick assumes Init has already run.
        /// </summary>
        private IList<Effect> _effects;
        public void Init(IGameEntity entity)
        {
            _effects = GameEntityAPI.GetEffects(entity);
        }

        public void FixedTick(IGameEntity entity, float deltaTime)
        {
            for (var i = 0; i < _effects.Count; i++)
            {
                var effect = _effects[i];
                effect.Update(deltaTime);

                if (effect.IsCompleted)
                {
                    var count = _effects.Count;
                    EffectsUseCase.DiscardEffect(entity, effect);
                    // The index is stepped back only when the discard really shrank the list, so
                    // the effect that moved into slot i is not skipped.
                    if (_effects.Count < count)
                    {
                        i--;
                    }
                }
            }
        }
    }
}
