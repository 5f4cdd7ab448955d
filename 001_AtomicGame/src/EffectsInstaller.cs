/*
 * Installer hook that delegates to EffectsUseCase to add an empty effect list and its ticking
 * behaviour.
 */
namespace Atomic.Game
{
    using System;

    [Serializable]
    public sealed class EffectsInstaller : IGameEntityInstaller
    {
        public void Install(IGameEntity entity)
        {
            EffectsUseCase.InstallEffects(entity);
        }
    }
}
