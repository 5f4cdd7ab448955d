/*
 * Holds the tuning values for a four-wheel vehicle in a ScriptableObject asset. The engine
 * components call ApplyRigidBodySettings once on their Rigidbody and ApplyWheelSettings on each
 * WheelCollider, and both methods copy these values over. The engines also read the steering,
 * torque, speed and brake fields directly on every physics step. The friction struct converts
 * implicitly to and from Unity's WheelFrictionCurve, so the friction fields can be assigned to a
 * wheel as they are. The suspension values are repacked into a JointSpring. PrintVariables writes
 * most of the setup to the console as one log entry.
 */
using System.Text;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Vehicle
{
    [CreateAssetMenu(
        fileName = "YuVeFourWheelConfig",
        menuName = "Solbetor/Vehicle/New YuVeFourWheelConfig"
    )]
    public sealed class YuVeFourWheelConfig : TaltaLorScriptableObject
    {
        [Header("Rigidbody")]
        public float rbMass = 2000f;                          // 車両質量[kg]
        public float rbLinearDamping = 0;                                                               // ワールド内で動く時の減衰程度(0=減衰なし、大きい=急激に減衰させる)
        public float rbAngularDamping = 0.05f;                                                          // 回転する時の減衰程度(0=減衰なし、大きい=急激に減衰させる)
        public bool rbAutomaticCenterOfMass = true;                                                    // 質量中心点を自動で設定するかどうか
        /// <summary>
        /// Written to Rigidbody.centerOfMass, which Unity treats as local to the body, so the
        /// default places the centre 0.8 below the object's origin. It is ignored while
        /// rbAutomaticCenterOfMass is true.
        /// </summary>
        public Vector3 rbCenterOfMass = new (0, -0.8f, 0);                                             // 質量中心点(安定性低)
        public RigidbodyInterpolation rbInterpolate = RigidbodyInterpolation.Interpolate;              // 物理演算補間設定
        public CollisionDetectionMode rbCollisionDetection = CollisionDetectionMode.ContinuousDynamic; // 高速移動時衝突処理設定
        /// <summary>
        /// Left at the enum's default of None, so no position or rotation axis is frozen unless one
        /// is set in the inspector.
        /// </summary>
        public RigidbodyConstraints rbConstraints;                                                      // 軸スナップ

        [Header("Engine")]
        public float steeringDeadZone = 3f;           // 旋回方向のDeadZone[度]
        /// <summary>
        /// The arcade engine applies the full value, forward or negated, and also sizes its torque
        /// ramp from it; the simulator engine scales it by the throttle input.
        /// </summary>
        public float motorTorque = 400f;              // 駆動輪に加える力
        /// <summary>
        /// Both engines scale this by their steering input, and the arcade engine also derives its
        /// steering slew rate from it.
        /// </summary>
        public float maxTurnAngle = 25f;              // 前輪の最大旋回角度[度]
        /// <summary>
        /// Compared with a forward speed that the engines compute as the velocity along the
        /// vehicle's forward axis times 3.6, which turns metres per second into km/h. At or above
        /// this value the drive torque becomes zero; no braking is added.
        /// </summary>
        public float maxSpeed = 120f;                 // 前進最高時速[km/h]
        public float maxReverseSpeed = 30f;           // 後進最高時速[km/h]

        /// <summary>
        /// Front, Rear or Both picks which axle receives motor torque in either engine; with any
        /// other value the engines write motorTorque to no wheel.
        /// </summary>
        public YuVeWheelTorqueMode torqueMode;       // 駆動輪指定

        [Header("WheelCollider")]
        public float wheelMass = 20f;                 // 車輪重量
        public float wheelSuspensionDistance = 0.2f;  // サスペンション長[m]
        public float wheelDampingRate = 0.25f;        // 摩擦時(高値であるほど摩擦程度が強い)
        public float wheelForceAppPointDistance;      // 車輪に、車輪自身の配置位置からこの距離分ずらした位置で力を加える

        [Header("Brakes")]
        public float brakeForce = 3000f;              // 制動時の制動力[N]
        /// <summary>
        /// Used only by the simulator engine, as a motor torque against the direction of travel
        /// while the throttle is released.
        /// </summary>
        public float torqueBrakeForce = 1500f;        // 無駆動時の制動力[N]
        /// <summary>
        /// When set, both engines brake with brakeForce whenever there is no drive input, whether
        /// or not the manual brake is on.
        /// </summary>
        public bool autoBrake = true;                 // 動力が0の時、自動制動をかけるかどうか

        // サスペンションばね設定
        public YuVeWheelSuspensionSpring wheelSuspensionSpring = new()
        {
            spring = 35000f, // 弾性力[値]
            damper = 4500f, // 減衰力[値]
            targetPosition = 0.5f // 車輪の接地位置(0 = サスペンションの最下端、1 = 最上端、0.5 = 中央)
        };

        /// <summary>
        /// Assigned to every wheel's forwardFriction by ApplyWheelSettings through the implicit
        /// conversion below, which replaces the curve the WheelCollider had before.
        /// </summary>
        public YuVeWheelFrictionCurveExt forwardFriction = new()
        {
            extremumSlip = 0.4f, // 前方摩擦カーブの極値点のスリップ
            extremumValue = 1.0f, // 前方摩擦カーブの極値点の摩擦力
            asymptoteSlip = 0.8f, // 前方摩擦カーブの漸近点のスリップ
            asymptoteValue = 0.5f, // 前方摩擦カーブの漸近点の摩擦力
            stiffness = 1.0f // 前方摩擦の倍率(0は摩擦無し)
        };
        public YuVeWheelFrictionCurveExt sidewaysFriction = new()
        {
            extremumSlip = 0.2f, // 横方摩擦カーブの極値点のスリップ
            extremumValue = 1.0f, // 横方摩擦カーブの極値点の摩擦力
            asymptoteSlip = 0.5f, // 横方摩擦カーブの漸近点のスリップ
            asymptoteValue = 0.75f, // 横方摩擦カーブの漸近点の摩擦力
            stiffness = 1.0f // 横方摩擦の倍率(0は摩擦無し)
        };

        // WheelColliderの設定を反映
        public void ApplyWheelSettings(WheelCollider wheel)
        {
            // Overwrites these collider fields on every call, so calling it again pushes changed
            // asset values onto an existing wheel.
            wheel.suspensionDistance = wheelSuspensionDistance;
            wheel.mass = wheelMass;
            wheel.wheelDampingRate = wheelDampingRate;
            wheel.forceAppPointDistance = wheelForceAppPointDistance;

            // サスペンションばね設定
            var spring = new JointSpring
            {
                spring = wheelSuspensionSpring.spring,
                damper = wheelSuspensionSpring.damper,
                targetPosition = wheelSuspensionSpring.targetPosition
            };
            // WheelCollider.suspensionSpring is a struct property, so the spring is built whole
            // and assigned in one step; setting a field through the property directly would not
            // compile.
            wheel.suspensionSpring = spring;
            
            // 摩擦カーブ設定
            wheel.forwardFriction = forwardFriction;
            wheel.sidewaysFriction = sidewaysFriction;
        }
        
        // Rigidbodyの基本パラメータを反映
        public void ApplyRigidBodySettings(Rigidbody rb)
        {
            // Both engines call this once from Awake, so the values hold from the first physics
            // step; calling it again later re-applies the asset over any changes made at runtime.
            rb.mass = rbMass;
            rb.linearDamping = rbLinearDamping;
            rb.angularDamping = rbAngularDamping;
            // Assigning centerOfMass switches Unity's automatic mode off, so it is set only when
            // automatic mode is off.
            rb.automaticCenterOfMass = rbAutomaticCenterOfMass;
            if (!rbAutomaticCenterOfMass) rb.centerOfMass = rbCenterOfMass;
            rb.interpolation = rbInterpolate;
            rb.collisionDetectionMode = rbCollisionDetection;
            rb.constraints = rbConstraints;
        }

        /// <summary>
        /// Collects the fields into one StringBuilder, so the setup appears as a single console
        /// entry rather than one entry per value.
        /// </summary>
        public void PrintVariables()
        {
            var sb = new StringBuilder();

            sb.AppendLine("NameSo = " + nameSo);
            sb.AppendLine();

            sb.AppendLine($"rbMass = {rbMass}");
            sb.AppendLine($"rbLinearDamping = {rbLinearDamping}");
            sb.AppendLine($"rbAngularDamping = {rbAngularDamping}");
            sb.AppendLine($"rbAutomaticCenterOfMass = {rbAutomaticCenterOfMass}");
            sb.AppendLine($"rbCenterOfMass = {rbCenterOfMass}");
            sb.AppendLine($"rbInterpolate = {rbInterpolate}");
            sb.AppendLine($"rbCollisionDetection = {rbCollisionDetection}");
            sb.AppendLine($"rbConstraints = {rbConstraints}");

            sb.AppendLine();

            // Engine
            sb.AppendLine($"torqueMode = {torqueMode}");
            sb.AppendLine($"motorTorque = {motorTorque}");
            sb.AppendLine($"maxTurnAngle = {maxTurnAngle}");
            sb.AppendLine($"maxSpeed = {maxSpeed}");
            sb.AppendLine($"maxReverseSpeed = {maxReverseSpeed}");

            sb.AppendLine();

            // WheelCollider
            sb.AppendLine($"wheelMass = {wheelMass}");
            sb.AppendLine($"wheelSuspensionDistance = {wheelSuspensionDistance}");
            sb.AppendLine($"wheelDampingRate = {wheelDampingRate}");
            sb.AppendLine($"wheelForceAppPointDistance = {wheelForceAppPointDistance}");

            sb.AppendLine();

            // Brakes
            sb.AppendLine($"brakeForce = {brakeForce}");
            sb.AppendLine($"torqueBrakeForce = {torqueBrakeForce}");
            sb.AppendLine($"autoBrake = {autoBrake}");

            sb.AppendLine();

            // Suspension Spring 詳細個別出力（必要なら）
            sb.AppendLine($"wheelSuspensionSpring.spring = {wheelSuspensionSpring.spring}");
            sb.AppendLine($"wheelSuspensionSpring.damper = {wheelSuspensionSpring.damper}");
            sb.AppendLine($"wheelSuspensionSpring.targetPosition = {wheelSuspensionSpring.targetPosition}");

            sb.AppendLine();

            // Forward Friction 詳細
            sb.AppendLine($"forwardFriction.extremumSlip = {forwardFriction.extremumSlip}");
            sb.AppendLine($"forwardFriction.extremumValue = {forwardFriction.extremumValue}");
            sb.AppendLine($"forwardFriction.asymptoteSlip = {forwardFriction.asymptoteSlip}");
            sb.AppendLine($"forwardFriction.asymptoteValue = {forwardFriction.asymptoteValue}");
            sb.AppendLine($"forwardFriction.stiffness = {forwardFriction.stiffness}");

            sb.AppendLine();

            // Sideways Friction 詳細
            sb.AppendLine($"sidewaysFriction.extremumSlip = {sidewaysFriction.extremumSlip}");
            sb.AppendLine($"sidewaysFriction.extremumValue = {sidewaysFriction.extremumValue}");
            sb.AppendLine($"sidewaysFriction.asymptoteSlip = {sidewaysFriction.asymptoteSlip}");
            sb.AppendLine($"sidewaysFriction.asymptoteValue = {sidewaysFriction.asymptoteValue}");
            sb.AppendLine($"sidewaysFriction.stiffness = {sidewaysFriction.stiffness}");

            sb.AppendLine();

            Debug.Log(sb.ToString());
        }
    }

    /// <summary>
    /// Mirrors the five fields of Unity's WheelFrictionCurve in a serializable struct. The two
    /// implicit operators copy field by field, so a value converted one way and back keeps every
    /// number.
    /// </summary>
    [System.Serializable]
    public struct YuVeWheelFrictionCurveExt
    {
        public float extremumSlip;
        public float extremumValue;
        public float asymptoteSlip;
        public float asymptoteValue;
        public float stiffness;

        // YuVeWheelFrictionCurveExt → WheelFrictionCurve への暗黙変換
        public static implicit operator WheelFrictionCurve(YuVeWheelFrictionCurveExt extFriction)
        {
            return new WheelFrictionCurve
            {
                extremumSlip = extFriction.extremumSlip,
                extremumValue = extFriction.extremumValue,
                asymptoteSlip = extFriction.asymptoteSlip,
                asymptoteValue = extFriction.asymptoteValue,
                stiffness = extFriction.stiffness
            };
        }

        // WheelFrictionCurve → YuVeWheelFrictionCurveExt への暗黙変換
        public static implicit operator YuVeWheelFrictionCurveExt(WheelFrictionCurve wheelFriction)
        {
            return new YuVeWheelFrictionCurveExt
            {
                extremumSlip = wheelFriction.extremumSlip,
                extremumValue = wheelFriction.extremumValue,
                asymptoteSlip = wheelFriction.asymptoteSlip,
                asymptoteValue = wheelFriction.asymptoteValue,
                stiffness = wheelFriction.stiffness
            };
        }
    }

    /// <summary>
    /// A class rather than a struct, so the field initializer in the config gives each asset its
    /// own instance. ApplyWheelSettings copies its three numbers into a JointSpring and does not
    /// hand the object itself to Unity.
    /// </summary>
    [System.Serializable]
    public class YuVeWheelSuspensionSpring
    {
        public float spring;
        public float damper;
        public float targetPosition;
    }
}
