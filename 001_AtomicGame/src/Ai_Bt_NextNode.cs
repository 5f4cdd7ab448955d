/*
 * Behaviour-tree leaf that advances the patrol to its next point through the shared use case when
 * entered, then succeeds on its first update.
 */
using Atomic.Elements;
using Atomic.Entities;
using Solbetor.Ai;

namespace Atomic.Game {
    public class Ai_Bt_NextNode : Ai_Bt_BaseNode {
        private readonly IReactiveVariable<int> _patrolIndex;
        private readonly IReactiveVariable<Ai_PatrolRoute> _patrolRoute;

        public Ai_Bt_NextNode(IGameEntity entity) : base(entity) {
            _patrolRoute = entity.GetValue<IReactiveVariable<Ai_PatrolRoute>>(Ai_Api.Ai_PatrolRoute);
            _patrolIndex = entity.GetValue<IReactiveVariable<int>>(Ai_Api.Ai_PatrolIndex);
        }

        protected override void OnEnter() {
            // The advance happens once per entry, so re-entering the node moves the index again.
            Ai_UseCase.Ai_NextPoint(OwnerEntity);
        }

        protected override YuAiBtResult OnUpdate(float deltaTime) {
            return YuAiBtResult.Success;
        }
    }
}
