// Replacement for Cysharp UniTask: the promises completed by the player loop (delays, frame waits, yields, predicates).
using System;
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    /// <summary>
    /// A promise checked once per run of its timing until Tick says it is done. A cancellation
    /// token is looked at on each run (Unity-UniTask's default).
    /// </summary>
    internal abstract class LoopPromise : UniTaskPromise, IPlayerLoopItem
    {
        private CancellationToken _cancellationToken;

        /// <summary>
        /// Time.frameCount when the promise was made: runs in that same frame are not counted.
        /// </summary>
        private readonly int _startFrame;
        private bool _started;

        protected LoopPromise()
        {
            _startFrame = Time.frameCount;
        }

        /// <summary>
        /// True from the first run in a later frame than the one the promise was made in.
        /// </summary>
        protected bool Started()
        {
            _started = _started || Time.frameCount != _startFrame;
            return _started;
        }

        internal UniTask Schedule(PlayerLoopTiming timing, CancellationToken cancellationToken)
        {
            _cancellationToken = cancellationToken;
            UniTaskLoop.Add(timing, this);
            return new UniTask(this);
        }

        /// <summary>
        /// Returns true when the wait is over. An exception faults the promise.
        /// </summary>
        protected abstract bool Tick();

        bool IPlayerLoopItem.MoveNext()
        {
            if (IsCompleted)
            {
                return false;
            }

            if (_cancellationToken.IsCancellationRequested)
            {
                TrySetCanceled(_cancellationToken);
                return false;
            }

            bool done;
            try
            {
                done = Tick();
            }
            catch (Exception e)
            {
                TrySetException(e);
                return false;
            }

            if (!done)
            {
                return true;
            }

            TrySetResult();
            return false;
        }
    }

    /// <summary>
    /// Completes at the next run of its timing.
    /// </summary>
    internal sealed class YieldPromise : LoopPromise
    {
        protected override bool Tick()
        {
            return true;
        }
    }

    /// <summary>
    /// Completes at the delayFrameCount-th run of its timing in a later frame than the one it
    /// was made in; with 0, at the next run of its timing.
    /// </summary>
    internal sealed class FramePromise : LoopPromise
    {
        private readonly int _delayFrameCount;
        private int _counted;

        internal FramePromise(int delayFrameCount)
        {
            _delayFrameCount = delayFrameCount;
        }

        protected override bool Tick()
        {
            if (_delayFrameCount <= 0)
            {
                return true;
            }

            return Started() && ++_counted >= _delayFrameCount;
        }
    }

    /// <summary>
    /// Adds up the frame time at each run of its timing, starting in the frame after the one it
    /// was made in, and completes on the run where the sum reaches the delay.
    /// </summary>
    internal sealed class DelayPromise : LoopPromise
    {
        // Float frame times summed over many frames drift by far less than this; without it, for
        // example, five frames of 0.02f could fall short of 0.1 s and cost a sixth frame.
        private const double Tolerance = 1e-5;

        private readonly double _delaySeconds;
        private readonly DelayType _delayType;
        private readonly bool _fixedTiming;
        private double _elapsed;

        internal DelayPromise(TimeSpan delay, DelayType delayType, PlayerLoopTiming timing)
        {
            _delaySeconds = delay.TotalSeconds;
            _delayType = delayType;
            _fixedTiming = UniTaskLoop.IsFixedTiming(timing);
        }

        protected override bool Tick()
        {
            if (!Started())
            {
                return false;
            }

            _elapsed += FrameTime();
            return _elapsed + Tolerance >= _delaySeconds;
        }

        private double FrameTime()
        {
            if (_delayType == DelayType.DeltaTime)
            {
                return _fixedTiming ? Time.fixedDeltaTime : Time.deltaTime;
            }

            // UnscaledDeltaTime and Realtime: the engine's unscaled clock.
            return _fixedTiming ? Time.fixedUnscaledDeltaTime : Time.unscaledDeltaTime;
        }
    }

    /// <summary>
    /// Completes on the run of its timing where the predicate returns true.
    /// </summary>
    internal sealed class PredicatePromise : LoopPromise
    {
        private readonly Func<bool> _predicate;

        internal PredicatePromise(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        protected override bool Tick()
        {
            return _predicate();
        }
    }
}
