/*
 * Behaviour-tree aborter keyed on an entity's current AI decision id, read as an int each time it
 * is needed.
 */
namespace Solbetor.Ai
{
    using System;
    using Atomic.Elements;
    using Atomic.Game;

    public class Ai_Bt_DecisionAborter : YuAiBtNodeAborterBase<int>
    {
        /// <summary>
        /// Two ids count as changed when they differ; onAbort may be null and is passed on
        /// unchanged.
        /// </summary>
        public Ai_Bt_DecisionAborter(IGameEntity entity, IYuAiBtNode origin, Action onAbort = null)
            : base(origin, () => (int)Atomic.Entities.Extensions.GetValue<IGameEntity, IReactiveVariable<Ai_EquatableId>>(entity, Ai_Api.Ai_DecisionId).Value, (a, b) => a != b, onAbort)
        {
        }
    }
}
