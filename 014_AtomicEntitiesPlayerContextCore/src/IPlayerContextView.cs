/*
 * Anything that exposes a player context through its read-only Context property.
 */
namespace AtomicEntities.PlayerContext.Core
{
    public interface IPlayerContextView
    {
        IPlayerContext Context { get; }
    }
}
