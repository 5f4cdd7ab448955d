/*
 * Tracks which kind of weapon the current model shows, switching the model's shoot and melee
 * switchers between hidden and shown, and routes attacks to the switcher that matches that kind.
 * Install adds a melee movement rule to the movement module's condition and subscribes to model
 * changes, which reset the kind to None; Dispose removes that subscription. Every accepted change
 * reports to the owner, which raises its event and the weapon-changed cycle. While a look-at
 * target is set, each update turns the character toward it on the horizontal plane.
 */
using Atomic.Elements;
using UnityEngine;
using Solbetor.Common.Module;

namespace Solbetor.Kinematic.Character
{
    [System.Serializable]
    public class YuKiWeaponModule : YuKiCharacterModule
    {
        /// <summary>
        /// Gates weapon changes and both attacks; the attack-specific conditions below are checked
        /// after it.
        /// </summary>
        public IExpression<bool> Condition = new AndExpression();
        public IExpression<bool> AttackPrimaryCondition = new AndExpression();
        public IExpression<bool> AttackSecondaryCondition = new AndExpression();

        [SerializeField]
        private Transform _lookAtTargetTransform;
        /// <summary>
        /// True when the target carries a YuKiVirtualAimPoint; such a target gets no automatic
        /// turning in OnCharacterCycleUpdate.
        /// </summary>
        private bool _lookAtTargetTransformAsVirtualAimPoint;
        private YuKiWeaponType _weaponType;
        public event System.Action<YuKiWeaponType, string> OnAttackPrimaryExecuted;
        public event System.Action<YuKiWeaponType, string> OnAttackSecondaryExecuted;

        public Transform LookAtTargetTransform
        {
            get => _lookAtTargetTransform;
            set => SetLookAtTargetTransform(value);
        }

        public YuKiWeaponType WeaponType
        {
            get => _weaponType;
            set => ChangeWeaponType(value);
        }

        public override void Install(YuKiCharacter character)
        {
            base.Install(character);
            Owner.MovementModule.Condition.Add(IsMeleeMovementCondition);
            Owner.OnCurrentModelChanged += OnCurrentModelChanged;
        }

        private void OnCurrentModelChanged()
        {
            ChangeWeaponType(YuKiWeaponType.None);
        }

        public override void Dispose()
        {
            Owner.OnCurrentModelChanged -= OnCurrentModelChanged;
        }

        private void SetLookAtTargetTransform(Transform lookAtTargetTransform)
        {
            _lookAtTargetTransform = lookAtTargetTransform;
            // Relies on Unity's bool conversion of the component result; a null target gives
            // false.
            _lookAtTargetTransformAsVirtualAimPoint = _lookAtTargetTransform ? _lookAtTargetTransform.GetComponent<YuKiVirtualAimPoint>() : false;
            UpdateShootTargetTransform();
        }

        /// <summary>
        /// Acts only when a shoot switcher exists and its current item is a TaltaLorWeaponBase;
        /// otherwise the target is only stored, and it is applied when a later switch to Shoot
        /// calls this again.
        /// </summary>
        private void UpdateShootTargetTransform()
        {
            if (Owner.ModelModule.ViewModel.CurrentShootSwitcher && Owner.ModelModule.ViewModel.CurrentShootSwitcher.TryGetCurrentItem<TaltaLorWeaponBase>(out var weapon))
            {
                weapon.SetTargetTransform(_lookAtTargetTransform);
            }
        }

        public override void OnCharacterCycleUpdate(YuKiCharacter character, float deltaTime)
        {
            if (_lookAtTargetTransformAsVirtualAimPoint) return;
            if (!_lookAtTargetTransform) return;

            // Height is discarded before normalizing, so a target at offset (3, 5, 4) yields (0.6,
            // 0, 0.8); a target straight above or below normalizes to zero and is skipped by the
            // threshold.
            var direction = _lookAtTargetTransform.position - Owner.transform.position;
            direction.y = 0f;
            direction.Normalize();
            if (direction.sqrMagnitude > 0.0001f)
            {
                Owner.RotationModule.SetRotateDirection(direction);
            }
        }

        /// <summary>
        /// The check uses the kind held before the change. Kinds outside the three cases are stored
        /// and reported without touching the switchers, and choosing the same kind again still runs
        /// its case and reports again.
        /// </summary>
        private void ChangeWeaponType(YuKiWeaponType type)
        {
            if (!CanChangeWeapon()) return;

            _weaponType = type;
            switch (_weaponType)
            {
                case YuKiWeaponType.None:
                    Owner.ModelModule.ViewModel.CurrentShootSwitcher?.HideAll();
                    Owner.ModelModule.ViewModel.CurrentMeleeSwitcher?.HideAll();
                    break;
                case YuKiWeaponType.Melee:
                    Owner.ModelModule.ViewModel.CurrentShootSwitcher?.HideAll();
                    Owner.ModelModule.ViewModel.CurrentMeleeSwitcher?.NextShow();
                    break;
                case YuKiWeaponType.Shoot:
                    Owner.ModelModule.ViewModel.CurrentMeleeSwitcher?.HideAll();
                    Owner.ModelModule.ViewModel.CurrentShootSwitcher?.NextShow();
                    UpdateShootTargetTransform();
                    break;
            }

            Owner.OnCharacterCycleWeaponChanged(_weaponType);
        }

