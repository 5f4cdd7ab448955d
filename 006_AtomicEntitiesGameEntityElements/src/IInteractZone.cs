/*
 * Adds no members to ICondition; it only gives a distinct type.
 */
namespace AtomicEntities.GameEntity.Elements
{
    public interface IInteractZone : ICondition
    {
    }
}
