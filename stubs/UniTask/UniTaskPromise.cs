// Replacement for Cysharp UniTask: the promise object behind a pending UniTask, holding its outcome and continuations.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Cysharp.Threading.Tasks
{
    internal enum PromiseStatus
    {
        Pending,
        Succeeded,
        Faulted,
        Canceled,
    }

    /// <summary>
    /// Completes once. Continuations run synchronously, in the order they were added, when it
    /// completes, or at once if added after completion. It can be awaited any number of times.
    /// </summary>
    internal class UniTaskPromise
    {
        private PromiseStatus _status;
        private ExceptionDispatchInfo _error;
        private Action _continuation;
        private List<Action> _moreContinuations;

        internal bool IsCompleted => _status != PromiseStatus.Pending;

        internal bool TrySetResult()
        {
            if (_status != PromiseStatus.Pending)
            {
                return false;
            }

            _status = PromiseStatus.Succeeded;
            RunContinuations();
            return true;
        }

        /// <summary>
        /// An OperationCanceledException marks the promise cancelled; any other exception
        /// faults it. Either way the exception is rethrown by GetResult.
        /// </summary>
        internal bool TrySetException(Exception exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            if (_status != PromiseStatus.Pending)
            {
                return false;
            }

            _error = ExceptionDispatchInfo.Capture(exception);
            _status = exception is OperationCanceledException ? PromiseStatus.Canceled : PromiseStatus.Faulted;
            RunContinuations();
            return true;
        }

        internal bool TrySetCanceled(CancellationToken cancellationToken)
        {
            if (_status != PromiseStatus.Pending)
            {
                return false;
            }

            return TrySetException(new OperationCanceledException(cancellationToken));
        }

        internal void AddContinuation(Action continuation)
        {
            if (continuation == null)
            {
                throw new ArgumentNullException(nameof(continuation));
            }

            if (_status != PromiseStatus.Pending)
            {
                Invoke(continuation);
                return;
            }

            if (_continuation == null)
            {
                _continuation = continuation;
            }
            else
            {
                (_moreContinuations ??= new List<Action>()).Add(continuation);
            }
        }

        /// <summary>
        /// Returns if the promise succeeded, rethrows its exception otherwise.
        /// </summary>
        internal void ThrowIfNotSucceeded()
        {
            switch (_status)
            {
                case PromiseStatus.Succeeded:
                    return;
                case PromiseStatus.Faulted:
                case PromiseStatus.Canceled:
                    _error.Throw();
                    return;
                default:
                    throw new InvalidOperationException("The UniTask has not completed yet; await it instead of reading its result.");
            }
        }

        /// <summary>
        /// Lets the work run to its end and logs a fault other than cancellation.
        /// </summary>
        internal void Forget()
        {
            if (_status != PromiseStatus.Pending)
            {
                LogIfFaulted();
            }
            else
            {
                AddContinuation(LogIfFaulted);
            }
        }

        private void LogIfFaulted()
        {
            if (_status == PromiseStatus.Faulted)
            {
                UnityEngine.Debug.LogException(_error.SourceException);
            }
        }

        private void RunContinuations()
        {
            var first = _continuation;
            var more = _moreContinuations;
            _continuation = null;
            _moreContinuations = null;

            if (first != null)
            {
                Invoke(first);
            }

            if (more != null)
            {
                foreach (var continuation in more)
                {
                    Invoke(continuation);
                }
            }
        }

        private static void Invoke(Action continuation)
        {
            // A continuation that throws must not stop the others or the player loop.
            try
            {
                continuation();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }
    }
}
