/*
 * Ties a view to an optional presenter. Construct stores the presenter and hands it the view,
 * typed as the concrete subclass T. After that, show, hide and destroy are forwarded: the
 * presenter runs after the base on show, before the base on hide, and is dropped on destroy.
 */
namespace Solbetor.Core.Module
{
    public abstract class TaltaLorActiveView<T> : TaltaLorView where T : TaltaLorActiveView<T>
    {
        protected ITaltaLorPresenter presenter;

        public void Construct(ITaltaLorPresenter presenter)
        {
            this.presenter = presenter;
            // The cast to T succeeds only when the runtime object is a T, which holds when a
            // subclass passes its own type as T.
            this.presenter?.OnCreate((T)this);
        }

        protected override void OnShow()
        {
            base.OnShow();
            presenter?.OnShow();
        }

        protected override void OnHide()
        {
            presenter?.OnHide();
            base.OnHide();
        }

        protected void OnDestroy()
        {
            presenter?.OnDestroy();

            // Cleared after notifying, so later show or hide calls skip the presenter through the
            // null-conditional.
            this.presenter = null;
        }

        public P GetPresenter<P>() where P : ITaltaLorPresenter
        {
            // A direct cast, which throws InvalidCastException when the stored presenter is not a
            // P.
            return (P)presenter;
        }

        public abstract class TaltaLorPresenter : ITaltaLorPresenter
        {
            protected T View;

            public virtual void OnCreate(T view)
            {
                this.View = view;
            }
            
            public virtual void OnShow()
            {
                
            }

            public virtual void OnHide()
            {
                
            }

            public virtual void OnDestroy()
            {
                
            }
        }
        
        public interface ITaltaLorPresenter
        {
            void OnCreate(T view);
            void OnShow();
            void OnHide();
            void OnDestroy();
        }
    }
}
