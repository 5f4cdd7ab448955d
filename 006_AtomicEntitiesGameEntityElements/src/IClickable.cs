/*
 * Contract for anything that reacts to a parameterless click.
 */
namespace AtomicEntities.GameEntity.Elements
{
    public interface IClickable
    {
        void Click();
    }
}
