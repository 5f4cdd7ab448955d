using Solbetor.Core;

namespace Atomic.Game
{
    /// <summary>
    /// Event published when a player reaches a game-over zone.
    /// </summary>
    public readonly struct GameOverZoneEventBus : ITaltaLorEventBus
    {
        public static void Publish()
        {
            TaltaLorEventBus.Publish(default(GameOverZoneEventBus));
        }
    }

    public class GameOverZoneEventBusListener : TaltaLorEventBusListener<GameOverZoneEventBus>
    {
    }
}
