/*
 * Declares four field-free marker structs for game pause, resume, start and stop; each static
 * Publish passes a default instance of its own type to TaltaLorEventBus.Publish, so the struct
 * type is the only information the event carries.
 */
namespace Solbetor.Core
{
    public readonly struct TaltaLorGamePausedEventBus : ITaltaLorEventBus
    {
        public static void Publish()
        {
            TaltaLorEventBus.Publish(default(TaltaLorGamePausedEventBus));
        }
    }

    public readonly struct TaltaLorGameResumedEventBus : ITaltaLorEventBus
    {
        public static void Publish()
        {
            TaltaLorEventBus.Publish(default(TaltaLorGameResumedEventBus));
        }
    }

    public readonly struct TaltaLorGameStartedEventBus : ITaltaLorEventBus
    {
        public static void Publish()
        {
            TaltaLorEventBus.Publish(default(TaltaLorGameStartedEventBus));
        }
    }

    public readonly struct TaltaLorGameStoppedEventBus : ITaltaLorEventBus
    {
        public static void Publish()
        {
            TaltaLorEventBus.Publish(default(TaltaLorGameStoppedEventBus));
        }
    }
}
