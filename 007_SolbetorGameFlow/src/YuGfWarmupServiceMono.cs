/*
 * Base for warmup steps that live as components, each implementing an awaitable Warmup.
 */
using Cysharp.Threading.Tasks;
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    public abstract class YuGfWarmupServiceMono : TaltaLorMonoBehaviour, IYuGfWarmupService
    {
        public abstract UniTask Warmup();
    }
}
