/*
 * Holds locomotion tuning data and the stance mode registry. Gait speed is looked up in three
 * levels: rotation mode to a stance config, stance to a gait config, then gait to a speed; any
 * unhandled value at a level yields 0. Capsule stances set the motor capsule and the camera
 * tracking height for a stance. Stance modes are int constants whose names are collected by
 * reflection into a sorted map, which can be extended at runtime and feeds an inspector dropdown.
 */
using Solbetor.Kinematic.Engine;
using Solbetor.Common;
using Solbetor.Core;
using UnityEngine;
using System;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Solbetor.Kinematic.Motor
{
    [CreateAssetMenu(fileName = nameof(YuKimGaitConfig), menuName = "Solbetor/New " + nameof(YuKimGaitConfig))]
    public class YuKimGaitConfig : TaltaLorScriptableObject
    {
        [SerializeField]
        private float _walkSpeed = 2;
        [SerializeField]
        private float _runSpeed = 3;
        [SerializeField]
        private float _sprintSpeed = 6;

        /// <summary>
        /// Gait modes other than walking, running and sprinting give a speed of 0.
        /// </summary>
        public float GetGaitSpeed(YuKimGaitMode gaitMode)
        {
            return gaitMode switch
            {
                YuKimGaitMode.Walking => _walkSpeed,
                YuKimGaitMode.Running => _runSpeed,
                YuKimGaitMode.Sprinting => _sprintSpeed,
                _ => 0
            };
        }
    }

    [CreateAssetMenu(fileName = nameof(YuKimStanceModeConfig), menuName = "Solbetor/New " + nameof(YuKimStanceModeConfig))]
    public class YuKimStanceModeConfig : TaltaLorScriptableObject
    {
        [SerializeField, TaltaLorInlineScriptableObject]
        YuKimGaitConfig _standing;
        [SerializeField, TaltaLorInlineScriptableObject]
        YuKimGaitConfig _crouching;
        [SerializeField, TaltaLorInlineScriptableObject]
        YuKimGaitConfig _swimming;
        [SerializeField, TaltaLorInlineScriptableObject]
        YuKimGaitConfig _ladder;
        [SerializeField, TaltaLorInlineScriptableObject]
        YuKimGaitConfig _noClip;

        public float GetGaitSpeed(int stanceMode, YuKimGaitMode gaitMode)
        {
            // Stance values without a case, including None, give 0, and each handled stance needs
            // its gait config assigned.
            return stanceMode switch
            {
                YuKimStanceMode.Standing => _standing.GetGaitSpeed(gaitMode),
                YuKimStanceMode.Crouching => _crouching.GetGaitSpeed(gaitMode),
                YuKimStanceMode.Swimming => _swimming.GetGaitSpeed(gaitMode),
                YuKimStanceMode.NoClip => _noClip.GetGaitSpeed(gaitMode),
                _ => 0
            };
        }
    }

    [CreateAssetMenu(fileName = nameof(YuKimLocomotionConfig), menuName = "Solbetor/New " + nameof(YuKimLocomotionConfig))]
    public class YuKimLocomotionConfig : TaltaLorScriptableObject
    {
        [SerializeField] private YuKimCapsuleStance _standingCapsule;
        [SerializeField] private YuKimCapsuleStance _crouchingCapsule;
        [SerializeField] private YuKimCapsuleStance _swimmingCapsule;

        [SerializeField, TaltaLorInlineScriptableObject]
        private YuKimStanceModeConfig velocityDirection;
        [SerializeField, TaltaLorInlineScriptableObject]
        private YuKimStanceModeConfig lookingDirection;
        [SerializeField, TaltaLorInlineScriptableObject]
        private YuKimStanceModeConfig aiming;

        public float GetGaitSpeed(YuKimRotationMode rotationMode, int stanceMode, YuKimGaitMode gaitMode)
        {
            // Example: LookingDirection, Crouching and Running return the run speed of the
            // crouching gait config inside lookingDirection.
            return rotationMode switch
            {
                YuKimRotationMode.VelocityDirection => velocityDirection.GetGaitSpeed(stanceMode, gaitMode),
                YuKimRotationMode.LookingDirection => lookingDirection.GetGaitSpeed(stanceMode, gaitMode),
                YuKimRotationMode.Aiming => aiming.GetGaitSpeed(stanceMode, gaitMode),
                _ => 0
            };
        }

        public void StanceCapsuleApply(int stanceMode, YuKiMotor motor)
        {
            // Stances without a capsule, such as NoClip, leave the motor's capsule unchanged.
            switch (stanceMode)
            {
                case YuKimStanceMode.Standing:
                    _standingCapsule.CapsuleStanceApply(motor);
                    break;
                case YuKimStanceMode.Crouching:
                    _crouchingCapsule.CapsuleStanceApply(motor);
                    break;
                case YuKimStanceMode.Swimming:
                    _swimmingCapsule.CapsuleStanceApply(motor);
                    break;
            }
        }

        public void StanceCameraTrackingApply(int stanceMode, Transform cameraTracking)
        {
            // Handles the same stances as StanceCapsuleApply; other stances leave the tracking
            // transform where it is.
            switch (stanceMode)
            {
                case YuKimStanceMode.Standing:
                    _standingCapsule.CameraTrackingApply(cameraTracking);
                    break;
                case YuKimStanceMode.Crouching:
                    _crouchingCapsule.CameraTrackingApply(cameraTracking);
                    break;
                case YuKimStanceMode.Swimming:
                    _swimmingCapsule.CameraTrackingApply(cameraTracking);
                    break;
            }
        }
    }

    [Serializable]
    public class YuKimCapsuleStance
    {
        [SerializeField]
        private float _capsuleRadius = 0.35f;
        [SerializeField]
        private float _capsuleHeight = 1.85f;
        [SerializeField]
        private Vector3 _cameraHeightOffset = new(0f, -0.2f, 0f);

        public void CapsuleStanceApply(YuKiMotor motor)
        {
            motor.SetCapsuleDimensions(_capsuleRadius, _capsuleHeight);
        }

        public void CameraTrackingApply(Transform cameraTracking)
        {
            // With the defaults, the tracking point sits 1.85 - 0.2 = 1.65 above the local origin.
            cameraTracking.localPosition = new Vector3(0, _capsuleHeight, 0) + _cameraHeightOffset;
        }
    }

    public struct YuKimCalculatedInputStruct
    {
        public Vector3 LocalMoveDirection { get; set; }
        public Vector2 MoveInput { get; set; }
        public YuKimGaitMode DesiredGaitMode { get; set; }
    }

    /// <summary>
    /// Int constants plus Register let stance values beyond these five carry names.
    /// </summary>
    public static class YuKimStanceMode
    {
        public const int Standing = 0;
        public const int Crouching = 1;
        public const int Swimming = 2;
        public const int NoClip = 999;
        public const int None = 1000;

        public static bool IsStanding(this int value) => value == Standing;
        public static bool IsCrouching(this int value) => value == Crouching;
        public static bool IsSwimming(this int value) => value == Swimming;
        public static bool IsNoClip(this int value) => value == NoClip;
        public static bool IsNone(this int value) => value == None;

        /// <summary>
        /// Filled at type initialization by reflection over the constants of this class.
        /// </summary>
        public static readonly IDictionary<int, string> StanceModeToName = InitializeDictionary();

        public static bool Register(int key, string value)
        {
            // Returns false and keeps the existing name when the key is already present, so a
            // registered name cannot replace a built-in one.
            return StanceModeToName.TryAdd(key, value);
        }

        public static string ToStanceName(this int value)
        {
            if (StanceModeToName.TryGetValue(value, out var name))
            {
                return name;
            }
            // Unnamed values fall back to their number, for example 5 gives "5".
            return value.ToString();
        }

        private static IDictionary<int, string> InitializeDictionary()
        {
            var fields = typeof(YuKimStanceMode)
                .GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                .Where(f => f.FieldType == typeof(int));
            // SortedDictionary keeps keys ascending, so listings run 0, 1, 2, 999, 1000, with
            // registered values placed by number.
            var result = new SortedDictionary<int, string>();
            foreach (var field in fields)
            {
                // IsLiteral and not IsInitOnly selects const fields only, excluding static
                // readonly ones.
                if (field.IsLiteral && !field.IsInitOnly)
                {
                    var value = field.GetValue(null);
                    var key = (int)value;
                    var name = field.Name;
                    result[key] = name;
                }
            }
            return result;
        }

        public static IEnumerable<ValueDropdownItem<int>> GetStanceModeAsDropdown()
        {
            foreach (var pair in StanceModeToName)
            {
                // Labels read like "1: Crouching", with the int as the stored value.
                yield return new ValueDropdownItem<int>($"{pair.Key}: {pair.Value}", pair.Key);
            }
        }
    }
}
