using Atomic.Game;

namespace SampleGame
{
    /// <summary>
    /// Sample effect that does nothing and completes at its first update.
    /// </summary>
    public sealed class StubEffect : Effect
    {
        private readonly StubEffectConfig _config;
        private readonly IGameEntity _target;

        public StubEffect(StubEffectConfig config, IGameEntity target)
        {
            _config = config;
            _target = target;
        }

        public override void Update(float deltaTime)
        {
            IsCompleted = true;
        }
    }
}
