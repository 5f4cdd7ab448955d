using Atomic.Elements;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Filters the transforms an overlap query finds.
    /// </summary>
    public interface IAi_OverlapFunction : IFunction<Transform, bool>
    {
    }
}
