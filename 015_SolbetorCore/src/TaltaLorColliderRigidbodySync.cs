/*
 * Keeps the Rigidbody's isKinematic in step with the Collider's isTrigger according to the chosen
 * mode. Reset, OnValidate and Awake fill missing references from the same GameObject, and Awake
 * applies the mode once. Update applies it again only when the mode or the trigger flag differs
 * from the values cached at the last apply.
 */
using UnityEngine;

namespace Solbetor.Core
{
    [RequireComponent(typeof(Collider))]
    [RequireComponent(typeof(Rigidbody))]
    public sealed class TaltaLorColliderRigidbodySync : TaltaLorMonoBehaviour
    {
        public enum SyncMode
        {
            KinematicWhenTriggerOn,
            DynamicWhenTriggerOn,
            AlwaysKinematic,
            AlwaysDynamic
        }

        [SerializeField] private SyncMode _syncMode;
        [SerializeField] private Collider _collider;
        [SerializeField] private Rigidbody _rigidbody;

        /// <summary>
        /// Cached at the last apply and compared every frame to detect a change.
        /// </summary>
        private SyncMode _previousSyncMode;
        private bool _previousIsTrigger;

        private void Reset()
        {
            OnValidate();
        }

        private void OnValidate()
        {
            if (_collider == null)
            {
                _collider = GetComponent<Collider>();
            }

            if (_rigidbody == null)
            {
                _rigidbody = GetComponent<Rigidbody>();
            }
        }

        private void Awake()
        {
            OnValidate();
            _previousSyncMode = _syncMode;
            _previousIsTrigger = _collider.isTrigger;
            UpdateRigidbody();
        }

        private void Update()
        {
            // Inspector 값이나 Collider trigger 값이 변경됐을 때만 갱신합니다.
            // 매 프레임 isKinematic을 강제로 쓰지 않아 Rigidbody 경고 로그를 줄입니다.
            if (_syncMode == _previousSyncMode && _collider.isTrigger == _previousIsTrigger) { return; }

            _previousSyncMode = _syncMode;
            _previousIsTrigger = _collider.isTrigger;

            UpdateRigidbody();
        }

        private void UpdateRigidbody()
        {
            _rigidbody.isKinematic = GetIsKinematic();
        }

        /// <summary>
        /// Example: with KinematicWhenTriggerOn, a trigger collider makes the body kinematic;
        /// turning the trigger off makes it dynamic on the next Update. Unlisted values give a
        /// dynamic body.
        /// </summary>
        private bool GetIsKinematic()
        {
            return _syncMode switch
            {
                SyncMode.KinematicWhenTriggerOn => _collider.isTrigger,
                SyncMode.DynamicWhenTriggerOn => !_collider.isTrigger,
                SyncMode.AlwaysKinematic => true,
                SyncMode.AlwaysDynamic => false,
                _ => false,
            };
        }
    }
}
