/*
 * Each character cycle, pushes the grounding flag, direction mode, locomotion states and local
 * input axes to the current model's animator dispatcher. The dispatcher reference is reread from
 * the view model whenever the owner raises its model-changed event. Install reads it once more, so
 * the module starts with whatever model is already current. Cycle updates do nothing while no
 * dispatcher is assigned.
 */
using System;
using UnityEngine;
using Solbetor.Common;

namespace Solbetor.Kinematic.Character
{
    [Serializable]
    public sealed class YuKiAnimatorModule : YuKiCharacterModule
    {
        private TaltaLorAnimatorDispatcherCommon _animatorDispatcher;
        
        public bool IsGrounded => Owner.GravityModule.IsGrounded;
        /// <summary>
        /// TowardsMovement always faces the move direction, so only forward motion is needed; any
        /// other method moves freely in every direction.
        /// </summary>
        public YuKiDirectionState DirectionState => Owner.Config.orientationMethod == YuKiOrientationMethod.TowardsMovement ? YuKiDirectionState.Oneway : YuKiDirectionState.Freeform;
        public YuKiLocomotionState LocomotionState => Owner.Config.locomotionState;
        public YuKiLocomotionMovementState LocomotionMovementState => Owner.MovementModule.LocomotionMovementState;
        /// <summary>
        /// In Freeform the local input axis is multiplied by the numeric value of the movement
        /// state enum, so the blend position grows with the state; in Oneway the raw axis passes
        /// through. The next property uses the same rule.
        /// </summary>
        public float InputPosLeftRight => DirectionState == YuKiDirectionState.Freeform ? Owner.MovementModule.InputDirection.x * (int)LocomotionMovementState : Owner.MovementModule.InputDirection.x;
        public float InputPosForwardBackward => DirectionState == YuKiDirectionState.Freeform ? Owner.MovementModule.InputDirection.y * (int)LocomotionMovementState : Owner.MovementModule.InputDirection.y;
        
        /// <summary>
        /// False when no dispatcher is assigned, because the Unity object check runs before
        /// GetAnimator is reached; the movement module uses this as one of its conditions.
        /// </summary>
        public bool IsAnimatorEnabled() => _animatorDispatcher && _animatorDispatcher.GetAnimator().enabled;
        
        public override void Install(YuKiCharacter character)
        {
            base.Install(character);
            Owner.OnCurrentModelChanged += OnCurrentModelChanged;
            // Runs the handler once so the dispatcher is set even when the model was chosen before
            // this subscription existed.
            OnCurrentModelChanged();
        }

        public override void Dispose()
        {
            // Mirrors the subscription made in Install.
            Owner.OnCurrentModelChanged -= OnCurrentModelChanged;
        }

        private void OnCurrentModelChanged()
        {
            _animatorDispatcher = Owner.ModelModule.ViewModel.CurrentAnimatorDispatcher;
        }

        public override void OnCharacterCycleUpdate(YuKiCharacter character, float deltaTime)
        {
            if (!_animatorDispatcher) return;
            _animatorDispatcher.ExtAnimSetIsGrounded(IsGrounded);
            _animatorDispatcher.ExtAnimSetDirectionState((float)DirectionState);
            _animatorDispatcher.ExtAnimSetLocomotionState((float)LocomotionState);
            _animatorDispatcher.ExtAnimSetLocomotionMovementState((float)LocomotionMovementState);
            _animatorDispatcher.ExtAnimSetInputPosLeftRight(InputPosLeftRight);
            _animatorDispatcher.ExtAnimSetInputPosForwardBackward(InputPosForwardBackward);
        }        
    }
}
