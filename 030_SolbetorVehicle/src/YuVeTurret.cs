/*
 * Aims a turret and an optional cannon at a world point every frame and shows or hides laser
 * objects. A caller stores a YuVeTurretIntent with SetIntent. Update reads it, syncs the lasers,
 * then turns the turret about the base's up axis and the cannon about its local X axis, each by at
 * most its speed times deltaTime. A subclass can supply its own target through HasAimTarget and
 * AimPosition, which is used only while the intent does not aim. With no aim at all, both parts
 * turn back to rest, and the rest flags stop that work once it is reached.
 */
using UnityEngine;

using Solbetor.Core;

namespace Solbetor.Vehicle
{
    [System.Serializable]
    public class YuVeTurret : TaltaLorMonoBehaviour
    {
        [Header("References")]
        [SerializeField] private Transform _base;
        [SerializeField] private Transform _turret;
        /// <summary>
        /// May be null; then only the turret turns, and the cannon direction falls back to the
        /// turret's.
        /// </summary>
        [SerializeField] private Transform _cannon;
        [SerializeField] private TaltaLorTransformMultiple _firePoints;
        /// <summary>
        /// RefreshLaserVisibility switches every item's GameObject on or off together.
        /// </summary>
        [SerializeField] private TaltaLorTransformMultiple _laserPoints;

        public TaltaLorTransformMultiple FirePoints => _firePoints;
        public TaltaLorTransformMultiple LaserPoints => _laserPoints;
        protected Transform Base => _base;
        protected Transform Turret => _turret;
        protected Transform Cannon => _cannon;

        [Header("Rotation Speeds")]
        [SerializeField] private float _horizontalSpeed = 60f;          // 目標に向ける水平回転速度
        [SerializeField] private float _verticalSpeed = 60f;            // 目標に向ける垂直回転速度

        [Header("Horizontal Limits")]
        [SerializeField] private bool _hasHorizontalLimited = true;        // 水平方向の制限を有効にするか
        [Range(0, 179)]
        [SerializeField] private float _horizontalLeftLimit = 120f;     // 左側の回転限界角度
        [Range(0, 179)]
        [SerializeField] private float _horizontalRightLimit = 120f;    // 右側の回転限界角度

        [Header("Vertical Limits")]
        [Range(0, 90)]
        [SerializeField] private float _verticalUpLimit = 60f;      // 上向きの回転限界角度
        [Range(0, 90)]
        [SerializeField] private float _verticalDownLimit = 5f;     // 下向きの回転限界角度

        [Header("Debug")]
        [SerializeField] private float _debugArcRadius = 10.0f;     // デバッグに表示する与画角インジケータのサイズ
        
        /// <summary>
        /// Kept in this field rather than read back from the transform, so limited yaw and the idle
        /// return always start from the last value written.
        /// </summary>
        private float _horizontalLimitedAngle;                      // 現在の水平方向(y軸)の角度
        private float _currentVerticalAngle;                        // 現在の垂直方向(x軸)の角度
        /// <summary>
        /// Set true once the idle return reaches zero and cleared on every frame that has an aim,
        /// so the return runs again after each period of aiming.
        /// </summary>
        private bool _isTurretAtRest;                               // Turretの回転がIdle状態
        private bool _isCannonAtRest;                               // Cannonの回転がIdle状態

        /// <summary>
        /// A subclass's own aim (HasAimTarget, AimPosition) is used while the intent does not aim.
        /// </summary>
        protected virtual bool HasAimTarget => false;
        /// <summary>
        /// Read only when HasAimTarget is true and the intent does not aim. The default point lies
        /// 10 units along the cannon's forward and needs a cannon.
        /// </summary>
        protected virtual Vector3 AimPosition => _cannon.position + _cannon.forward * 10f;

        /// <summary>
        /// Raw, unnormalized offsets from the turret and cannon positions to the aim point,
        /// recomputed on every Update even while idle.
        /// </summary>
        public Vector3 TargetDirectionFromTurretBase { get; private set; }
        public Vector3 TargetDirectionFromTurretCannon { get; private set; }

        private YuVeTurretIntent _intent;
        public YuVeTurretIntent Intent => _intent;

