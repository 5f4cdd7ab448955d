/*
 * Wraps the Animator on the same GameObject and a lazily created ragdoll helper, and plays
 * animations with completion callbacks. Components are looked up on first use and cached, so the
 * getters work even before Awake. Awake may freeze the animator and rebuild the ragdoll, depending
 * on the inspector flags, and then records the animator's enabled state. Update compares against
 * that record to raise OnAnimatorEnabledChanged, and it also advances the ragdoll each frame.
 * OnEnable and OnDisable forward to the ragdoll, so its event subscription follows this
 * component's active state.
 */
using System;
using System.Collections;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common
{
    public abstract class TaltaLorAnimatorDispatcherBase : TaltaLorMonoBehaviour
    {
        [SerializeField] private bool isStopAnimatorOnAwake;
        [SerializeField] private bool isRagdollHumanBuildOnAwake;

        /// <summary>
        /// Reads the _animator field without triggering the lookup. Before the first GetAnimator
        /// call it returns 0 and ignores writes, even if an Animator exists.
        /// </summary>
        public float AnimatorSpeed
        {
            get => _animator ? _animator.speed : 0;
            set
            {
                if (_animator)
                {
                    _animator.speed = value;
                }
            }
        }

        private Animator _animator;
        private TaltaLorAnimatorRagdoll _ragdoll;
        private TaltaLorRootRagdoll _rootRagdoll;
        private SkinnedMeshRenderer _skinnedMeshRenderer;
        /// <summary>
        /// Last seen value of Animator.enabled, compared in Update so that changes made by any code
        /// are detected, including the ragdoll switching the animator off.
        /// </summary>
        private bool _animatorEnabled;

        public event Action<bool> OnAnimatorEnabledChanged;

        protected virtual void Awake()
        {
            if (isStopAnimatorOnAwake)
            {
                StopAnimator();
            }

            if (isRagdollHumanBuildOnAwake)
            {
                GetRagdoll().RagdollHumanReBuild();
            }

            // This is read after the optional freeze and rebuild, so any change to
            // Animator.enabled made earlier in Awake becomes the baseline and is not reported.
            _animatorEnabled = GetAnimator().enabled;
        }

        public SkinnedMeshRenderer GetSkinnedMeshRenderer()
        {
            // Unity's bool check treats a destroyed renderer as missing, so the lookup runs again
            // instead of returning a dead reference.
            if (!_skinnedMeshRenderer)
            {
                _skinnedMeshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
            }
            return _skinnedMeshRenderer;
        }

        public TaltaLorRootRagdoll GetRootRagdoll()
        {
            if (!_rootRagdoll)
            {
                _rootRagdoll = GetComponentInParent<TaltaLorRootRagdoll>();
            }
            return _rootRagdoll;
        }

        /// <summary>
        /// The ragdoll is a plain C# object, so ??= is a normal reference check. It captures this
        /// dispatcher's Animator and root ragdoll on the first call and never re-reads them.
        /// </summary>
        public TaltaLorAnimatorRagdoll GetRagdoll()
            => _ragdoll ??= new TaltaLorAnimatorRagdoll(this);

        public Animator GetAnimator()
        {
            if (!_animator)
            {
                _animator = GetComponent<Animator>();
            }
            return _animator;
        }

        public void PlayAnimation(string stateName) => GetAnimator().Play(stateName);

        /// <summary>
        /// onComplete runs once the state has been entered and has reached normalizedTime 1. If
        /// another state replaces it first, the callback is never invoked.
        /// </summary>
        public void PlayWaitComplete(string stateName, Action onComplete, int layer = 0)
        {
            PlayAnimation(stateName);
            StartCoroutine(WaitForAnimation(GetAnimator(), stateName, onComplete, layer));
        }

        public void PlayCrossFade(string stateName, Action onComplete, float normalizedTransitionDuration, int layer = 0, float normalizedTimeOffset = 0)
        {
            GetAnimator().CrossFade(stateName, normalizedTransitionDuration, layer, normalizedTimeOffset);
            StartCoroutine(WaitForAnimation(GetAnimator(), stateName, onComplete, layer));
        }

        public void PlayCrossFade(int stateHashName, Action onComplete, float normalizedTransitionDuration, int layer = 0, float normalizedTimeOffset = 0)
        {
            GetAnimator().CrossFade(stateHashName, normalizedTransitionDuration, layer, normalizedTimeOffset);
            StartCoroutine(WaitForAnimation(GetAnimator(), stateHashName, onComplete, layer));
        }

        private IEnumerator WaitForAnimation(Animator animator, string stateName, Action onComplete, int layer)
        {
            // Waits one frame because Play and CrossFade take effect on the next Animator update;
            // until then the state info still describes the previous state.
            yield return null;
            
            // During a cross-fade the current state stays the source state until the transition
            // ends. If the target is never entered, this loop keeps waiting until the coroutine is
            // stopped.
            while (!animator.GetCurrentAnimatorStateInfo(layer).IsName(stateName))
            {
                yield return null;
            }
            
            while (true)
            {
                var info = animator.GetCurrentAnimatorStateInfo(layer);
                if (!info.IsName(stateName)) yield break;
                // normalizedTime counts loops: 1.3 means one full pass plus 30% of the next. A
                // looping state therefore completes after its first pass.
                if (info.normalizedTime >= 1.0f) break;
                yield return null;
            }

            onComplete?.Invoke();
        }

        /// <summary>
        /// Same wait as the string overload, but it compares shortNameHash, so the hash must come
        /// from the bare state name, not a layer-qualified path.
        /// </summary>
        private IEnumerator WaitForAnimation(Animator animator, int stateHashName, Action onComplete, int layer)
        {
            yield return null;
            
            while (animator.GetCurrentAnimatorStateInfo(layer).shortNameHash != stateHashName)
            {
                yield return null;
            }
            
            while (true)
            {
                var info = animator.GetCurrentAnimatorStateInfo(layer);
                if (info.shortNameHash != stateHashName) yield break;
                if (info.normalizedTime >= 1.0f) break;
                yield return null;
            }

            onComplete?.Invoke();
        }

        private void RagdollReBuild()
        {
            GetRagdoll().RagdollHumanReBuild();
        }

        private void RagdollClear()
        {
            GetRagdoll().RagdollClear();
        }

        private void RagdollEnable()
        {
            GetRagdoll().RagdollEnable();
        }

        private void RagdollEnableWithBack(float returnBackTimer = 5)
        {
            GetRagdoll().RagdollEnable(returnBackTimer);
        }

        private void RagdollDisable()
        {
            GetRagdoll().RagdollDisable();
        }

        private void StopAnimator()
        {
            // Freezing sets speed to 0 instead of disabling the Animator, so Animator.enabled
            // stays true and OnAnimatorEnabledChanged is not raised.
            GetAnimator().speed = 0;
        }

        private void StartAnimator()
        {
            GetAnimator().speed = 1;
        }

        protected virtual void Update()
        {
            if (GetAnimator().enabled != _animatorEnabled)
            {
                OnAnimatorEnabledChanged?.Invoke(GetAnimator().enabled);
                _animatorEnabled = GetAnimator().enabled;
            }

            // Drives the ragdoll's return countdown. Without this call, a timed ragdoll never
            // switches back to animation.
            GetRagdoll().Tick(Time.deltaTime);
        }

        protected virtual void OnEnable()
        {
            GetRagdoll().Enable();
        }

        protected virtual void OnDisable()
        {
            GetRagdoll().Disable();
        }
    }
}
