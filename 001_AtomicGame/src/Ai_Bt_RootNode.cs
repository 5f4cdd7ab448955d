using Solbetor.Ai;

namespace Atomic.Game {
    /// <summary>
    /// Runs the first decision sequence that does not fail, each in a decision aborter, and aborts
    /// the others still running.
    /// </summary>
    public class Ai_Bt_RootNode : YuAiBtNode {
        private readonly IYuAiBtNode[] _decisions;

        public Ai_Bt_RootNode(params IYuAiBtNode[] decisions) {
            _decisions = decisions;
        }

        protected override YuAiBtResult OnUpdate(float deltaTime) {
            for (var i = 0; i < _decisions.Length; i++) {
                var result = _decisions[i].Run(deltaTime);
                if (result == YuAiBtResult.Failure) continue;
                for (var j = 0; j < _decisions.Length; j++) {
                    if (j != i) _decisions[j].Abort();
                }
                return result;
            }
            return YuAiBtResult.Failure;
        }
    }
}
