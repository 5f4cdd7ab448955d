/*
 * Adds Climbing, stance code 101, to YuKimStanceMode after the first scene loads; IsClimbing
 * compares an int stance against it.
 */
using UnityEngine;
using Solbetor.Kinematic;
using Solbetor.Kinematic.Motor;

namespace Solbetor.Locomotion.System.V1
{
    // Special
    public static class YuLsStanceMode
    {
        public const int Climbing = 101;

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        public static void OnAfterSceneLoad()
        {
            YuKimStanceMode.Register(Climbing, nameof(Climbing));
        }

        public static bool IsClimbing(this int value) => value == Climbing;
    }
}
