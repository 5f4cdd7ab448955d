using System;

namespace Solbetor.Core.Module
{
    /// <summary>
    /// View shown and hidden by activating its GameObject; its order is its sibling index.
    /// </summary>
    public abstract class TaltaLorView : TaltaLorMonoBehaviour, ITaltaLorView
    {
        public event Action OnShown;
        public event Action OnHidden;

        public bool IsShown => gameObject.activeSelf;

        /// <summary>
        /// OnShow runs after the object is active and OnHide before it goes inactive, so both run
        /// while the view is visible.
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);
            OnShow();
            OnShown?.Invoke();
        }

        public void Hide()
        {
            OnHide();
            gameObject.SetActive(false);
            OnHidden?.Invoke();
        }

        public void SetVisible(bool visible)
        {
            if (visible)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }

        public void SetFirst()
        {
            transform.SetAsFirstSibling();
        }

        public void SetLast()
        {
            transform.SetAsLastSibling();
        }

        public void SetOrder(int index)
        {
            transform.SetSiblingIndex(index);
        }

        protected virtual void OnShow()
        {
        }

        protected virtual void OnHide()
        {
        }
    }
}
