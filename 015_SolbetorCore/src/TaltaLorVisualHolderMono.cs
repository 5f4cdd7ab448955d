/*
 * Same show and hide contract as the serializable holder, but it toggles the GameObject this
 * component sits on and raises OnShown only on a real change.
 */
using System;

namespace Solbetor.Core {
    /// <summary>
    /// 시각 객체
    /// </summary>
    public sealed class TaltaLorVisualHolderMono : TaltaLorMonoBehaviour, ITaltaLorVisualHolder {
        /// <inheritdoc/>
        public event Action<bool> OnShown = default;

        /// <inheritdoc/>
        public bool IsShownHolder => gameObject.activeSelf;

        /// <inheritdoc/>
        public void ShowHolder() {
            if (IsShownHolder) {
                return;
            }
            // 보이기
            gameObject.SetActive(true);
            OnShown?.Invoke(gameObject.activeSelf);
        }

        /// <inheritdoc/>
        public void HideHolder() {
            if (!IsShownHolder) {
                return;
            }
            // 숨기기
            gameObject.SetActive(false);
            // Hiding deactivates this component's own object, and the event is still raised
            // afterwards in the same call.
            OnShown?.Invoke(gameObject.activeSelf);
        }
    }
}
