/*
 * Turns kinematic motor state into Animator parameters and hosts the climb, mantle and roll
 * components, which are built in Awake and share this owner's motor and sequencer. Each Tick
 * samples the base layer, computes a YuLsCalculatedAnimStruct from the motor and advances the
 * sequencer. LateTick then writes that struct, plus the stance, rotation and gait modes, to the
 * Animator. Between Enable and Disable a stance-change listener is subscribed and the sequencer's
 * blocking checks sit in the motor's allow lists.
 */
using System;
using UnityEngine;
using Atomic.Elements;
using Solbetor.Kinematic.Motor;
using Solbetor.Core;
using Solbetor.Locomotion.System.V1.Data;

namespace Solbetor.Locomotion.System.V1
{
    [RequireComponent(typeof(Animator), typeof(YuKimCharacter))]
    public class YuLsAnimatorCharacter : YuLsMonoAnimatorCharacter
    {
        #region MONO

        // Components
        public YuLsClimbComponent climb;
        public YuLsMantleComponent mantle;
        public YuLsRollComponent roll;

        public TaltaLorAnimSequencer AnimSequencer { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            #region TAGS
            
            TagsInit(Animator);
            #endregion

            // The Animator updates in the regular frame loop rather than with physics, and
            // AlwaysAnimate keeps it updating while it is not visible.
            Animator.animatePhysics = false;
            Animator.updateMode = AnimatorUpdateMode.Normal;
            Animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            
            // MotorCharacter and the sequencer are set before the components are constructed,
            // since the components reach both through Owner.
            MotorCharacter = GetComponent<YuKimCharacter>();

            AnimSequencer = new TaltaLorAnimSequencer(Animator);

            // Each component's Constructor returns its cycle, which is added as a child here.
            AnimatorChildrenAdd(climb.Constructor(this));
            AnimatorChildrenAdd(mantle.Constructor(this));
            AnimatorChildrenAdd(roll.Constructor(this));
        }

        public override void Enable()
        {
            TagsEnable();
            // The subscription and the sequencer's two blocking checks added here are removed one
            // for one in Disable, using the same method groups.
            MotorCharacter.MotorModule.events.OnStanceModeChanged.Subscribe(OnStanceModeChanged);
            // Motor Input
            MotorCharacter.MotorModule.input.IsInputAllowed.Add(AnimSequencer.IsNotInputBlocked);
            MotorCharacter.MotorModule.IsMotorAllowed.Add(AnimSequencer.IsNotMotorBlocked);
            base.Enable();
        }

        public override void Disable()
        {
            MotorCharacter.MotorModule.events.OnStanceModeChanged.Unsubscribe(OnStanceModeChanged);
            MotorCharacter.MotorModule.input.IsInputAllowed.Remove(AnimSequencer.IsNotInputBlocked);
            MotorCharacter.MotorModule.IsMotorAllowed.Remove(AnimSequencer.IsNotMotorBlocked);
            TagsDisable();
            base.Disable();
        }

        private void OnStanceModeChanged(int newStanceMode, int prevStanceMode)
        {
            // The trigger fires only when neither the new nor the previous stance is Climbing
            // (101). Standing to Crouching fires it; Standing to Climbing, or Climbing back to
            // Standing, does not.
            if (newStanceMode != YuLsStanceMode.Climbing &&
                prevStanceMode != YuLsStanceMode.Climbing)
            {
                Animator.SetTrigger(YuLsAnimatorParameters.TriggerStanceChanged);
                Debug.Log("----------------------- TriggerStanceChanged -----------------------");
            }
        }

        public override void Tick(float deltaTime)
        {
            #region TICK TAGS

            // The debug flag, the base layer sample, the motor-to-animator calculation and the
            // sequencer tick all run before base.Tick. The result waits in CalculatedAnimStruct
            // until LateTick.
            AnimSequencer.IsDebugging = isDebugging;
            TagsAnimatorTickLayers();
            TagsAnimatorTickTagDataResolver();
            #endregion

            CalculatedAnimStruct = CalcAnimatorParameters();
            
            AnimSequencer.Tick(deltaTime);
            
            base.Tick(deltaTime);
        }

        public override void LateTick(float deltaTime)
        {
            // Writes whatever the last Tick computed; if Tick did not run this frame, the previous
            // values are written again.
            CalcAnimatorApplyParameters(in CalculatedAnimStruct, deltaTime);
            base.LateTick(deltaTime);
        }

        #endregion

        #region Params

        [SerializeField]
        private bool _forceIsGrounded = true;

        /// <summary>
        /// Starts true, so the character animates as grounded before its first ground contact.
        /// CalcAnimatorParameters clears it on the first frame the motor reports grounded; mantle
        /// and roll clear it or set it to steer the locomotion-or-falling choice.
        /// </summary>
        public bool ForceIsGrounded
        {
            get => _forceIsGrounded;
            set => _forceIsGrounded = value;
        }
        
        [NonSerialized]
        public YuLsCalculatedAnimStruct CalculatedAnimStruct;

        public YuKimCharacter MotorCharacter { get; private set; }

