/*
 * Input behaviour for the mini game's player entity. Init takes control of the entity for input
 * and enables only move, jump and gravity capabilities; aiming is turned off through CanAim. Each
 * Tick copies movement, rotation, sprint, walk and jump input from the player intent into a motor
 * intent, passes the raw intent to the entity's intent command, and then gives the motor intent to
 * the human motor.
 */
using AtomicEntities.PlayerContext.Elements;
using AtomicEntities.GameEntity.Core;
using AtomicEntities.GameEntity.Elements;
using Solbetor.Core;
using Solbetor.Kinematic.Engine;

namespace Game.LetsPlay.Input
{
    public sealed class LetsPlayInputGameEntityBehaviour : InputGameEntityBehaviour
    {
        public override void Init(IGameEntity gameEntity)
        {
            // Each Has check lets entities that lack a component pass through Init without error.
            if (gameEntity.HasControl())
            {
                gameEntity.GetControl().AcquireControl(ControlSource.Input);
            }
            if (gameEntity.HasMechanicFlags())
            {
                // Flags start from the default value with no bits set, and each ExtAdd result is
                // assigned back, so the final value holds exactly Move, Jump and Gravity.
                var flags = default(TaltaLorCapabilityMechanicFlags);
                flags = flags.ExtAdd(TaltaLorCapabilityMechanicFlags.Move);
                flags = flags.ExtAdd(TaltaLorCapabilityMechanicFlags.Jump);
                flags = flags.ExtAdd(TaltaLorCapabilityMechanicFlags.Gravity);
                gameEntity.GetMechanicFlags().CapabilityChange(flags);
            }
        }

        public override bool CanAim()
        {
            return false;
        }

        public override void Tick(
            float deltaTime,
            IGameEntity gameEntity,
            PlayerIntent playerIntent
        )
        {

            // Sprint and walk use the held state, while jump uses the press, so holding jump is
            // not passed on as repeated jumps.
            var motorBehaviourIntent = new YuKiHumanMotorBehaviourIntent
            {
                RotationMode = playerIntent.RotationMode,
                MoveDirection = playerIntent.MoveDirection,
                RotateDirection = playerIntent.RotateDirection,
                IsMoveSprint = playerIntent.Input.SprintHold,
                IsMoveWalk = playerIntent.Input.WalkHold,
                IsJumpDown = playerIntent.Input.JumpDown,
            };

            // The intent command runs before the motor update, and both are skipped when the
            // entity lacks the component.
            if (gameEntity.HasPlayerIntentCommand())
            {
                gameEntity.GetPlayerIntentCommand().Invoke(playerIntent);
            }
            if (gameEntity.HasHumanMotor())
            {
                gameEntity.GetHumanMotor().UpdateMovementIntent(motorBehaviourIntent);
            }

            UpdateAim(gameEntity, playerIntent.Input.IsAimCameraHold);
        }

        private void UpdateAim(IGameEntity gameEntity, bool isAiming)
        {
            if (!gameEntity.HasAim())
            {
                return;
            }
        }
    }
}
