/*
 * Helpers for reading timeline progress and for running action arrays.
 */
#nullable enable

using UnityEngine.Playables;

namespace Modules.Cutscene
{
    public static class Extensions
    {
        /// <summary>
        /// Returns the fraction of the duration elapsed, for example time 2 of duration 8 gives
        /// 0.25.
        /// </summary>
        public static float GetProgress(this Playable playable)
            => (float)(playable.GetTime() / playable.GetDuration());

        public static void Invoke(this ICutsceneAction[]? actions)
        {
            // A null array and null entries are skipped.
            if (actions == null)
                return;

            for (var i = 0; i < actions.Length; i++)
                actions[i]?.Invoke();
        }
    }
}
