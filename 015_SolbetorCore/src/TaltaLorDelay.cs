/*
 * Runs a callback after a delay measured on the Update player loop. The static Run awaits one
 * delay per call. TaltaLorDelayedAction keeps at most one pending callback: each Run cancels the
 * previous one, and both Cancel and the finishing delay clear the shared token source.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using PlayerLoopTiming = Cysharp.Threading.Tasks.PlayerLoopTiming;

namespace Solbetor.Core
{
    public static class TaltaLorDelay
    {
        public static UniTask Run(float seconds, Action action, CancellationToken cancellationToken = default)
        {
            return RunAsync(seconds, action, cancellationToken);
        }

        private static async UniTask RunAsync(float seconds, Action action, CancellationToken cancellationToken)
        {
            await UniTask.Delay(TimeSpan.FromSeconds(seconds), cancellationToken: cancellationToken, delayTiming: PlayerLoopTiming.Update);

            // A null action just lets the delay finish; a cancelled delay throws out of the await
            // before this line is reached.
            action?.Invoke();
        }
    }

    public sealed class TaltaLorDelayedAction : IDisposable
    {
        CancellationTokenSource _cts;

        public bool IsRunning => _cts != null;

        public void Run(float delay, Action action)
        {
            // Cancelling first means a second Run before the first fires replaces it, so only the
            // latest action runs.
            Cancel();

            _cts = new CancellationTokenSource();

            RunAsync(delay, action, _cts.Token).Forget();
        }

        public void Cancel()
        {
            if (_cts == null)
                return;

            _cts.Cancel();
            _cts.Dispose();
            _cts = null;
        }

        private async UniTaskVoid RunAsync(float delay, Action action, CancellationToken cancellationToken)
        {
            try
            {
                await UniTask.Delay(TimeSpan.FromSeconds(delay), cancellationToken: cancellationToken, delayTiming: PlayerLoopTiming.Update);

                if (!cancellationToken.IsCancellationRequested)
                    action?.Invoke();
            }
            catch (OperationCanceledException)
            {
                // cancel
            }
            finally
            {
                // Clears the field only when it still holds this run's source. If Cancel or a
                // newer Run replaced it, the newer source is left alone and IsRunning stays true
                // for the newer run.
                if (_cts != null && _cts.Token == cancellationToken)
                {
                    _cts.Dispose();
                    _cts = null;
                }
            }
        }

        public void Dispose()
        {
            Cancel();
        }
    }
}
