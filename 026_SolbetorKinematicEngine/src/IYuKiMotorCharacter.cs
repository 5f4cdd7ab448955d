using UnityEngine;
using Solbetor.Editors;

namespace Solbetor.Kinematic.Engine
{
    /// <summary>
    /// Callbacks a character implements to drive the motor; the order runs from
    /// BeforeCharacterUpdate, through movement, rotation and ground probing, to
    /// AfterCharacterUpdate. Velocity is set only through the ref argument of UpdateVelocity and
    /// rotation through UpdateRotation. CanCollideWith filters colliders before hits are reported,
    /// and the report passed by ref to ProcessHitStabilityReport, GroundHit and MovementHit may be
    /// changed in place to alter how the motor treats that hit.
    /// </summary>
    public interface IYuKiMotorCharacter
    {
        /// <summary> This is called before the motor does anything else in its update routine and should serve as the point where state changes are done </summary>
        void BeforeCharacterUpdate(float deltaTime);


        /// <summary> Lets you know if a collider can collide with the character </summary>
        bool CanCollideWith(Collider coll);


        /// <summary>  Called after the character controller has done all movement and ground detection, as a last chance modification of the hit stability report if needed.</summary>
        void ProcessHitStabilityReport(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint,
            Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport);

        /// <summary> This is called when the motor probes for ground and finds a stable ground normal </summary>
        void GroundHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport);

        /// <summary> This is called after the motor has finished its ground probing, and can be used To
        /// - Tell the motor to do a "Re-Grounding"
        /// - Tell the motor that the ground probing should be re-done after a phase where the motor's position was modified after probing </summary>
        void PostGroundingUpdate(float deltaTime);


        /// <summary> This is called after the motor's final rotation for this update has been calculated
        /// Using this callback is better than updating the character's rotation in the UpdateRotation callback,
        /// because the final rotation of the motor at the end of its update may be changed by Rigidbodies that it's standing on and momentum, and it doesn't know by itself in the UpdateRotation callback
        /// at what final rotation its position will even be at after moving, as moving is the first thing it does before calling UpdateRotation</summary>
        void AfterCharacterUpdate(float deltaTime);


        /// <summary> This is called when the motor wants to know what its rotation should be right now. </summary>
        void UpdateRotation(ref Quaternion currentRotation, float deltaTime);

        /// <summary> This is called when the motor wants to know what its velocity should be right now.
        /// This is the ONLY place where you can set the character's velocity </summary>
        void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime);


        /// <summary> This is called when the character detects a movement collision hit that has a stability report for a hit normal </summary>
        void MovementHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint,
            ref HitStabilityReport hitStabilityReport);


        /// <summary> This is called when the character controller finds a hit normal from a movement sweep test that if used, would generate
        /// a valid grounded hit, but was not used because a previous sweep test resulted in an invalid hit, meaning discrete collisions was preferred over this potentially unstable hit. This can be useful for Rigidbody pushing. </summary>
        void DiscreteCollisionDetected(Collider hitCollider);
    }
}
