/*
 * Runs an action after a delay, either as a coroutine on the given behaviour or as a UniTask tied
 * to the behaviour's lifetime.
 */
using System;
using System.Collections;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorMonoBehaviourExtensions
    {
        public static void ExtInvokeAfter(this TaltaLorMonoBehaviour mono, float delay, Action action)
        {
            // A null behaviour or action starts nothing. The coroutine ends with its runner, so a
            // destroyed runner or a deactivated GameObject never runs the action.
            if (mono == null || action == null) return;
            mono.StartCoroutine(ExtInvokeCoroutine(delay, action));
        }

        private static IEnumerator ExtInvokeCoroutine(float delay, Action action)
        {
            yield return new WaitForSeconds(delay);
            action?.Invoke();
        }

        /// <summary>
        /// Coroutine 방식으로 delay 후 Action 실행
        /// </summary>
        public static Coroutine ExtCoroutineActionDelay(this MonoBehaviour runner, Action action, float delay)
        {
            // Returns the Coroutine so the caller can stop it with StopCoroutine before the action
            // runs.
            return runner.StartCoroutine(ExtDoActionDelayRoutine(action, delay));
        }

        private static IEnumerator ExtDoActionDelayRoutine(Action action, float duration)
        {
            yield return new WaitForSeconds(duration);
            action?.Invoke();
        }

        /// <summary>
        /// UniTask 방식으로 delay 후 Action 실행 (PlayerLoop 기반)
        /// </summary>
        public static async UniTaskVoid ExtUniTaskActionDelay(this MonoBehaviour runner, Action action, float delay)
        {
            // Destroying the runner cancels the wait, which ends the task with a cancellation
            // instead of running the action.
            await Cysharp.Threading.Tasks.UniTask.Delay(TimeSpan.FromSeconds(delay), cancellationToken: runner.GetCancellationTokenOnDestroy());
            action?.Invoke();
        }
    }
}