        private YuLsCalculatedAnimStruct CalcAnimatorParameters()
        {
            var data = MotorCharacter.MotorModule.calc.CalculatedMotorStruct;

            var calculatedAnimStruct = new YuLsCalculatedAnimStruct();
            var stance = MotorCharacter.MotorModule.locomotion.StanceMode;

            if (MotorCharacter.MotorModule.ground.IsGrounded)
            {
                ForceIsGrounded = false;
            }
            
            // Example: standing, airborne and with the flag cleared gives ToLocomotion false; the
            // same case with the flag still set gives true. Any stance not listed yields false.
            var isGroundedOrForce = MotorCharacter.MotorModule.ground.IsGrounded || ForceIsGrounded;
            
            // Swimming and NoClip always count as locomotion, whatever the grounding.
            calculatedAnimStruct.ToLocomotion =
                (stance is YuKimStanceMode.Standing or YuKimStanceMode.Crouching && isGroundedOrForce) ||
                (stance is YuKimStanceMode.Swimming) ||
                (stance is YuKimStanceMode.NoClip);
            // The two flags are always opposites, so exactly one of them is sent as true.
            calculatedAnimStruct.ToFalling = !calculatedAnimStruct.ToLocomotion;


            var planarSpeed = data.PlanarSpeed;
            var walkMax = data.WalkingMaxSpeed;
            var runMax = data.RunningMaxSpeed;
            var sprintMax = data.SprintingMaxSpeed;
            float idleToWalk = 0.2f;
            float walkToRun = 1f;
            float runToSprint = 1.5f;

            // Planar speed is evaluated against the walk, run and sprint maximum speeds together
            // with the values 0.2, 1 and 1.5. All of them are passed by ref, which is why they sit
            // in locals.
            calculatedAnimStruct.MoveBlend1d = TaltaLorAnimBlendUtils.SimpleEvaluate1d(ref planarSpeed, ref walkMax, ref runMax, ref sprintMax, ref idleToWalk, ref walkToRun, ref runToSprint);
            // Scales the normalized planar direction by the 1D value; for example, direction (0,
            // 1) with a blend of 1.5 gives (0, 1.5).
            calculatedAnimStruct.MoveBlend2d = data.DirectionNormalized * calculatedAnimStruct.MoveBlend1d;
            calculatedAnimStruct.MoveLean = CalcAnimatorMoveLean(calculatedAnimStruct.MoveBlend1d, data);

            return calculatedAnimStruct;
        }
        
        /// <summary>
        /// Lean is always -0.25, 0 or 0.25. It is 0 when there is no planar movement, or when the
        /// turn delta is inside a dead zone that narrows from 0.1 to 0.025 once the speed blend
        /// exceeds 0.5. For example, TurnDelta -0.05 gives -0.25 at blend 1 and 0 at blend 0.3.
        /// </summary>
        private float CalcAnimatorMoveLean(float speedNormalized, YuKimCalculatedMotorStruct data)
        {
            if (!data.IsPlanarMoving) return 0f;
            
            var deadZone = speedNormalized > 0.5f ? 0.025f : 0.1f;
            if (Mathf.Abs(data.TurnDelta) < deadZone) return 0f;
            
            return Mathf.Sign(data.TurnDelta) * 0.25f;
        }

        #endregion

        #region ANIMATOR

        /// <summary>
        /// Mode values are written undamped each frame. Blend and lean use Animator.SetFloat
        /// damping, 0.1 for the move blends and a slower 0.35 for lean, so the animator eases
        /// toward them.
        /// </summary>
        private void CalcAnimatorApplyParameters(in YuLsCalculatedAnimStruct calculatedAnimStruct, float deltaTime)
        {
            // Defaults
            Animator.SetFloat(YuLsAnimatorParameters.StanceMode, MotorCharacter.MotorModule.locomotion.StanceMode);
            Animator.SetFloat(YuLsAnimatorParameters.BasedRotationMode, (int)MotorCharacter.MotorModule.ground.rotation.BasedRotationMode);
            Animator.SetFloat(YuLsAnimatorParameters.GaitMode, (int)MotorCharacter.MotorModule.locomotion.GaitMode);
            // Locomotion to falling sync
            Animator.SetBool(YuLsAnimatorParameters.ToLocomotion, calculatedAnimStruct.ToLocomotion);
            Animator.SetBool(YuLsAnimatorParameters.ToFalling, calculatedAnimStruct.ToFalling);
            // Blend
            Animator.SetFloat(YuLsAnimatorParameters.MoveBlend, calculatedAnimStruct.MoveBlend1d, 0.1f, deltaTime);
            Animator.SetFloat(YuLsAnimatorParameters.MoveLean, calculatedAnimStruct.MoveLean, 0.35f, deltaTime);
            Animator.SetFloat(YuLsAnimatorParameters.MoveBlendX, calculatedAnimStruct.MoveBlend2d.x, 0.1f, deltaTime);
            Animator.SetFloat(YuLsAnimatorParameters.MoveBlendY, calculatedAnimStruct.MoveBlend2d.y, 0.1f, deltaTime);
        }

        #endregion

        #region TAGS

        private void TagsInit(Animator animator)
        {
            // CheckIndexNameLayers only logs problems; the fixed indices are used afterwards
            // either way.
            _animatorStateInfos = new TaltaLorAnimatorStateInfos(animator);
            YuLsAnimatorLayers.CheckIndexNameLayers(animator);
        }

        private void TagsEnable()
        {
            _animatorStateInfos.RegisterListener();
        }

        private void TagsDisable()
        {
            _animatorStateInfos.RemoveListener();
        }

        private void TagsAnimatorTickLayers()
        {
            _baseLayerInfo = Animator.GetCurrentAnimatorStateInfo(YuLsAnimatorLayers.BaseLayer);
        }

        private void TagsAnimatorTickTagDataResolver()
        {
        }

        private bool TagsIsAnimatorTag(string tagName)
        {
            if (Animator == null) return false;
            if (_animatorStateInfos != null && _animatorStateInfos.HasTag(tagName)) return true;
            if (_baseLayerInfo.IsTag(tagName)) return true;
            return false;
        }

        private AnimatorStateInfo _baseLayerInfo;
        private TaltaLorAnimatorStateInfos _animatorStateInfos;

        private readonly YuLsTagData _tagData = new();

        #endregion
    }
}
