using Atomic.Entities;

namespace Atomic.Game
{
    /// <summary>
    /// Audio behaviours told when the audio entity is disposed.
    /// </summary>
    public interface IGameAudioDispose : IEntityDispose<IGameAudio>
    {
    }
}
