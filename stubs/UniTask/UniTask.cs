// Replacement for Cysharp UniTask: the awaitable UniTask struct and its awaiter, run on the stand-in player loop.
using System;
using System.Runtime.CompilerServices;
using Cysharp.Threading.Tasks.CompilerServices;

namespace Cysharp.Threading.Tasks
{
    /// <summary>
    /// An awaitable operation without a result. default(UniTask) is an already completed task;
    /// otherwise it wraps a promise completed by an async method or by the player loop.
    /// </summary>
    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly partial struct UniTask
    {
        private readonly UniTaskPromise _promise;

        internal UniTask(UniTaskPromise promise)
        {
            _promise = promise;
        }

        public Awaiter GetAwaiter()
        {
            return new Awaiter(_promise);
        }

        /// <summary>
        /// Lets the task run to its end without awaiting it; a fault other than cancellation is
        /// logged through Debug.LogException.
        /// </summary>
        public void Forget()
        {
            _promise?.Forget();
        }

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            private readonly UniTaskPromise _promise;

            internal Awaiter(UniTaskPromise promise)
            {
                _promise = promise;
            }

            public bool IsCompleted => _promise == null || _promise.IsCompleted;

            public void GetResult()
            {
                _promise?.ThrowIfNotSucceeded();
            }

            public void OnCompleted(Action continuation)
            {
                UnsafeOnCompleted(continuation);
            }

            public void UnsafeOnCompleted(Action continuation)
            {
                if (_promise == null)
                {
                    continuation();
                }
                else
                {
                    _promise.AddContinuation(continuation);
                }
            }
        }
    }

    /// <summary>
    /// The return type of fire-and-forget async methods. Their unhandled exceptions, other than
    /// cancellation, are logged through Debug.LogException.
    /// </summary>
    [AsyncMethodBuilder(typeof(AsyncUniTaskVoidMethodBuilder))]
    public readonly struct UniTaskVoid
    {
        /// <summary>
        /// Does nothing: the method already runs on its own and logs its own faults.
        /// </summary>
        public void Forget()
        {
        }
    }
}
