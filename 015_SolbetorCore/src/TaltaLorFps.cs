/*
 * While _showFps is on, keeps a smoothed unscaled frame time. At each _updateInterval tick it
 * sends the rounded-up FPS as text through _onUpdateFps, then resets the countdown.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Solbetor.Core
{
    public class TaltaLorFps : TaltaLorSingleton<TaltaLorFps>
    {
        [SerializeField] private bool _showFps;
        [SerializeField] private TaltaLorCountDown _updateInterval = new TaltaLorCountDown(0.25f);

        [SerializeField] private UnityEvent<bool> _onShowFps;
        [SerializeField] private UnityEvent<string> _onUpdateFps;

        private float _deltaTime;

        #region Unity Methods
        private void Update()
        {
            if(_showFps==false)
            {
                return;
            }

            // Moves the average 10% toward the latest frame time. An average of 0.02 with a frame
            // of 0.03 becomes 0.021.
            _deltaTime += (Time.unscaledDeltaTime - _deltaTime) * 0.1f;
            _updateInterval.Tick(Time.unscaledDeltaTime);

            if(_updateInterval.IsCompleted())
            {
                _onUpdateFps?.Invoke(GetCurrentFPS().ToString());
                _updateInterval.Reset();
            }
        }
        #endregion
        private int GetCurrentFPS()
        {
            // Rounds up, so an average of 0.021 s gives 1/0.021 ≈ 47.6, reported as 48.
            return Mathf.CeilToInt(1f / _deltaTime);
        }
    }
}
