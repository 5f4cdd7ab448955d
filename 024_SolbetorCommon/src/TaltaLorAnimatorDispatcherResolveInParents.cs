/*
 * Base for components whose Awake finds a TaltaLorAnimatorDispatcherCommon through
 * ExtFindComponentInParent and stores it for subclasses. An override of Awake must call
 * base.Awake.
 */
using Solbetor.Core;

namespace Solbetor.Common
{
    public abstract class TaltaLorAnimatorDispatcherResolveInParents : TaltaLorMonoBehaviour
    {
        protected TaltaLorAnimatorDispatcherCommon AnimatorDispatcher;

        protected virtual void Awake()
        {
            AnimatorDispatcher = gameObject.ExtFindComponentInParent<TaltaLorAnimatorDispatcherCommon>();
        }
    }
}
