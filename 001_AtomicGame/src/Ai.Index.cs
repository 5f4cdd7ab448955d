/*
 * Lists the seven decision states an AI agent can be in.
 */
using System.Runtime;
using System.Runtime.CompilerServices;

namespace Atomic.Game
{
    public enum Ai_DecisionType
    {
        Idle,
        Patrol,
        Combat,
        Alert,
        Investigate,
        Search,
        Flee,
    }
}
