/*
 * One awaitable warmup step that a warmup sequence can wait on.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Solbetor.GameFlow
{
    public interface IYuGfWarmupService
    {
        UniTask Warmup();
    }
}
