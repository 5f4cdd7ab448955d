/*
 * Registers the game context being installed with the default service locator, so other code can
 * reach it.
 */
using AtomicEntities.GameContext.Core;
using Solbetor.Core;

namespace AtomicEntities.GameContext.Elements
{
    public sealed class DiGameContextInstaller : SceneGameContextInstaller
    {
        public override void Install(IGameContext context)
        {
            TaltaLorServiceLocator.Default.Register(context);
        }
    }
}
