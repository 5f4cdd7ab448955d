/*
 * Static helpers that attach ragdoll physics components to bone transforms. Each new Rigidbody
 * starts kinematic and each new collider starts disabled, so building a rig does not change how
 * the character moves until a caller turns physics on. CreateBoneRagdollWithJoint combines
 * AddRbWithMass with a CharacterJoint linked to a parent body. It returns the new body so that
 * body can become the connected body of the next bone in a chain.
 */
using UnityEngine;

namespace Solbetor.Common
{
    public static class TaltaLorOldRagdollHelper
    {
        public static Rigidbody AddRbWithMass(Transform transform, float mass)
        {
            var rb = transform.gameObject.AddComponent<Rigidbody>();
            rb.mass = mass;
            rb.isKinematic = true;
            return rb;
        }

        /// <summary>
        /// SoftJointLimit is a struct, so the joint's limit properties hand out copies. The edited
        /// copy has to be returned and assigned back, as CreateBoneRagdollWithJoint does for all
        /// four limits.
        /// </summary>
        public static SoftJointLimit SoftJointLimitSetLimit(SoftJointLimit dest, float limit)
        {
            dest.limit = limit;
            return dest;
        }

        public static Collider CreateBoxCollider(Transform bone, Vector3 center, Vector3 size)
        {
            var bc = bone.gameObject.AddComponent<BoxCollider>();
            bc.center = center;
            bc.size = size;
            bc.enabled = false;
            return bc;
        }

        public static Collider CreateCapsuleCollider(Transform bone, Vector3 center, float radius, float height,
            int direction = 1) // Uses the value for Align - 1 is y-axis
        {
            var cc = bone.gameObject.AddComponent<CapsuleCollider>();
            cc.center = center;
            cc.radius = radius;
            cc.height = height;
            cc.direction = direction;
            cc.enabled = false;
            return cc;
        }

        public static Rigidbody CreateBoneRagdollWithJoint(Transform bone, float mass, Rigidbody connectedBody,
            Vector3 axis,
            Vector3 swingAxis, float lowTwist, float highTwist, float swing1, float swing2)
        {
            var rb = AddRbWithMass(bone, mass);
            var characterJoint = bone.gameObject.AddComponent<CharacterJoint>();
            characterJoint.connectedBody = connectedBody;
            // A zero anchor puts the joint pivot at the bone's own origin, which is where the
            // parent and child bones meet.
            characterJoint.anchor = Vector3.zero;
            characterJoint.lowTwistLimit = SoftJointLimitSetLimit(characterJoint.lowTwistLimit, lowTwist);
            characterJoint.highTwistLimit = SoftJointLimitSetLimit(characterJoint.highTwistLimit, highTwist);
            characterJoint.swing1Limit = SoftJointLimitSetLimit(characterJoint.swing1Limit, swing1);
            characterJoint.swing2Limit = SoftJointLimitSetLimit(characterJoint.swing2Limit, swing2);
            characterJoint.enablePreprocessing = false;
            return rb;
        }
    }
}
