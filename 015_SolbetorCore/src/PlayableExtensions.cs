/*
 * Gives a playable's current time as a fraction of its duration, so 1.5 seconds into a 3 second
 * playable yields 0.5.
 */
using UnityEngine.Playables;

namespace Solbetor.Core {
    public static class PlayableExtensions {
        public static float ExtGetProgress(this Playable playable) {
            return (float) (playable.GetTime() / playable.GetDuration());
        }
    }
}
