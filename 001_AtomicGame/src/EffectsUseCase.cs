/*
 * Sets up effect storage on an entity, and applies or removes effects. Composite configs are
 * expanded recursively into their children. Only single configs create Effect instances, and these
 * join the entity's list, which EffectsBehaviour then ticks.
 */
namespace Atomic.Game
{
    using System.Collections.Generic;
    using Elements;

    public static class EffectsUseCase
    {
        public static void InstallEffects(this IGameEntity entity)
        {
            // The list starts with capacity 0 and grows as effects are applied.
            GameEntityAPI.AddEffects(entity, new ReactiveList<Effect>(0));
            entity.AddBehaviour(new EffectsBehaviour());
        }
  
        /// <summary>
        /// A null entity yields false without asking the config.
        /// </summary>
        public static bool CanApplyEffect(this IGameEntity entity, EffectConfig config)
        {
            return entity != null && config.CanApply(entity);
        }

        /// <summary>
        /// Nested composites recurse to any depth. A single config adds an effect only when the
        /// entity has an effect list and Apply succeeds. Other config types are ignored.
        /// </summary>
        public static void ApplyEffect(this IGameEntity entity, IEffectConfig config)
        {
            if (config is EffectConfigComposite composite)
            {
                foreach (var effect in composite.Effects)
                {
                    entity.ApplyEffect(effect);
                }
                return;
            }

            if (config is EffectConfig singleEffect
                && GameEntityAPI.HasEffects(entity)
                && singleEffect.Apply(entity, out var resultEffect))
            {
                GameEntityAPI.GetEffects(entity).Add(resultEffect);
            }
        }

        /// <summary>
        /// Short-circuiting means Complete runs only after a successful removal. The result is
        /// false when the entity has no list or the effect was not in it.
        /// </summary>
        public static bool DiscardEffect(this IGameEntity entity, Effect effect)
        {
            return GameEntityAPI.HasEffects(entity) && GameEntityAPI.GetEffects(entity).Remove(effect) && effect.Complete();
        }
    }
}
