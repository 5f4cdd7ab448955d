/*
 * Plain chase node that uses the inherited direct pursuit without changes.
 */
using Atomic.Elements;
using Solbetor.Ai;

namespace Atomic.Game {
    public class Ai_Bt_ChaseNode : Ai_Bt_ChaseBaseNode {

        public Ai_Bt_ChaseNode(IGameEntity entity) : base(entity) { }
    }
}
