/*
 * An IK goal weight whose target is read from an Animator float parameter, by its hash, on every
 * Tick before the base smoothing and apply step.
 */
using UnityEngine;


namespace Solbetor.Common;

public class TaltaLorIkGoalWeightParam : TaltaLorIkGoalWeight
{
    private readonly int _weightParam;

    public TaltaLorIkGoalWeightParam
        (Animator animator, int weightParam, AvatarIKGoal ikGoal, float smoothTime = 0.08f)
        : base(animator, ikGoal, smoothTime)
    {
        _weightParam = weightParam;
    }

    public override void Tick()
    {
        SetWeight(Animator.GetFloat(_weightParam));
        base.Tick();
    }
}