        /// <summary>
        /// Forces the lasers off on enable and clears _laserVisible to match, so the next Update
        /// shows them again if the intent still asks for them.
        /// </summary>
        private void OnEnable()
        {
            _laserVisible = false;
            RefreshLaserVisibility(false);
        }

        private bool _laserVisible; 
        /// <summary>
        /// Touches the laser objects only when the requested state changes, so SetActive is not
        /// called every frame.
        /// </summary>
        private void SetLaserVisible(bool value)
        {
            if (_laserVisible == value) return;
            _laserVisible = value;
            RefreshLaserVisibility(value);
        }

        private void RefreshLaserVisibility(bool value)
        {
            foreach (var fp in LaserPoints.Cycle.Items)
            {
                fp.gameObject.SetActive(value);
            }
        }

        public void SetIntent(YuVeTurretIntent intent)
        {
            _intent = intent;
        }

        public void ResetIntent()
        {
            // The default intent has the lasers off and aiming off, so the turret returns to rest
            // unless a subclass reports its own target.
            _intent = default;
        }

        /// <summary>
        /// Lasers are synced before rotation; a subclass that overrides this needs to call the base
        /// to keep both.
        /// </summary>
        protected virtual void Update()
        {
            SetLaserVisible(_intent.LaserVisible);
            UpdateRotation(Time.deltaTime);
        }

        private void UpdateRotation(float deltaTime)
        {
            var inputActive = _intent.AimEnabled || HasAimTarget;
            var hasCannon = _cannon != null;
            // Intent aim wins over the subclass target. With neither active, the intent's point
            // still feeds the direction properties, but rotation goes idle below.
            var aimPosition = _intent.AimEnabled || !HasAimTarget ? _intent.AimPosition : AimPosition;

            TargetDirectionFromTurretBase = aimPosition - _turret.position;
            TargetDirectionFromTurretCannon
                = hasCannon
                ? aimPosition - _cannon.position
                : TargetDirectionFromTurretBase;

            if (!inputActive)
            {
                RotateToIdle(deltaTime);
                return;
            }

            RotateTurretToFaceTarget(deltaTime);

            if (hasCannon)
            {
                RotateCannonToFaceTarget(deltaTime);
            }

            // Turretが動く=Cannonの戻る処理をする
            _isTurretAtRest = false;
            _isCannonAtRest = false;
        }

        private void RotateToIdle(float deltaTime)
        {
            // Turretの戻る処理
            if (!_isTurretAtRest)
            {
                RotateTurretToIdle(deltaTime);
            }

            // Cannonの戻る処理
            if (_cannon == null)
            {
                _isCannonAtRest = true;
                return;
            }
            if (!_isCannonAtRest)
            {
                RotateCannonToIdle(deltaTime);
            }
        }

        private void RotateTurretToIdle(float deltaTime)
        {
            if (_hasHorizontalLimited)
            {
                // Moves the stored yaw toward zero; from 30 degrees at 60 degrees per second, it
                // reaches zero in 0.5 s.
                _horizontalLimitedAngle = Mathf.MoveTowards(
                    _horizontalLimitedAngle,
                    0f,
                    _horizontalSpeed * deltaTime
                );
                _turret.localEulerAngles = Vector3.up * _horizontalLimitedAngle;
                _isTurretAtRest = Mathf.Approximately(_horizontalLimitedAngle, 0f); // 完全baseに戻るまで処理する  
            }
            else
            {
                // Unlimited mode returns to the base's world rotation, tilt included, and counts
                // as at rest within 0.01 degrees.
                _turret.rotation = Quaternion.RotateTowards(
                    _turret.rotation,
                    _base.rotation,
                    _horizontalSpeed * deltaTime
                );
                _isTurretAtRest = Quaternion.Angle(_turret.rotation, _base.rotation) < 0.01f;   // 完全baseに戻るまで処理する
            }
        }

