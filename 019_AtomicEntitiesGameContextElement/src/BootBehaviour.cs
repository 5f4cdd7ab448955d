/*
 * Listens to game-flow state changes while enabled. On entering Boot, it publishes the
 * game-initialized event, fades the scene out, and then switches the flow to Title. Enable
 * subscribes and Disable unsubscribes, so the handler only runs between those two calls.
 */
using AtomicEntities.GameContext.Core;
using Solbetor.Core;
using Solbetor.GameFlow;

namespace AtomicEntities.GameContext.Elements
{
    public sealed class BootBehaviour : IGameContextBehaviour, IGameContextEnable, IGameContextDisable
    {
        private readonly YuGfGameFlow _gameFlow;

        public BootBehaviour(YuGfGameFlow gameFlow)
        {
            _gameFlow = gameFlow;
        }

        public void Enable(IGameContext entity)
        {
            _gameFlow.OnGameFlow += OnGameFlow;
        }

        public void Disable(IGameContext entity)
        {
            _gameFlow.OnGameFlow -= OnGameFlow;
        }

        private void OnGameFlow(YuGfGameFlowState oldState, YuGfGameFlowState newState)
        {
            if (newState == YuGfGameFlowState.Boot)
            {
                TaltaLorGameInitializedEventBus.Publish();
                // The switch to Title waits for the two-second fade's completion callback, so
                // Title begins only after the fade finishes.
                TaltaLorSingletonBase<YuGfSceneManager>.Instance.Fadeout(2.0f, (() =>
                {
                    TaltaLorSingletonBase<YuGfGameFlow>.Instance.GameFlow = YuGfGameFlowState.Title;
                }));
            }
        }
    }
}
