/*
 * Adds the boot and cursor-visibility behaviours to the context, both using the game-flow
 * singleton. They subscribe to its events only when enabled.
 */
using AtomicEntities.GameContext.Core;
using Solbetor.Core;
using Solbetor.GameFlow;

namespace AtomicEntities.GameContext.Elements
{
    public sealed class GameFlowInstaller : SceneGameContextInstaller
    {
        public override void Install(IGameContext context)
        {
            var gameFlow = TaltaLorSingletonBase<YuGfGameFlow>.Instance;
            var cursor = TaltaLorSingletonBase<TaltaLorCursor>.Instance;
            context.AddBehaviour(new BootBehaviour(gameFlow));
            context.AddBehaviour(new CursorVisibleBehaviour(gameFlow, cursor));
        }
    }
}
