using Atomic.Entities;

namespace Atomic.Game
{
    /// <summary>
    /// Audio behaviours told when the audio entity is initialised.
    /// </summary>
    public interface IGameAudioInit : IEntityInit<IGameAudio>
    {
    }
}
