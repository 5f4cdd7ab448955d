namespace Solbetor.Core
{
    /// <summary>
    /// Payload-free signal that the game has finished booting.
    /// </summary>
    public readonly struct TaltaLorGameInitializedEventBus : ITaltaLorEventBus
    {
        public static void Publish()
        {
            TaltaLorEventBus.Publish(default(TaltaLorGameInitializedEventBus));
        }
    }
}
