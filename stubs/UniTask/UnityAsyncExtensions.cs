// Replacement for Cysharp UniTask: awaiting IEnumerator routines and AsyncOperations, and the destroy token of a MonoBehaviour.
using System;
using System.Collections;
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public static class EnumeratorAsyncExtensions
    {
        /// <summary>
        /// Lets `await SomeRoutine();` run the routine as an owner-less coroutine.
        /// </summary>
        public static UniTask.Awaiter GetAwaiter(this IEnumerator enumerator)
        {
            return enumerator.ToUniTask().GetAwaiter();
        }

        /// <summary>
        /// Runs the routine as an owner-less coroutine on the engine (first step at once, nested
        /// routines and yield instructions handled by the engine). The task completes after the
        /// routine's last step, or faults with the exception a step throws.
        /// </summary>
        public static UniTask ToUniTask(this IEnumerator enumerator)
        {
            if (enumerator == null)
            {
                throw new ArgumentNullException(nameof(enumerator));
            }

            var promise = new UniTaskPromise();
            Coroutines.StartOwnerless(enumerator, exception =>
            {
                if (exception == null)
                {
                    promise.TrySetResult();
                }
                else
                {
                    promise.TrySetException(exception);
                }
            });
            return new UniTask(promise);
        }
    }

    public static class UniTaskCancellationExtensions
    {
        /// <summary>
        /// The behaviour's destroyCancellationToken: cancelled when the behaviour is destroyed.
        /// </summary>
        public static CancellationToken GetCancellationTokenOnDestroy(this MonoBehaviour monoBehaviour)
        {
            if (monoBehaviour == null)
            {
                throw new ArgumentNullException(nameof(monoBehaviour));
            }

            return monoBehaviour.destroyCancellationToken;
        }
    }
}
