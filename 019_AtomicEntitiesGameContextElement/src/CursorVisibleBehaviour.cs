/*
 * The constructor hides the cursor. While enabled, entering the Lobby play state shows the cursor
 * and entering Battle hides it. Enable and Disable add and remove the handler on the game flow's
 * play-state event.
 */
using AtomicEntities.GameContext.Core;
using Solbetor.Core;
using Solbetor.GameFlow;

namespace AtomicEntities.GameContext.Elements
{
    public sealed class CursorVisibleBehaviour : IGameContextBehaviour, IGameContextEnable, IGameContextDisable
    {
        private readonly YuGfGameFlow _gameFlow;
        private readonly TaltaLorCursor _cursor;

        public CursorVisibleBehaviour(YuGfGameFlow gameFlow, TaltaLorCursor cursor)
        {
            _gameFlow = gameFlow;
            _cursor = cursor;
            _cursor.Visible = false;
        }

        public void Enable(IGameContext entity)
        {
            _gameFlow.OnGamePlay += OnGamePlay;
        }

        public void Disable(IGameContext entity)
        {
            _gameFlow.OnGamePlay -= OnGamePlay;
        }

        private void OnGamePlay(YuGfGamePlayState oldState, YuGfGamePlayState newState)
        {
            // Only newState is checked. Play states other than Lobby and Battle leave the cursor
            // as it is, and re-entering Lobby just sets it visible again.
            switch (newState)
            {
                case YuGfGamePlayState.Lobby:
                    _cursor.Visible = true;
                    break;
                case YuGfGamePlayState.Battle:
                    _cursor.Visible = false;
                    break;
            }
        }
    }
}
