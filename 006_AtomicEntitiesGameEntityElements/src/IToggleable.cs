/*
 * A single read-write boolean switch, implemented by the Toggleable components.
 */
namespace AtomicEntities.GameEntity.Elements
{
    public interface IToggleable
    {
        bool Toggle { get; set; }
    }

}
