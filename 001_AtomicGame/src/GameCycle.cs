/*
 * Phases of a game session, from None through GameOver.
 */
using System.Runtime;
using System.Runtime.CompilerServices;

namespace Atomic.Game
{
    public enum GameCycle
    {
        None,
        Starting,
        Playing,
        Paused,
        GameOver,
    }
}
