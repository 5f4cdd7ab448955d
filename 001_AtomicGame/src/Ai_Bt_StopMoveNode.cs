/*
 * Behaviour-tree leaf that halts the owner by sending a zero move vector and succeeds on the same
 * update.
 */
using Atomic.Entities;
using JetBrains.Annotations;
using Solbetor.Ai;

namespace Atomic.Game {
    public class Ai_Bt_StopMoveNode : Ai_Bt_BaseNode {
        public Ai_Bt_StopMoveNode(IGameEntity entity) : base(entity) { }
        protected override YuAiBtResult OnUpdate (float deltaTime) {
            OwnerEntity.GetMoveCommand().Invoke(UnityEngine.Vector3.zero);
            return YuAiBtResult.Success;
        }
    }
}
