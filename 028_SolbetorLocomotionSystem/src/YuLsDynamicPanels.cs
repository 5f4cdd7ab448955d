/*
 * Debug overlay that shows live motor input, locomotion and grounding values of the injected
 * character in four text panels. Start registers one labelled callback per value, and each
 * callback builds its string from _character when it is invoked. LateUpdate asks every panel to
 * refresh, so the callbacks rely on Constructor having set _character before the first refresh.
 */
using Solbetor.Common;
using Solbetor.Core;
using Solbetor.Kinematic.Engine;
using Solbetor.Kinematic.Motor;

namespace Solbetor.Locomotion.System
{
    public sealed class YuLsDynamicPanels : TaltaLorMonoBehaviour
    {
        /// <summary>
        /// Serialized panel set with leftTop, rightTop, leftBottom and rightBottom sections.
        /// </summary>
        [UnityEngine.SerializeField] private TaltaLorDynamicPanels _dynamicPanels;

        /// <summary>
        /// Read by each callback on every refresh, not captured when the callbacks are registered.
        /// </summary>
        private IYuKimCharacter _character;
        private IYuKimCamera _camera;

        /// <summary>
        /// Filled through the TaltaLorInject attribute; both references are stored as given,
        /// without a null check.
        /// </summary>
        [TaltaLorInject]
        public void Constructor(IYuKimCharacter character, IYuKimCamera cam)
        {
            _character = character;
            _camera = cam;
        }

