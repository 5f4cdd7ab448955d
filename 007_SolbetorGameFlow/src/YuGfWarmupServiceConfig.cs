/*
 * Base for warmup steps stored as ScriptableObject assets, each implementing an awaitable Warmup.
 */
using Cysharp.Threading.Tasks;
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    public abstract class YuGfWarmupServiceConfig : TaltaLorScriptableObject, IYuGfWarmupService
    {
        public abstract UniTask Warmup();
    }
}
