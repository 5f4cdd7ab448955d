/*
 * A value event carrying the gameplay state before and after one change. Publish builds it and
 * hands it to TaltaLorEventBus, so subscribers to this event type receive both states together.
 */
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    /// <summary>
    /// Published on every change of the gameplay state.
    /// </summary>
    public readonly struct YuGfGamePlayEventBus : ITaltaLorEventBus
    {
        public readonly YuGfGamePlayState OldPlayState;
        public readonly YuGfGamePlayState NewPlayState;

        public YuGfGamePlayEventBus(YuGfGamePlayState oldPlayState, YuGfGamePlayState newPlayState)
        {
            OldPlayState = oldPlayState;
            NewPlayState = newPlayState;
        }

        /// <summary>
        /// Callers pass the old state first, then the new one.
        /// </summary>
        public static void Publish(YuGfGamePlayState oldPlayState, YuGfGamePlayState newPlayState)
        {
            TaltaLorEventBus.Publish(new YuGfGamePlayEventBus(oldPlayState, newPlayState));
        }
    }
}
