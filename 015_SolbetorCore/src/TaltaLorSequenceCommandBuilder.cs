/*
 * Collects steps as asynchronous delegates and runs them one after another when Play is called.
 * Each Add method returns the builder for chaining. Delay steps use the token given at
 * construction, while awaited and parallel steps run the caller's delegates as given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;

namespace Solbetor.Core
{
    public class TaltaLorSequenceCommandBuilder
    {
        private readonly CancellationToken _token;
        private bool _played;

        /// <summary>
        /// Steps are stored unstarted. Nothing runs until Play, and Play can be called again to run
        /// the same list.
        /// </summary>
        private readonly List<Func<UniTask>> _steps = new();

        public TaltaLorSequenceCommandBuilder(CancellationToken token = default)
        {
            _token = token;
        }

        public TaltaLorSequenceCommandBuilder AddDelay(float seconds)
        {
            _steps.Add(async () =>
            {
                // Zero or negative durations finish at once instead of calling Delay.
                if (seconds <= 0)
                    return;

                await UniTask.Delay(TimeSpan.FromSeconds(seconds), cancellationToken: _token);
            });

            return this;
        }

        public TaltaLorSequenceCommandBuilder AddAwait(Func<UniTask> task)
        {
            if (task == null)
                return this;

            _steps.Add(task);

            return this;
        }

        public TaltaLorSequenceCommandBuilder AddParallel(params Func<UniTask>[] tasks)
        {
            _steps.Add(async () =>
            {
                if (tasks == null || tasks.Length == 0)
                    return;

                // Select starts every non-null delegate together as WhenAll enumerates it, and the
                // step finishes when the last one does.
                await UniTask.WhenAll(
                    tasks
                        .Where(x => x != null)
                        .Select(x => x())
                );
            });

            return this;
        }

        public TaltaLorSequenceCommandBuilder AddAction(Action action)
        {
            if (action == null)
                return this;

            _steps.Add(() =>
            {
                action();
                return UniTask.CompletedTask;
            });

            return this;
        }

        /// <summary>
        /// Each step is awaited before the next, so a cancelled delay throws and skips the
        /// remaining steps. Adding steps to this builder while Play is enumerating them would make
        /// the foreach throw.
        /// </summary>
        public async UniTask Play()
        {
            foreach (var step in _steps)
            {
                await step();
            }
        }

        public void PlayForget()
        {
            // Starts Play without awaiting; exceptions go to UniTask's unhandled-exception
            // handling.
            Play().Forget();
        }
    }
}
