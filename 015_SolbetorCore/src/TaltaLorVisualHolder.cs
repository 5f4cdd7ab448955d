/*
 * Shows or hides a separately assigned GameObject and raises OnShown with its new active flag only
 * when that flag actually changes. With no object assigned, it reports hidden and both calls do
 * nothing.
 */
using System;
using UnityEngine;

namespace Solbetor.Core {
    /// <summary>
    /// 시각 객체
    /// </summary>
    [Serializable]
    public sealed class TaltaLorVisualHolder : ITaltaLorVisualHolder {
        [SerializeField] GameObject _visual = default;

        /// <inheritdoc/>
        public event Action<bool> OnShown = default;

        /// <inheritdoc/>
        public bool IsShownHolder =>
            _visual != null &&
            _visual.activeSelf;

        /// <inheritdoc/>
        public void ShowHolder() {
            // activeSelf reads the object's own flag, so it counts as shown even under an inactive
            // parent.
            if (_visual == null || IsShownHolder) {
                return;
            }
            // 보이기
            _visual.SetActive(true);
            OnShown?.Invoke(_visual.activeSelf);
        }

        /// <inheritdoc/>
        public void HideHolder() {
            if (_visual == null || !IsShownHolder) {
                return;
            }
            // 숨기기
            _visual.SetActive(false);
            OnShown?.Invoke(_visual.activeSelf);
        }
    }
}
