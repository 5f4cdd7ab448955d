/*
 * Switches a humanoid character between Animator-driven motion and a physics ragdoll, and back
 * again. Awake caches bones and gathers every Rigidbody under the hips as a body part, left
 * kinematic with trigger colliders. RagdollActivate goes through EnterRagdoll, which turns physics
 * on, disables the Animator and moves the hips under the shared container. FixedUpdate then waits
 * until the stabilize coroutine clears isStabilizing and the keep flag is off, and calls
 * ExitRagdoll, which stores the pose and starts a get-up animation. LateUpdate then blends the
 * bones from that stored pose into the animation, while an optional ITaltaLorRagdollController
 * receives root placement and lifecycle callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common
{
    /// <summary>
    /// Simple physics based ragdoll for humanoid characters
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class TaltaLorRagdoll : TaltaLorMonoBehaviour, ITaltaLorRagdoll
    {
        [Header("Config")]
        [SerializeField] private bool _ragdollOnAwake;

        /// <summary>
        /// The initial mask value 1 selects only layer 0 for the ground raycast in
        /// UpdateRootPosition.
        /// </summary>
        [SerializeField] private LayerMask _groundLayer = 1;

        /// <summary>
        /// These multipliers scale the controller's LastVelocity when physics is switched on in
        /// SetKinematic. The horizontal one applies to x and z, and the vertical one to y.
        /// </summary>
        [Range(0f, 2f)]
        [SerializeField] private float _horizontalMultiplier = 1f;
        [Range(0f, 2f)]
        [SerializeField] private float _verticalMultiplier = 0.5f;


        [Header("Animations")]
        [SerializeField] private int _animLayer;
        [SerializeField] private string _animNull = "Null";
        [SerializeField] private string _animStandUpForward = "StandUpForward";
        [SerializeField] private string _animStandUpBack = "StandUpBack";

        public bool isRagdollActive;
        public bool isStabilizing;
        public TaltaLorRagdollState state;

        /// <summary>
        /// All four timings are in seconds. GetUpDelay is both the window for root repositioning
        /// after exit and the offset before the blend starts. ResetDelay is the wait before
        /// RagdollDisable is called.
        /// </summary>
        private const float BlendDuration = 0.25f;
        private const float GetUpDelay = 0.05f;
        private const float StabilizeDelay = 2f;
        private const float ResetDelay = 1.1f;

        public bool IsRagdollActive => isRagdollActive;
        /// <summary>
        /// Every state other than Animated counts as ragdolled, including BlendToAnim, so
        /// EnterRagdoll refuses to start while a blend is running.
        /// </summary>
        private bool IsRagdolled => state != TaltaLorRagdollState.Animated;
        /// <summary>
        /// Without a controller on this GameObject, this stays false, and the ragdoll never exits
        /// by itself.
        /// </summary>
        private bool ShouldRecover => IsRagdolled && !isStabilizing && !_keepRagdolled && _ragdollController != null;

        private bool _keepRagdolled;
        /// <summary>
        /// The far-past start keeps every time comparison against this field from matching before
        /// the first exit.
        /// </summary>
        private float _ragdollEndTime = -100f;
        /// <summary>
        /// This is the character's forward direction expressed in the hips' local space.
        /// PlayGetUpAnimation rotates it back out with the current hips rotation to tell back from
        /// front.
        /// </summary>
        private Vector3 _localY;
        private readonly List<TaltaLorRagdollBodyPart> _bodyParts = new();

        private Animator _animator;
        private ITaltaLorRagdollController _ragdollController;
        private Transform _hips, _chest, _head, _leftFoot, _rightFoot, _leftToes, _rightToes, _hipsParent;
        private GameObject _ragdollContainer;
        private Vector3 _ragdollHipPos, _ragdollHeadPos, _ragdollFeetPos;

        private int _animNullHash;
        private int _animStandUpBackHash;
        private int _animStandUpForwardHash;

        private void Awake()
        {
            // Awake needs the TaltaLorRagdollContainers singleton to exist.
            _ragdollContainer = TaltaLorRagdollContainers.Instance.gameObject;
            _animator = GetComponent<Animator>();
            _ragdollController = GetComponent<ITaltaLorRagdollController>();

            _animNullHash = Animator.StringToHash(_animNull);
            _animStandUpBackHash = Animator.StringToHash(_animStandUpBack);
            _animStandUpForwardHash = Animator.StringToHash(_animStandUpForward);

            // CacheBones must run first because BuildBodyParts walks the children of _hips. The
            // two Set calls then leave the parts kinematic with trigger colliders while the
            // character is animated.
            CacheBones();
            BuildBodyParts();
            SetKinematic(true);
            SetColliders(true);

            if (_ragdollOnAwake)
                this.ExtInvokeAfter(0.1f, () => RagdollActivate());
        }

        private void CacheBones()
        {
            _hips = _animator.GetBoneTransform(HumanBodyBones.Hips);
            _chest = _animator.GetBoneTransform(HumanBodyBones.Chest);
            _head = _animator.GetBoneTransform(HumanBodyBones.Head);
            _leftFoot = _animator.GetBoneTransform(HumanBodyBones.LeftFoot);
            _rightFoot = _animator.GetBoneTransform(HumanBodyBones.RightFoot);
            _leftToes = _animator.GetBoneTransform(HumanBodyBones.LeftToes);
            _rightToes = _animator.GetBoneTransform(HumanBodyBones.RightToes);
            // The original parent is kept so ExitRagdoll can put the hips back where they were.
            _hipsParent = _hips.parent;

            _localY = _hips.InverseTransformDirection(transform.forward);
        }

        private void BuildBodyParts()
        {
            _bodyParts.Clear();
            // The search includes the hips themselves. Only transforms that carry a Rigidbody
            // become body parts.
            foreach (var t in _hips.GetComponentsInChildren<Transform>())
            {
                if (t.TryGetComponent(out Rigidbody rb))
                {
                    var part = new TaltaLorRagdollBodyPart(t);
                    rb.isKinematic = true;
                    _bodyParts.Add(part);
                }
            }
        }

        /// <summary>
        /// LateUpdate runs after the Animator has posed the bones each frame, so the blend in
        /// UpdateRagdoll overrides the animated rotations.
        /// </summary>
        private void LateUpdate() => UpdateRagdoll();

        private void FixedUpdate()
        {
            if (!isRagdollActive)
                return;

            // The hips are parented back under the container on each physics step if anything has
            // moved them elsewhere.
            EnsureRagdollParent();

            if (ShouldRecover)
            {
                ExitRagdoll();
                return;
            }

            // While the Animator is off, the controller's root follows the simulated hips on each
            // step.
            if (!_animator.isActiveAndEnabled && _ragdollController != null)
                _ragdollController.RootPosition = _hips.position;
        }

        // ---------------------
        // Activation Functions
        // ---------------------
        private void EnterRagdoll()
        {
            if (IsRagdolled)
                return;

            _ragdollController?.RagdollStart();

            // This cancels a stabilize or get-up notification coroutine left over from an earlier
            // cycle before new ones start.
            StopAllCoroutines();
            isRagdollActive = true;
            isStabilizing = true;

            // Turning physics on also gives each part the scaled controller velocity.
            SetKinematic(false);
            SetColliders(false);
            _animator.enabled = false;

            state = TaltaLorRagdollState.Ragdolled;
            StartCoroutine(StabilizeRoutine());

            // With the hips under the container, the simulated bones no longer follow the
            // character root's transform.
            _hips.SetParent(_ragdollContainer.transform);
        }

        private void ExitRagdoll()
        {
            // Exiting is only possible from Ragdolled, so a repeated call during the blend does
            // nothing.
            if (state != TaltaLorRagdollState.Ragdolled)
                return;

            _hips.SetParent(_hipsParent);
            isRagdollActive = false;
            // This time stamp drives the GetUpDelay window and GetBlendFactor.
            _ragdollEndTime = Time.time;

            SetKinematic(true);
            SetColliders(true);
            _animator.enabled = true;

            // The pose is captured right after the Animator is re-enabled, before its next update
            // overwrites the bones.
            CacheRagdollPose();
            PlayGetUpAnimation();

            state = TaltaLorRagdollState.BlendToAnim;
        }

        private void CacheRagdollPose()
        {
            foreach (var part in _bodyParts)
            {
                part.StoredRotation = part.Transform.rotation;
                part.StoredPosition = part.Transform.position;
            }

            // The feet reference point is the midpoint between the two toe bones.
            _ragdollFeetPos = 0.5f * (_leftToes.position + _rightToes.position);
            _ragdollHeadPos = _head.position;
            _ragdollHipPos = _hips.position;
        }

        private void PlayGetUpAnimation()
        {
            // Suppose the rotated forward vector comes out as (0, 0.9, 0.4). Its y is greater than
            // 0, so the body faces up, and StandUpBack is chosen. A face-down body gives y ≤ 0 and
            // picks StandUpForward.
            var anim = _hips.TransformDirection(_localY).y > 0
                ? _animStandUpBackHash
                : _animStandUpForwardHash;

            // The cross-fades and the coroutine are only started while the GameObject is active in
            // the hierarchy.
            if (gameObject.activeInHierarchy)
            {
                // Both cross-fades have zero duration and zero offset. They switch at once to the
                // null state and then to the chosen get-up state from its start.
                _animator.CrossFade(_animNull, 0f, _animLayer, 0f);
                _animator.CrossFade(anim, 0f, _animLayer, 0f);
                StartCoroutine(NotifyCharacterAnimatorFinished(anim));
            }
        }

        // ---------------------
        // Helper Functions
        // ---------------------
        private void UpdateRagdoll()
        {
            if (state != TaltaLorRagdollState.BlendToAnim)
                return;

            UpdateRootPosition();
            UpdateRootRotation();

            var blend = GetBlendFactor();
            BlendBones(blend);

            if (blend <= 0f)
                state = TaltaLorRagdollState.Animated;
        }

        private void UpdateRootPosition()
        {
            // This only acts within GetUpDelay after ExitRagdoll. The controller is used without a
            // null check because BlendToAnim can only be reached through ShouldRecover, which
            // requires a controller.
            if (Time.time > _ragdollEndTime + GetUpDelay)
                return;

            // The root takes x and z from the last ragdoll hip position and keeps its own y.
            var pos = _ragdollHipPos;
            pos.y = _ragdollController.RootPosition.y;
            _ragdollController.RootPosition = pos;

            // Stick up on ground
            var ray = Vector3.down * 2f;
            // The ray starts 1 unit above the feet point and reaches 2 units down, so ground up to
            // 1 unit below the feet snaps the root's y to the hit point.
            if (Physics.Raycast(_ragdollFeetPos + Vector3.up, ray.normalized, out var hit,
                    ray.magnitude, _groundLayer))
            {
                _ragdollController.RootPosition = new Vector3(
                    _ragdollController.RootPosition.x,
                    hit.point.y,
                    _ragdollController.RootPosition.z
                );
            }
        }

        private void UpdateRootRotation()
        {
            // The stored head-to-feet direction is compared with the current one. Both are
            // flattened onto the horizontal plane. The difference is applied to the root rotation
            // on each blend frame, turning the animated body toward the way the ragdoll lay.
            var forward = _ragdollHeadPos - _ragdollFeetPos;
            forward.y = 0f;

            var currentForward = _head.position - 0.5f * (_leftFoot.position + _rightFoot.position);
            currentForward.y = 0f;

            _ragdollController.RootRotation *= Quaternion.FromToRotation(
                currentForward.normalized,
                forward.normalized
            );
        }

        /// <summary>
        /// Up to 0.05 s after exit the result clamps to 1. At 0.175 s it is 1 − (0.175 − 0.05) /
        /// 0.25 = 0.5. At 0.3 s it reaches 0, and UpdateRagdoll switches the state to Animated.
        /// </summary>
        private float GetBlendFactor()
        {
            return Mathf.Clamp01(
                1f - (Time.time - _ragdollEndTime - GetUpDelay) / BlendDuration
            );
        }

        /// <summary>
        /// At t = 1 each bone takes the stored ragdoll rotation, and at t = 0 it keeps the animated
        /// one. Only rotations are blended. A part on the root transform itself is skipped.
        /// </summary>
        private void BlendBones(float t)
        {
            foreach (var part in _bodyParts)
            {
                if (part.Transform == transform)
                    continue;

                part.Transform.rotation = Quaternion.Slerp(
                    part.Transform.rotation,
                    part.StoredRotation,
                    t
                );
            }
        }

        /// <summary>
        /// Parts already in the requested state are skipped, so velocity is only set on a real
        /// change from kinematic to simulated.
        /// </summary>
        private void SetKinematic(bool value)
        {
            foreach (var part in _bodyParts)
            {
                if (part.RigidBody == null ||
                    part.RigidBody.isKinematic == value)
                    continue;

                part.RigidBody.isKinematic = value;

                if (!value)
                {
                    // Suppose LastVelocity is (4, 6, 0) with the default multipliers of 1 and 0.5.
                    // Each part then starts at (4, 3, 0). With no controller it starts at rest.
                    var lastVelocity = _ragdollController?.LastVelocity ?? Vector3.zero;
                    var v = new Vector3(
                        lastVelocity.x * _horizontalMultiplier,
                        lastVelocity.y * _verticalMultiplier,
                        lastVelocity.z * _horizontalMultiplier
                    );

                    part.RigidBody.linearVelocity = v;
                }
            }
        }

        /// <summary>
        /// Passing true makes the colliders triggers for animated play, and passing false makes
        /// them solid for the ragdoll. A collider on the root transform is left untouched.
        /// </summary>
        private void SetColliders(bool value)
        {
            foreach (var part in _bodyParts)
            {
                if (part.Collider && part.Transform != transform)
                    part.Collider.isTrigger = value;
            }
        }

        // ---------------------
        // Coroutines
        // ---------------------
        private IEnumerator StabilizeRoutine()
        {
            // The body stays ragdolled for at least StabilizeDelay. After that, the chest speed is
            // polled once per frame until it drops to 0.1 or below, or the Animator comes back on.
            yield return new WaitForSeconds(StabilizeDelay);

            var vel = Mathf.Infinity;
            while (vel > 0.1f)
            {
                if (_animator.isActiveAndEnabled)
                    break;

                // The chest bone has to carry a Rigidbody for this poll to work.
                vel = _chest.GetComponent<Rigidbody>().linearVelocity.magnitude;
                yield return null;
            }

            isStabilizing = false;
        }

        private IEnumerator NotifyCharacterAnimatorFinished(int currentAnimState)
        {
            // RagdollDisable fires ResetDelay after the get-up starts. RagdollFinished waits until
            // the Animator reports the get-up state and its normalized time reaches 1.
            yield return new WaitForSeconds(ResetDelay);
            _ragdollController?.RagdollDisable();

            while (_animator.GetCurrentAnimatorStateInfo(_animLayer).shortNameHash != currentAnimState)
                yield return null;

            while (_animator.GetCurrentAnimatorStateInfo(_animLayer).normalizedTime < 1f)
                yield return null;

            _ragdollController?.RagdollFinished();
        }

        private void EnsureRagdollParent()
        {
            if (_hips.parent != _ragdollContainer.transform)
                _hips.SetParent(_ragdollContainer.transform);
        }

        // --------------
        // Public Methods
        // --------------
        public void RagdollActivate(bool keep = true)
        {
            // Calls are ignored while the ragdoll is active or a blend is running.
            if (isRagdollActive || state == TaltaLorRagdollState.BlendToAnim)
                return;

            // With keep set to true, ShouldRecover stays false until RagdollResetKeep runs. With
            // false, the ragdoll recovers once it has stabilized.
            _keepRagdolled = keep;
            EnterRagdoll();
        }

        public void RagdollActivateWithResetKeep(float resetKeepDuration = 5f)
        {
            // Repeating the guard here stops a keep reset from being scheduled for a call that
            // RagdollActivate would ignore.
            if (isRagdollActive || state == TaltaLorRagdollState.BlendToAnim)
                return;

            RagdollActivate(true);
            // Once the delay has passed, the keep flag clears, and FixedUpdate exits the ragdoll
            // as soon as it has stabilized.
            Invoke(nameof(RagdollResetKeep), resetKeepDuration);
        }

        public void RagdollResetKeep() => _keepRagdolled = false;
    }

}
