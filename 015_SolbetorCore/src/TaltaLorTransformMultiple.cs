/*
 * Cycles through several Transforms, keeping only the current one's GameObject active.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public sealed class TaltaLorTransformMultiple : TaltaLorComponentProxyMultiple<Transform>
    {
    }
}
