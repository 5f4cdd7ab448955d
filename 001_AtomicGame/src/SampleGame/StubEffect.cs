using Atomic.Game;

namespace SampleGame
{
    /// <summary>
    /// Sample effect that does nothing and completes at its first update.
    /// </summary>
    public sealed class StubEffect : Effect
    {
        public StubEffect(StubEffectConfig config, IGameEntity target)
        {
        }

        public override void Update(float deltaTime)
        {
            IsCompleted = true;
        }
    }
}
