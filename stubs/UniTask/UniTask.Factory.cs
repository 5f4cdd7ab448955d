// Replacement for Cysharp UniTask: the static UniTask factories (CompletedTask, Delay, DelayFrame, NextFrame, Yield, WaitUntil, WhenAll).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Cysharp.Threading.Tasks
{
    public readonly partial struct UniTask
    {
        public static readonly UniTask CompletedTask = default;

        internal static UniTask FromException(Exception exception)
        {
            var promise = new UniTaskPromise();
            promise.TrySetException(exception);
            return new UniTask(promise);
        }

        internal static UniTask FromCanceled(CancellationToken cancellationToken)
        {
            var promise = new UniTaskPromise();
            promise.TrySetCanceled(cancellationToken);
            return new UniTask(promise);
        }

        /// <summary>
        /// Completes at the next Update run of the player loop.
        /// </summary>
        public static UniTask Yield()
        {
            return Yield(PlayerLoopTiming.Update);
        }

        /// <summary>
        /// Completes at the next run of the timing: later in this frame if that timing has not
        /// run yet, otherwise in the next frame.
        /// </summary>
        public static UniTask Yield(PlayerLoopTiming timing)
        {
            return new YieldPromise().Schedule(timing, default);
        }

        /// <summary>
        /// Completes at the timing's run in the next frame, never in the current one.
        /// </summary>
        public static UniTask NextFrame(PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            return DelayFrame(1, timing, cancellationToken);
        }

        /// <summary>
        /// Completes at the timing's run delayFrameCount frames after the current one.
        /// </summary>
        public static UniTask DelayFrame(int delayFrameCount, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            if (delayFrameCount < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(delayFrameCount), delayFrameCount, "DelayFrame does not allow a negative frame count.");
            }

            if (cancellationToken.IsCancellationRequested)
            {
                return FromCanceled(cancellationToken);
            }

            return new FramePromise(delayFrameCount).Schedule(delayTiming, cancellationToken);
        }

        /// <summary>
        /// Counts game time (unscaled with ignoreTimeScale) from the next frame on, and completes
        /// at the timing's run where the counted time reaches the delay. A token already
        /// cancelled gives a cancelled task at once; one cancelled later is seen at the next run
        /// of the timing.
        /// </summary>
        public static UniTask Delay(TimeSpan delayTimeSpan, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            var delayType = ignoreTimeScale ? DelayType.UnscaledDeltaTime : DelayType.DeltaTime;
            return Delay(delayTimeSpan, delayType, delayTiming, cancellationToken);
        }

        public static UniTask Delay(TimeSpan delayTimeSpan, DelayType delayType, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            if (delayTimeSpan < TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException(nameof(delayTimeSpan), delayTimeSpan, "Delay does not allow a negative delay.");
            }

            if (cancellationToken.IsCancellationRequested)
            {
                return FromCanceled(cancellationToken);
            }

            return new DelayPromise(delayTimeSpan, delayType, delayTiming).Schedule(delayTiming, cancellationToken);
        }

        /// <summary>
        /// Checks the predicate now, then once per run of the timing, and completes when it
        /// returns true. An exception from the predicate faults the task.
        /// </summary>
        public static UniTask WaitUntil(Func<bool> predicate, PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException(nameof(predicate));
            }

            if (cancellationToken.IsCancellationRequested)
            {
                return FromCanceled(cancellationToken);
            }

            try
            {
                if (predicate())
                {
                    return CompletedTask;
                }
            }
            catch (Exception e)
            {
                return FromException(e);
            }

            return new PredicatePromise(predicate).Schedule(timing, cancellationToken);
        }

        /// <summary>
        /// Completes when every task has completed. The first task to fault or be cancelled
        /// ends it at once with that exception, as in Unity-UniTask.
        /// </summary>
        public static UniTask WhenAll(IEnumerable<UniTask> tasks)
        {
            if (tasks == null)
            {
                throw new ArgumentNullException(nameof(tasks));
            }

            // Enumerated exactly once: the sequence may start the tasks as it is read.
            return WhenAll(tasks as UniTask[] ?? tasks.ToArray());
        }

        public static UniTask WhenAll(params UniTask[] tasks)
        {
            if (tasks == null)
            {
                throw new ArgumentNullException(nameof(tasks));
            }

            UniTaskPromise promise = null;
            int remaining = tasks.Length;
            foreach (var task in tasks)
            {
                var awaiter = task.GetAwaiter();
                if (awaiter.IsCompleted)
                {
                    remaining--;
                    try
                    {
                        awaiter.GetResult();
                    }
                    catch (Exception e)
                    {
                        promise ??= new UniTaskPromise();
                        promise.TrySetException(e);
                    }

                    continue;
                }

                promise ??= new UniTaskPromise();
                var whole = promise;
                awaiter.UnsafeOnCompleted(() =>
                {
                    try
                    {
                        awaiter.GetResult();
                    }
                    catch (Exception e)
                    {
                        whole.TrySetException(e);
                        return;
                    }

                    if (--remaining == 0)
                    {
                        whole.TrySetResult();
                    }
                });
            }

            if (promise == null)
            {
                return CompletedTask;
            }

            if (remaining == 0)
            {
                promise.TrySetResult();
            }

            return new UniTask(promise);
        }
    }
}