        /// <summary>
        /// Only registration happens here; no value is read until a panel invokes its callbacks.
        /// </summary>
        private void Start()
        {
            // ===== LeftTop: Motor Input =====
            _dynamicPanels.leftTop.AddItemCallback("CalcMoveInput", () =>
                $"{_character.MotorModule.input.CachedMotorInputStruct.CalcMoveInput}");

            // The input items read CachedMotorInputStruct afresh at each refresh, showing whatever
            // struct is cached at that moment.
            _dynamicPanels.leftTop.AddItemCallback("MoveDirection", () =>
                $"{_character.MotorModule.input.CachedMotorInputStruct.MoveDirection}");

            _dynamicPanels.leftTop.AddItemCallback("RotateDirection", () =>
                $"{_character.MotorModule.input.CachedMotorInputStruct.RotateDirection}");

            _dynamicPanels.leftTop.AddItemCallback("IsWalking", () =>
                $"{_character.MotorModule.input.CachedMotorInputStruct.IsWalking}");

            _dynamicPanels.leftTop.AddItemCallback("IsSprinting", () =>
                $"{_character.MotorModule.input.CachedMotorInputStruct.IsSprinting}");
            
            // ===== RightTop: Motor Module =====
            _dynamicPanels.rightTop.AddItemCallback("StanceMode", () =>
                $"{YuKimStanceMode.ToStanceName(_character.MotorModule.locomotion.StanceMode)}");

            // Stance values pass through YuKimStanceMode.ToStanceName, so the panel shows a name
            // rather than the raw stance value.
            _dynamicPanels.rightTop.AddItemCallback("PrevStanceMode", () =>
                $"{YuKimStanceMode.ToStanceName(_character.MotorModule.locomotion.PrevStanceMode)}");

            // Desired and current gait are listed side by side, so a mismatch between them is
            // visible.
            _dynamicPanels.rightTop.AddItemCallback("DesiredGaitMode", () =>
                $"{_character.MotorModule.locomotion.DesiredGaitMode}");

            _dynamicPanels.rightTop.AddItemCallback("GaitMode", () =>
                $"{_character.MotorModule.locomotion.GaitMode}");

            // Three separate rotation-mode values from the ground module's rotation part.
            _dynamicPanels.rightTop.AddItemCallback("BaseRotationMode", () =>
                $"{_character.MotorModule.ground.rotation.BaseRotationMode}");

            _dynamicPanels.rightTop.AddItemCallback("RotationMode", () =>
                $"{_character.MotorModule.ground.rotation.RotationMode}");

            _dynamicPanels.rightTop.AddItemCallback("BasedRotationMode", () =>
                $"{_character.MotorModule.ground.rotation.BasedRotationMode}");
            
            _dynamicPanels.rightTop.AddItemCallback("IsGrounded", () =>
                $"{_character.MotorModule.ground.IsGrounded}");

            _dynamicPanels.rightTop.AddItemCallback("IsSliding", () =>
                $"{_character.MotorModule.ground.IsSliding}");
            
            _dynamicPanels.rightTop.AddItemCallback("IsUnderWater", () =>
                $"{_character.MotorModule.swim.IsUnderWater}");

            // Breath passes through ExtRoundTo(2) before formatting; every other value uses its
            // default string form.
            _dynamicPanels.rightTop.AddItemCallback("WaterBreath", () =>
                $"{_character.MotorModule.swim.WaterBreath.ExtRoundTo(2)}");

            // A "-" row used as a separator; the "_" key appears again in leftBottom, which is a
            // different panel.
            _dynamicPanels.rightTop.AddItemCallback("_", () => "-");
            
            // Each item below reads CalculatedMotorStruct on its own when invoked, down to
            // TurnDelta.
            _dynamicPanels.rightTop.AddItemCallback("TotalSpeed", () =>
                $"{_character.MotorModule.calc.CalculatedMotorStruct.TotalSpeed}");

            _dynamicPanels.rightTop.AddItemCallback("VerticalSpeed", () =>
                $"{_character.MotorModule.calc.CalculatedMotorStruct.VerticalSpeed}");

            _dynamicPanels.rightTop.AddItemCallback("PlanarVelocity", () =>
                $"{_character.MotorModule.calc.CalculatedMotorStruct.PlanarVelocity}");

            _dynamicPanels.rightTop.AddItemCallback("PlanarSpeed", () =>
                $"{_character.MotorModule.calc.CalculatedMotorStruct.PlanarSpeed}");

            _dynamicPanels.rightTop.AddItemCallback("IsPlanarMoving", () =>
                $"{_character.MotorModule.calc.CalculatedMotorStruct.IsPlanarMoving}");
            
            _dynamicPanels.rightTop.AddItemCallback("WalkingMaxSpeed", () =>
                $"{_character.MotorModule.calc.CalculatedMotorStruct.WalkingMaxSpeed}");

            _dynamicPanels.rightTop.AddItemCallback("RunningMaxSpeed", () =>
                $"{_character.MotorModule.calc.CalculatedMotorStruct.RunningMaxSpeed}");

            _dynamicPanels.rightTop.AddItemCallback("SprintingMaxSpeed", () =>
                $"{_character.MotorModule.calc.CalculatedMotorStruct.SprintingMaxSpeed}");

            _dynamicPanels.rightTop.AddItemCallback("PlanarAcceleration", () =>
                $"{_character.MotorModule.calc.CalculatedMotorStruct.PlanarAcceleration}");
            
            _dynamicPanels.rightTop.AddItemCallback("LocalPlanarVelocity", () =>
                $"{_character.MotorModule.calc.CalculatedMotorStruct.LocalPlanarVelocity}");

            _dynamicPanels.rightTop.AddItemCallback("LocalForwardSpeed", () =>
                $"{_character.MotorModule.calc.CalculatedMotorStruct.LocalForwardSpeed}");

            _dynamicPanels.rightTop.AddItemCallback("LocalRightSpeed", () =>
                $"{_character.MotorModule.calc.CalculatedMotorStruct.LocalRightSpeed}");

            _dynamicPanels.rightTop.AddItemCallback("ForwardNormalized", () =>
                $"{_character.MotorModule.calc.CalculatedMotorStruct.ForwardNormalized}");

            _dynamicPanels.rightTop.AddItemCallback("RightNormalized", () =>
                $"{_character.MotorModule.calc.CalculatedMotorStruct.RightNormalized}");

            _dynamicPanels.rightTop.AddItemCallback("Direction", () =>
                $"{_character.MotorModule.calc.CalculatedMotorStruct.Direction}");

            _dynamicPanels.rightTop.AddItemCallback("ForwardQuantized", () =>
                $"{_character.MotorModule.calc.CalculatedMotorStruct.ForwardQuantized}");

            _dynamicPanels.rightTop.AddItemCallback("RightQuantized", () =>
                $"{_character.MotorModule.calc.CalculatedMotorStruct.RightQuantized}");

            _dynamicPanels.rightTop.AddItemCallback("DirectionQuantized", () =>
                $"{_character.MotorModule.calc.CalculatedMotorStruct.DirectionQuantized}");

            _dynamicPanels.rightTop.AddItemCallback("LocalDirectionAngle", () =>
                $"{_character.MotorModule.calc.CalculatedMotorStruct.LocalDirectionAngle}");

            _dynamicPanels.rightTop.AddItemCallback("TurnDelta", () =>
                $"{_character.MotorModule.calc.CalculatedMotorStruct.TurnDelta}");

            // ===== LeftBottom: YuKiMotor =====
            _dynamicPanels.leftBottom.AddItemCallback("IsStableOnGround", () =>
                $"{_character.Motor.GroundingStatus.IsStableOnGround}");

            // The left bottom panel reads the motor's GroundingStatus and velocities directly
            // instead of going through the motor module.
            _dynamicPanels.leftBottom.AddItemCallback("FoundAnyGround", () =>
                $"{_character.Motor.GroundingStatus.FoundAnyGround}");

            _dynamicPanels.leftBottom.AddItemCallback("SnappingPrevented", () =>
                $"{_character.Motor.GroundingStatus.SnappingPrevented}");

            _dynamicPanels.leftBottom.AddItemCallback("GroundNormal", () =>
                $"{_character.Motor.GroundingStatus.GroundNormal}");

            _dynamicPanels.leftBottom.AddItemCallback("InnerGroundNormal", () =>
                $"{_character.Motor.GroundingStatus.InnerGroundNormal}");

            _dynamicPanels.leftBottom.AddItemCallback("OuterGroundNormal", () =>
                $"{_character.Motor.GroundingStatus.OuterGroundNormal}");

            _dynamicPanels.leftBottom.AddItemCallback("GroundPoint", () =>
                $"{_character.Motor.GroundingStatus.GroundPoint}");

            // The null-conditional yields null when there is no ground collider, and interpolating
            // null gives an empty string.
            _dynamicPanels.leftBottom.AddItemCallback("GroundCollider", () =>
                $"{_character.Motor.GroundingStatus.GroundCollider?.name}");

            _dynamicPanels.leftBottom.AddItemCallback("_", () => "-");

            _dynamicPanels.leftBottom.AddItemCallback("BaseVelocity", () =>
                $"{_character.Motor.BaseVelocity}");

            // Labelled AttachedVelocity, but shows AttachedRigidBodyVelocity.
            _dynamicPanels.leftBottom.AddItemCallback("AttachedVelocity", () =>
                $"{_character.Motor.AttachedRigidBodyVelocity}");

            _dynamicPanels.leftBottom.AddItemCallback("Velocity", () =>
                $"{_character.Motor.Velocity}");

            _dynamicPanels.leftBottom.AddItemCallback("CharacterUp", () =>
                $"{_character.Motor.CharacterUp}");

            _dynamicPanels.leftBottom.AddItemCallback("CharacterForward", () =>
                $"{_character.Motor.CharacterForward}");

            _dynamicPanels.leftBottom.AddItemCallback("CharacterRight", () =>
                $"{_character.Motor.CharacterRight}");
        }

        private void Update()
        {
        }

        /// <summary>
        /// Unity runs LateUpdate after every Update of the frame, so the text reflects values after
        /// this frame's Update calls.
        /// </summary>
        private void LateUpdate()
        {
            _dynamicPanels.leftTop.UpdateItems();
            _dynamicPanels.rightTop.UpdateItems();
            _dynamicPanels.leftBottom.UpdateItems();
            // rightBottom is refreshed even though Start registers no items in it.
            _dynamicPanels.rightBottom.UpdateItems();
        }
    }
}
