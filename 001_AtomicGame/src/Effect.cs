namespace Atomic.Game
{
    /// <summary>
    /// A running effect on an entity: updated every fixed step and discarded once completed.
    /// </summary>
    public abstract class Effect
    {
        private bool _ended;

        public bool IsCompleted { get; protected set; }

        public virtual void Update(float deltaTime)
        {
        }

        /// <summary>
        /// Ends the effect; true the first time only.
        /// </summary>
        public bool Complete()
        {
            if (_ended)
                return false;
            _ended = true;
            IsCompleted = true;
            return true;
        }
    }
}
