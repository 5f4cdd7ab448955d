/*
 * Scene entity type that implements the game audio interface and adds no members.
 */
namespace Atomic.Game
{
    using Atomic.Entities;

    public sealed class GameAudioSceneEntity : SceneEntity, IGameAudio
    {
    }
}
