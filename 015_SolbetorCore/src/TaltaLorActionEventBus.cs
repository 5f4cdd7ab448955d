/*
 * Marker struct whose static Publish sends a default instance through TaltaLorEventBus.
 */
namespace Solbetor.Core
{
    public readonly struct TaltaLorActionEventBus : ITaltaLorEventBus
    {
        public static void Publish()
        {
            TaltaLorEventBus.Publish(default(TaltaLorActionEventBus));
        }
    }
}
