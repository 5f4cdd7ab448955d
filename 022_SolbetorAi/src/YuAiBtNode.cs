namespace Solbetor.Ai
{
    /// <summary>
    /// Base node: Run enters on the first call, then updates; a result other than Running exits,
    /// and so does Abort.
    /// </summary>
    public abstract class YuAiBtNode : IYuAiBtNode
    {
        public bool IsRunning { get; private set; }

        public YuAiBtResult Run(float deltaTime)
        {
            if (!IsRunning)
            {
                IsRunning = true;
                OnEnter();
            }

            var result = OnUpdate(deltaTime);
            if (result != YuAiBtResult.Running)
            {
                Abort();
            }

            return result;
        }

        public void Abort()
        {
            if (!IsRunning)
            {
                return;
            }

            IsRunning = false;
            OnExit();
        }

        protected virtual void OnEnter()
        {
        }

        protected abstract YuAiBtResult OnUpdate(float deltaTime);

        protected virtual void OnExit()
        {
        }
    }
}
