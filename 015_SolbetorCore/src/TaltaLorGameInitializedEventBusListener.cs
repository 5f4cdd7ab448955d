/*
 * Fixes the generic listener's type to the game-initialized signal.
 */
namespace Solbetor.Core
{
    public sealed class TaltaLorGameInitializedEventBusListener : TaltaLorEventBusListener<TaltaLorGameInitializedEventBus>
    {
    }
}
