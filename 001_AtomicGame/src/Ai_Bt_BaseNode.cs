/*
 * Base for these behaviour-tree nodes; it holds the entity that every node acts on.
 */
using Solbetor.Ai;

namespace Atomic.Game {
    public abstract class Ai_Bt_BaseNode : YuAiBtNode {
        protected IGameEntity OwnerEntity;

        protected Ai_Bt_BaseNode(IGameEntity entity) {
            OwnerEntity = entity;
        }
    }
}
