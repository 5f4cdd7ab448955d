using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Gives access to a character's Animator, which usually sits on the model below this object.
    /// </summary>
    public sealed class TaltaLorAnimatorDispatcher : TaltaLorMonoBehaviour
    {
        [SerializeField] private Animator _dispatcher;

        /// <summary>
        /// The assigned Animator, else the first one in the children (inactive included), looked
        /// up on first use so it also answers before this component's Awake.
        /// </summary>
        public Animator Dispatcher
        {
            get
            {
                if (!_dispatcher)
                {
                    _dispatcher = GetComponentInChildren<Animator>(true);
                }

                return _dispatcher;
            }
        }
    }
}
