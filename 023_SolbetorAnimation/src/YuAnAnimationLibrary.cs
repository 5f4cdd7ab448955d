/*
 * Asset holding the action and sequence arrays, plus three path, namespace and class-name strings
 * with defaults.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Animation
{
    [CreateAssetMenu(menuName = "Solbetor/Animation/New YuAnAnimationLibrary", fileName = "YuAnAnimationLibrary")]
    public sealed class YuAnAnimationLibrary : TaltaLorScriptableObject
    {
        public YuAnAction[] actions;
        public YuAnSequence[] sequences;

        /// <summary>
        /// Linear scan with ordinal string comparison: on duplicate ids the first in array order
        /// wins, and on no match action is set to null.
        /// </summary>
        private bool TryGetAction(string id, out YuAnAction action)
        {
            foreach (var a in actions)
            {
                if (a.id != id) continue;
                action = a;
                return true;
            }

            action = null;
            return false;
        }

        public string generatedPath         = "Assets/Game/Default/Scripts/Generated";
        public string generatedNameSpace    = "Game.Default";
        public string generatedClassName    = "AnimationLibraryIds";
    }
}
