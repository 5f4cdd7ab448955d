/*
 * How a session ended, with two failure reasons: timer or death.
 */
using System.Runtime;
using System.Runtime.CompilerServices;

namespace Atomic.Game {
    public enum GameResult {
        None,
        Success,
        FailedByTimer,
        FailedByDeath,
    }
}
