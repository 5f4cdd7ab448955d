/*
 * Moves one avatar IK goal's weight toward a target on each Tick, smoothing the change with
 * SmoothDamp over _smoothTime. Each tick reads the animator's current IK position and rotation,
 * lets OnAction adjust them by reference, then writes the weights and values back. Unity only
 * honours these IK calls during the animator's IK pass.
 */
using System.Runtime.CompilerServices;
using UnityEngine;


namespace Solbetor.Common;

public class TaltaLorIkGoalWeight
{
    public TaltaLorIkGoalWeightAction OnAction;

    protected readonly Animator Animator;
    private readonly AvatarIKGoal _ikGoal;
    private readonly float _smoothTime;
    /// <summary>
    /// Position and rotation share this one smoothed weight.
    /// </summary>
    private float _smoothWeight;
    private float _weightVelocity;
    private float _weight;

    public TaltaLorIkGoalWeight
        (Animator animator, AvatarIKGoal ikGoal, float smoothTime = 0.08f)
    {
        Animator = animator;
        _ikGoal = ikGoal;
        _smoothTime = smoothTime;
    }

    public virtual void Tick()
    {
        UpdateAnimator(_ikGoal, ref _smoothWeight, ref _weightVelocity);
    }

    public void SetWeight(float value)
    {
        _weight = value;
    }

    private void UpdateAnimator(AvatarIKGoal goal, ref float smoothWeight, ref float velocity)
    {
        smoothWeight = Mathf.SmoothDamp(smoothWeight, _weight, ref velocity, _smoothTime);

        Vector3 pos = Animator.GetIKPosition(goal);
        Quaternion rot = Animator.GetIKRotation(goal);

        OnAction?.Invoke(ref pos, ref rot);

        Animator.SetIKPositionWeight(goal, smoothWeight);
        Animator.SetIKPosition(goal, pos);

        Animator.SetIKRotationWeight(goal, smoothWeight);
        Animator.SetIKRotation(goal, rot);
    }
}
