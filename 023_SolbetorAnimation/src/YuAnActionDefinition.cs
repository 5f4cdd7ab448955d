/*
 * Abstract asset base holding the clip an action plays, plus transition-in and transition-out
 * times clamped to zero or more.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Animation
{
    public abstract class YuAnActionDefinition : TaltaLorScriptableObject
    {
        private const string AdvancedGroup = "Advanced";
        
        public AnimationClip clip;
        
        [Min(0f)] public float transitionIn = 0.05f;
        [Min(0f)] public float transitionOut = 0.1f;
    }
}
