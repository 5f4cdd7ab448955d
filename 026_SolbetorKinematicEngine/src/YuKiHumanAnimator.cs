using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Kinematic.Engine
{
    /// <summary>
    /// The Animator side of the human motor.
    /// </summary>
    public class YuKiHumanAnimator : TaltaLorMonoBehaviour
    {
        [SerializeField] private Animator _animator;

        public Animator Animator => _animator;
    }
}
