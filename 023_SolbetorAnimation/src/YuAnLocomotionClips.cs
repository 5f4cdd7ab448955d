/*
 * Holds the locomotion clip names used as keys, plus the Animator hashes of the T-pose clip name
 * and of the locomotion state. ResetSimple and ResetHuman take a serializable string-to-clip
 * dictionary and add these names as keys with null clips. ResetSimple adds seven keys: four idles
 * and the forward walk, run and sprint. ResetHuman adds twenty-two: those seven, the T-pose, the
 * five other walk and five other run directions, the sprint impulse, jump start, falling and
 * landed. A null value marks a name whose clip is still unassigned.
 */
using System.Collections.Generic;
using Solbetor.Core;
using UnityEngine;

namespace Solbetor.Animation
{
    /// <summary>
    /// Locomotionのクリップ名。
    /// </summary>
    public static class YuAnLocomotionClips
    {
        /// <summary>
        /// These fields are public static but not readonly, so any code can change a key name at
        /// run time.
        /// </summary>
        public static string Standing_Idle1 = "Standing_Idle1";
        public static string Standing_Idle2 = "Standing_Idle2";
        public static string Standing_Idle3 = "Standing_Idle3";
        public static string Standing_Idle4 = "Standing_Idle4";

        public static string Standing_Walk_F = "Standing_Walk_F";
        public static string Standing_Run_F = "Standing_Run_F";
        public static string Standing_Sprint_F = "Standing_Sprint_F";

        public static string Standing_Walk_FL = "Standing_Walk_FL";
        public static string Standing_Walk_FR = "Standing_Walk_FR";
        public static string Standing_Walk_B = "Standing_Walk_B";
        public static string Standing_Walk_BL = "Standing_Walk_BL";
        public static string Standing_Walk_BR = "Standing_Walk_BR";

        public static string Standing_Run_FL = "Standing_Run_FL";
        public static string Standing_Run_FR = "Standing_Run_FR";
        public static string Standing_Run_B = "Standing_Run_B";
        public static string Standing_Run_BL = "Standing_Run_BL";
        public static string Standing_Run_BR = "Standing_Run_BR";

        public static string Standing_Sprint_Impulse_F = "Standing_Sprint_Impulse_F";
        public static string Standing_Jump_Start = "Standing_Jump_Start";
        public static string Standing_Falling = "Standing_Falling";
        public static string Standing_Landed = "Standing_Landed";

        public static string Standing_TPose = "Standing_TPose";
        /// <summary>
        /// Hashed once during static initialisation from the value Standing_TPose holds at that
        /// moment.
        /// </summary>
        public static int Standing_TPose_Hash = Animator.StringToHash(Standing_TPose);

        /// <summary>
        /// A layer-qualified name, so its hash is compared with a state's full path hash and not
        /// its short name hash.
        /// </summary>
        public static readonly string LocomotionStateName = "Base.Locomotion";
        public static readonly int LocomotionStateHash = Animator.StringToHash(LocomotionStateName);

        /// <summary>足りないクリップ項目を追加する。</summary>
        public static void ResetSimple(TaltaLorSerializableDictionary<string, AnimationClip> clips)
        {
            // Each name is added with a null clip, leaving a slot in the dictionary for a clip to
            // be assigned later.
            clips.TryAdd(Standing_Idle1, null);
            clips.TryAdd(Standing_Idle2, null);
            clips.TryAdd(Standing_Idle3, null);
            clips.TryAdd(Standing_Idle4, null);
            clips.TryAdd(Standing_Walk_F, null);
            clips.TryAdd(Standing_Run_F, null);
            clips.TryAdd(Standing_Sprint_F, null);
        }

        /// <summary>足りないクリップ項目を追加する。</summary>
        public static void ResetHuman(TaltaLorSerializableDictionary<string, AnimationClip> clips)
        {
            // The T-pose key comes first here, and ResetSimple has no T-pose key.
            clips.TryAdd(Standing_TPose, null);
            clips.TryAdd(Standing_Idle1, null);
            clips.TryAdd(Standing_Idle2, null);
            clips.TryAdd(Standing_Idle3, null);
            clips.TryAdd(Standing_Idle4, null);
            clips.TryAdd(Standing_Walk_F, null);
            clips.TryAdd(Standing_Walk_FL, null);
            clips.TryAdd(Standing_Walk_FR, null);
            clips.TryAdd(Standing_Walk_B, null);
            clips.TryAdd(Standing_Walk_BL, null);
            clips.TryAdd(Standing_Walk_BR, null);
            clips.TryAdd(Standing_Run_F, null);
            clips.TryAdd(Standing_Run_FL, null);
            clips.TryAdd(Standing_Run_FR, null);
            clips.TryAdd(Standing_Run_B, null);
            clips.TryAdd(Standing_Run_BL, null);
            clips.TryAdd(Standing_Run_BR, null);
            clips.TryAdd(Standing_Sprint_F, null);
            clips.TryAdd(Standing_Sprint_Impulse_F, null);
            clips.TryAdd(Standing_Jump_Start, null);
            clips.TryAdd(Standing_Falling, null);
            clips.TryAdd(Standing_Landed, null);
        }
    }
}
