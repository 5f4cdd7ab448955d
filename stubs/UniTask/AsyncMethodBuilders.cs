// Replacement for Cysharp UniTask: the async method builders behind async UniTask and UniTaskVoid methods.
using System;
using System.Runtime.CompilerServices;

namespace Cysharp.Threading.Tasks.CompilerServices
{
    // How the builders work: the compiler's state machine (a struct in Release, a class in
    // Debug) holds the builder. Start runs the first step in place. Only at the first await that
    // does not complete at once is the state machine boxed, into an object that is also the
    // task's promise; the builder's fields are set before the copy into the box is made, so the
    // caller's copy (which gives out Task) and the boxed copy (which runs the later steps) agree.
    // A method that finishes without suspending allocates nothing (unless it throws).

    internal sealed class StateMachinePromise<TStateMachine> : UniTaskPromise
        where TStateMachine : IAsyncStateMachine
    {
        internal TStateMachine StateMachine;
        internal readonly Action MoveNextAction;

        internal StateMachinePromise()
        {
            MoveNextAction = Step;
        }

        private void Step()
        {
            StateMachine.MoveNext();
        }
    }

    public struct AsyncUniTaskMethodBuilder
    {
        private UniTaskPromise _promise;
        private Action _moveNext;

        public static AsyncUniTaskMethodBuilder Create()
        {
            return default;
        }

        public UniTask Task => new UniTask(_promise);

        public void Start<TStateMachine>(ref TStateMachine stateMachine)
            where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult()
        {
            _promise?.TrySetResult();
        }

        public void SetException(Exception exception)
        {
            _promise ??= new UniTaskPromise();
            _promise.TrySetException(exception);
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion
            where TStateMachine : IAsyncStateMachine
        {
            awaiter.OnCompleted(GetMoveNext(ref stateMachine));
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion
            where TStateMachine : IAsyncStateMachine
        {
            awaiter.UnsafeOnCompleted(GetMoveNext(ref stateMachine));
        }

        private Action GetMoveNext<TStateMachine>(ref TStateMachine stateMachine)
            where TStateMachine : IAsyncStateMachine
        {
            if (_moveNext == null)
            {
                var box = new StateMachinePromise<TStateMachine>();
                // This builder lives inside stateMachine: set the fields first, then copy.
                _promise = box;
                _moveNext = box.MoveNextAction;
                box.StateMachine = stateMachine;
            }

            return _moveNext;
        }
    }

    public struct AsyncUniTaskVoidMethodBuilder
    {
        // Suspends and resumes the method as the UniTask builder does; that builder's task is never read.
        private AsyncUniTaskMethodBuilder _steps;

        public static AsyncUniTaskVoidMethodBuilder Create()
        {
            return default;
        }

        public UniTaskVoid Task => default;

        public void Start<TStateMachine>(ref TStateMachine stateMachine)
            where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult()
        {
        }

        /// <summary>
        /// Nobody awaits an async UniTaskVoid method, so its fault is logged here; cancellation
        /// is a normal way for it to end and is not logged.
        /// </summary>
        public void SetException(Exception exception)
        {
            if (!(exception is OperationCanceledException))
            {
                UnityEngine.Debug.LogException(exception);
            }
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion
            where TStateMachine : IAsyncStateMachine
        {
            _steps.AwaitOnCompleted(ref awaiter, ref stateMachine);
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion
            where TStateMachine : IAsyncStateMachine
        {
            _steps.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
        }
    }
}
