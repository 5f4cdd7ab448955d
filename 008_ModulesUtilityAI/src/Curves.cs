/*
 * Delegate yielding a double through an out parameter plus a bool.
 */
using Unity.Mathematics;

namespace Modules.UtilityAI
{
    public delegate bool ValueFunction(out double value);
}