        /// <summary>
        /// Shoot is tried first; the melee switcher is asked only when there is no shoot switcher
        /// or it rejects the key. If neither accepts, the kind stays as it was and nothing is
        /// reported. The melee path does not retarget the shoot weapon.
        /// </summary>
        public void ChangeWeaponTypeByKey(string weaponKey)
        {
            if (!CanChangeWeapon()) return;

            var shootSwitcher = Owner.ModelModule.ViewModel.CurrentShootSwitcher;
            var meleeSwitcher = Owner.ModelModule.ViewModel.CurrentMeleeSwitcher;

            if (shootSwitcher && shootSwitcher.ShowByWeaponKey(weaponKey, () =>
            {
                meleeSwitcher?.HideAll();
            }))
            {
                _weaponType = YuKiWeaponType.Shoot;
                UpdateShootTargetTransform();
                Owner.OnCharacterCycleWeaponChanged(_weaponType);
            }
            else if (meleeSwitcher && meleeSwitcher.ShowByWeaponKey(weaponKey, () =>
            {
                shootSwitcher?.HideAll();
            }))
            {
                _weaponType = YuKiWeaponType.Melee;
                Owner.OnCharacterCycleWeaponChanged(_weaponType);
            }
        }

        private bool IsMeleeMovementCondition()
        {
            // True when there is no melee switcher, or the switcher allows moving during both
            // primary and secondary attacks; as part of the movement condition, it also blocks
            // rotation through the rotation module.
            return !Owner.ModelModule.ViewModel.CurrentMeleeSwitcher || (
                Owner.ModelModule.ViewModel.CurrentMeleeSwitcher &&
                Owner.ModelModule.ViewModel.CurrentMeleeSwitcher.CanMovingWithAttackPrimary() &&
                Owner.ModelModule.ViewModel.CurrentMeleeSwitcher.CanMovingWithAttackSecondary()
            );
        }

        private bool IsMeleeAttackCondition()
        {
            // Shared by both attacks, so a melee primary attack also needs CanAttackSecondary to
            // pass; shoot attacks skip this check, including the grounded test.
            return Owner.ModelModule.ViewModel.CurrentMeleeSwitcher &&
                    Owner.GravityModule.IsGrounded &&
                    Owner.ModelModule.ViewModel.CurrentMeleeSwitcher.CanAttackPrimary() &&
                    Owner.ModelModule.ViewModel.CurrentMeleeSwitcher.CanAttackSecondary();
        }

        /// <summary>
        /// With kind None, nothing happens after the gates.
        /// </summary>
        public void AttackPrimary()
        {
            if (!Condition.Invoke()) return;
            if (!AttackPrimaryCondition.Invoke()) return;

            switch (_weaponType)
            {
                case YuKiWeaponType.Melee:
                    if (!IsMeleeAttackCondition()) return;

                    Owner.ModelModule.ViewModel.CurrentMeleeSwitcher?.AttackPrimary(weaponKey =>
                    {
                        // The lambda reads _weaponType when the switcher calls back, so it reports
                        // the kind current at that moment.
                        OnAttackPrimaryExecuted?.Invoke(_weaponType, weaponKey);
                    });
                    break;
                case YuKiWeaponType.Shoot:
                    Owner.ModelModule.ViewModel.CurrentShootSwitcher?.AttackPrimary(weaponKey =>
                    {
                        OnAttackPrimaryExecuted?.Invoke(_weaponType, weaponKey);
                    });
                    break;
            }
        }

        public void AttackSecondary()
        {
            if (!Condition.Invoke()) return;
            if (!AttackSecondaryCondition.Invoke()) return;

            switch (_weaponType)
            {
                case YuKiWeaponType.Melee:
                    if (!IsMeleeAttackCondition()) return;

                    Owner.ModelModule.ViewModel.CurrentMeleeSwitcher?.AttackSecondary(weaponKey =>
                    {
                        OnAttackSecondaryExecuted?.Invoke(_weaponType, weaponKey);
                    });
                    break;
                case YuKiWeaponType.Shoot:
                    Owner.ModelModule.ViewModel.CurrentShootSwitcher?.AttackSecondary(weaponKey =>
                    {
                        OnAttackSecondaryExecuted?.Invoke(_weaponType, weaponKey);
                    });
                    break;
            }
        }

        /// <summary>
        /// Missing switchers do not block a change, and None allows one whenever Condition passes.
        /// </summary>
        public bool CanChangeWeapon()
        {
            if (!Condition.Invoke()) return false;

            switch (_weaponType)
            {
                case YuKiWeaponType.Melee:
                    return !Owner.ModelModule.ViewModel.CurrentMeleeSwitcher || Owner.ModelModule.ViewModel.CurrentMeleeSwitcher.CanChangeWeapon();
                case YuKiWeaponType.Shoot:
                    return !Owner.ModelModule.ViewModel.CurrentShootSwitcher || Owner.ModelModule.ViewModel.CurrentShootSwitcher.CanChangeWeapon();
            }

            return true;
        }
    }
}
