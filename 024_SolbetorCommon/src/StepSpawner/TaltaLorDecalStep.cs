/*
 * Fades a decal over a lifetime and can destroy a root object at the end. Awake gives the
 * projector its own material copy, OnEnable restarts the timer, Update advances it and drives
 * fadeFactor from the curve, and OnDestroy releases the copy.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Solbetor.Core;

namespace Solbetor.Common.StepSpawner
{
    [RequireComponent(typeof(DecalProjector))]
    public class TaltaLorDecalStep : TaltaLorMonoBehaviour
    {
        [Header("Cycle")]
        [SerializeField] protected float _lifetime = 3f;
        [SerializeField] protected bool _destroy;

        [Header("Decal")]
        [SerializeField] private AnimationCurve _decalFadeCurve;

        [Header("Destroy")]
        [SerializeField] private GameObject _rootGameObject;
        
        protected DecalProjector DecalProjector { get; private set; }
        protected Material MaterialInstance { get; private set; }
        protected float Timer { get; private set; }
        /// <summary>
        /// With a 3 s lifetime, 1.5 s elapsed gives 0.5; past the lifetime it stays 1.
        /// </summary>
        protected float Progress => Mathf.Clamp01(Timer / _lifetime);

        protected virtual void Awake()
        {
            DecalProjector = GetComponent<DecalProjector>();
            // Per-instance copy so edits here do not reach projectors sharing the original; Awake
            // overrides must call the base.
            MaterialInstance = Instantiate(DecalProjector.material);
            DecalProjector.material = MaterialInstance;
        }

        protected virtual void Start()
        {
            
        }

        protected virtual void OnEnable()
        {
            // Lets a re-enabled instance replay its fade; fadeFactor is first set on the next
            // Update.
            Timer = 0f;
            OnUpdateDecal(0f);
        }

        protected virtual void OnDisable()
        {
            
        }

        protected virtual void Update()
        {
            Timer += Time.deltaTime;

            float t = Progress;

            // 페이드
            DecalProjector.fadeFactor = _decalFadeCurve.Evaluate(t);

            // 컬러 처리
            OnUpdateDecal(t);

            if (Timer >= _lifetime && _rootGameObject && _destroy)
            {
                Destroy(_rootGameObject);
            }
        }

        protected virtual void OnUpdateDecal(float progress)
        {
        }

        protected virtual void OnDestroy()
        {
            if (MaterialInstance != null)
            {
                Destroy(MaterialInstance);
                MaterialInstance = null;
            }
        }
    }
}
