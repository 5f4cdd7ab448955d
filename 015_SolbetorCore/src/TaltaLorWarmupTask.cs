/*
 * Base for a warmup asset: Steps sets its share of the total, and WarmupAsync reports its own
 * progress from 0 to 1.
 */
using Cysharp.Threading.Tasks;

namespace Solbetor.Core
{
    public abstract class TaltaLorWarmupTask : TaltaLorScriptableObject
    {
        public abstract int Steps { get; }

        public abstract UniTask WarmupAsync(ITaltaLorWarmupProgress progress);
    }
}
