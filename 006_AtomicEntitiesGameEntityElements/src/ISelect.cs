/*
 * Both sides of selection: ISelect reports what an entity has selected, and ISelectable receives
 * select and unselect calls naming the selector.
 */
using AtomicEntities.GameEntity.Core;
using Solbetor.Core;

namespace AtomicEntities.GameEntity.Elements
{
    public interface ISelect : ICondition
    {
        bool HasSelected { get; }
        IGameEntity Selected { get; }
    }

    public interface ISelectable : ICondition
    {
        void Select(IGameEntity selector);
        void Unselect(IGameEntity selector);
    }
}
