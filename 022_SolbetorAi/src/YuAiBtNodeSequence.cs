/*
 * Runs the children in order, with _index carrying the position between calls: OnEnter resets it
 * to zero, and a Running child leaves it in place so the next Run resumes there. No children means
 * immediate Success.
 */
namespace Solbetor.Ai
{
    /// <summary>
    /// Runs its children in order, resuming at the running one; fails at the first failure.
    /// </summary>
    public class YuAiBtNodeSequence : YuAiBtNode
    {
        private readonly IYuAiBtNode[] _children;
        private int _index;

        public YuAiBtNodeSequence(params IYuAiBtNode[] children)
        {
            _children = children;
        }

        protected override void OnEnter()
        {
            _index = 0;
        }

        protected override YuAiBtResult OnUpdate(float deltaTime)
        {
            for (; _index < _children.Length; _index++)
            {
                var result = _children[_index].Run(deltaTime);
                if (result != YuAiBtResult.Success)
                {
                    return result;
                }
            }

            return YuAiBtResult.Success;
        }

        /// <summary>
        /// After full success _index equals the length, so nothing is aborted; otherwise the child
        /// at _index is the one still running after an outside Abort, and it is stopped.
        /// </summary>
        protected override void OnExit()
        {
            if (_index < _children.Length)
            {
                _children[_index].Abort();
            }
        }
    }
}
