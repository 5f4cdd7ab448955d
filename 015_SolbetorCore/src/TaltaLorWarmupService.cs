/*
 * Runs each configured task in order, giving each a progress proxy that maps its progress into its
 * share of the overall steps. Progress may be null, and a final report of 1 follows the last task.
 */
using System.Linq;
using Cysharp.Threading.Tasks;

namespace Solbetor.Core
{
    public sealed class TaltaLorWarmupService
    {
        private readonly TaltaLorWarmupConfig _config;

        public TaltaLorWarmupService(TaltaLorWarmupConfig config)
        {
            _config = config;
        }

        public async UniTask WarmupAsync(ITaltaLorWarmupProgress progress)
        {
            var totalSteps = _config.tasks.Sum(x => x.Steps);

            // With no steps there is nothing to divide by, so completion is reported at once.
            if (totalSteps <= 0)
            {
                progress?.Progress(1);
                return;
            }

            var completedSteps = 0;

            foreach (var task in _config.tasks)
            {
                await task.WarmupAsync(new TaltaLorWarmupProgressProxy(
                    task.Steps,
                    totalSteps,
                    ref completedSteps,
                    progress
                ));

                // Advancing by the task's full Steps here, not by what it reported, starts the
                // next proxy at the right base.
                completedSteps += task.Steps;
            }

            progress?.Progress(1);
        }
    }
}
