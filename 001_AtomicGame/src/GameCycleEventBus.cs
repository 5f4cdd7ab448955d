/*
 * Event that carries a game cycle value and its context, published on TaltaLorEventBus.
 * GameCycleInstaller publishes one after each cycle transition it performs.
 * GameCycleEventBusListener is the matching listener type.
 */
using Solbetor.Core;

namespace Atomic.Game
{
    public readonly struct GameCycleEventBus : ITaltaLorEventBus
    {
        public readonly GameCycle Value;
        public readonly IGameContext GameContext;

        public GameCycleEventBus(GameCycle value, IGameContext gameContext)
        {
            Value = value;
            GameContext = gameContext;
        }

        public static void Publish(GameCycle value, IGameContext gameContext)
        {
            TaltaLorEventBus.Publish(new GameCycleEventBus(value, gameContext));
        }
    }
    
    public class GameCycleEventBusListener : TaltaLorEventBusListener<GameCycleEventBus>
    {
        
    }
}