        private void RotateCannonToIdle(float deltaTime)
        {
            _currentVerticalAngle = Mathf.MoveTowards(
                _currentVerticalAngle,
                0f,
                _verticalSpeed * deltaTime
            );
            // A positive X rotation tips Unity's forward vector downward, so the angle is negated
            // to make positive values raise the cannon.
            _cannon.localEulerAngles = Vector3.right * -_currentVerticalAngle;
            _isCannonAtRest = Mathf.Approximately(_currentVerticalAngle, 0f);   // 完全baseに戻るまで処理する
        }

        private void RotateTurretToFaceTarget(float deltaTime)
        {
            var up = _base.up;
            var projectedDirection = Vector3.ProjectOnPlane(TargetDirectionFromTurretBase, up);
            // A target straight along the base's up axis, or at the turret itself, has no
            // horizontal direction, so yaw is left unchanged this frame.
            if (projectedDirection.sqrMagnitude <= Mathf.Epsilon) return;

            if (_hasHorizontalLimited)
            {
                // 角度制限あり (ローカル回転)
                var targetAngle = Vector3.SignedAngle(_base.forward, projectedDirection, up);
                // SignedAngle is positive for a turn to the right about up; with both limits at
                // 120, a target 150 degrees to the left becomes -120.
                targetAngle = Mathf.Clamp(
                    targetAngle,
                    -_horizontalLeftLimit,
                     _horizontalRightLimit
                );

                _horizontalLimitedAngle = Mathf.MoveTowards(
                    _horizontalLimitedAngle,
                    targetAngle,
                    _horizontalSpeed * deltaTime
                );
                _turret.localEulerAngles = Vector3.up * _horizontalLimitedAngle;
            }
            else
            {
                // 角度制限なし (ワールド回転)
                var targetAngle = Quaternion.LookRotation(projectedDirection, up);
                _turret.rotation = Quaternion.RotateTowards(
                    _turret.rotation,
                    targetAngle,
                    _horizontalSpeed * deltaTime
                );
            }

            if (isDebugging && _cannon == null)
            {
                Debug.DrawRay(_turret.position, projectedDirection, Color.red);
            }
        }

        private void RotateCannonToFaceTarget(float deltaTime)
        {
            // Converting into turret space removes the yaw already applied, so only the pitch
            // remains to measure.
            var localDirection = _turret.InverseTransformDirection(TargetDirectionFromTurretCannon);
            var horizontalDirection = Vector3.ProjectOnPlane(localDirection, Vector3.up);
            if (localDirection.sqrMagnitude <= Mathf.Epsilon) return;

            // Vector3.Angle is unsigned, so the sign of local y marks up or down: local (0, 1, 1)
            // gives +45. With a 5 degree down limit, a target 30 degrees below is clamped to -5.
            var targetAngle = Vector3.Angle(horizontalDirection, localDirection) * Mathf.Sign(localDirection.y);
            targetAngle = Mathf.Clamp(targetAngle, -_verticalDownLimit, _verticalUpLimit);

            _currentVerticalAngle = Mathf.MoveTowards(
                _currentVerticalAngle,
                targetAngle,
                _verticalSpeed * deltaTime
            );
            _cannon.localEulerAngles = Vector3.right * -_currentVerticalAngle;

            if (isDebugging)
            {
                // Vector方向とMagnitudeを合わせて視覚化
                Debug.DrawRay(
                    _cannon.position,
                    _cannon.forward * localDirection.magnitude,
                    Color.red
                );
            }
        }

        private void BasicDrawGizmos()
        {
            if (_turret == null || _cannon == null) return;
            // Without horizontal limits, 180 on each side draws the full circle of yaw.
            TaltaLorGizmosHelper.DrawHorizontalArcs(
                _turret, _cannon,
                _hasHorizontalLimited ? _horizontalLeftLimit : 180f,
                _hasHorizontalLimited ? _horizontalRightLimit : 180f,
                _debugArcRadius
            );
            TaltaLorGizmosHelper.DrawVerticalArcs(
                _turret, _cannon,
                _verticalUpLimit,
                _verticalDownLimit,
                _debugArcRadius
            );
        }

        protected virtual void OnDrawGizmos()
        {
            if (!isDebugging) return;
            BasicDrawGizmos();
        }
    }

    public struct YuVeTurretIntent
    {
        public bool LaserVisible;
        public bool AimEnabled;
        public Vector3 AimPosition;
    }
}
