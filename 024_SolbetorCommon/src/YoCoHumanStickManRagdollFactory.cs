/*
 * Builds or removes a fixed stick-man ragdoll rig on the bones of a humanoid Animator.
 * CreatePhysics gives the hips a body with no joint. The spine is jointed to the hips, the legs
 * hang from the hips body, and the arms and head hang from the spine body. Each bone gets a
 * disabled collider and a kinematic Rigidbody through TaltaLorOldRagdollHelper. RemovePhysics
 * takes the components off in the reverse order of their dependencies. Both methods return false
 * and do nothing for non-humanoid rigs.
 */
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common
{
    public static class YoCoHumanStickManRagdollFactory
    {
        public static bool CreatePhysics(Animator animator, List<Collider> colliders = null)
        {
            if (!animator.isHuman)
                return false;

            // Total mass is 20: hips and spine 3.125 each, each leg segment 1.875, each arm
            // segment 1.25, and the head 6.25 / 5 = 1.25.
            var standardMass = 6.25f;
            var limbMass = 3.75f;
            var armMass = 2.5f;
            var headMass = standardMass / 5f;
            // Hips and spine must be built first, since the legs need the hips body and the arms
            // and head need the spine body passed out here.
            var hips = CreateHips(animator, out var spineRb, standardMass);
            CreateLegLeft(animator, hips, limbMass);
            CreateLegRight(animator, hips, limbMass);
            CreateArmLeft(animator, spineRb, armMass);
            CreateArmRight(animator, spineRb, armMass);
            CreateHead(animator, spineRb, headMass);

            // A null list is allowed and simply receives nothing.
            animator.gameObject.ExtForEachInChildren<Collider>(col => { colliders?.Add(col); });
            return true;
        }

        public static bool RemovePhysics(Animator animator, List<Collider> colliders = null)
        {
            if (!animator.isHuman)
                return false;

            // Joints go first because a CharacterJoint requires a Rigidbody, so the bodies can
            // only be destroyed after the joints are gone. Components are only destroyed in Play
            // mode.
            animator.gameObject.ExtForEachInChildren<CharacterJoint>(cj =>
            {
                if (Application.isPlaying)
                    Object.DestroyImmediate(cj);
            });

            animator.gameObject.ExtForEachInChildren<Rigidbody>(rb =>
            {
                if (Application.isPlaying)
                    Object.DestroyImmediate(rb);
            });
            animator.gameObject.ExtForEachInChildren<Collider>(col =>
            {
                // Colliders are taken out of the list even outside Play mode, when they stay
                // attached.
                colliders?.Remove(col);
                if (Application.isPlaying)
                    Object.DestroyImmediate(col);
            });
            return true;
        }
        
        private static void CreateHead(Animator animator, Rigidbody spineRb, float mass)
        {
            var head = animator.GetBoneTransform(HumanBodyBones.Head);
            // Collider offsets and sizes are in the head bone's local space.
            TaltaLorOldRagdollHelper.CreateBoxCollider(head, new Vector3(0.02777f, 0.2547f, -0.0404f),
                new Vector3(0.59556f, 0.49058f, 0.60147f));
            // The head joint connects to the spine body, with twist from −40 to 25 degrees, swing1
            // at 25 and swing2 at 0.
            TaltaLorOldRagdollHelper.CreateBoneRagdollWithJoint(head, mass, spineRb, new Vector3(0, 0, -1),
                new Vector3(1, 0, 0),
                -40, 25, 25, 0);
        }

        private static Rigidbody CreateHips(Animator animator, out Rigidbody spineRb, float mass)
        {
            var hips = animator.GetBoneTransform(HumanBodyBones.Hips);
            var spine = animator.GetBoneTransform(HumanBodyBones.Spine);

            TaltaLorOldRagdollHelper.CreateBoxCollider(hips, new Vector3(-0.0276f, 0.0367f, -.00035f),
                new Vector3(0.30578f, 0.0735f, 0.29146f));
            // The hips body has no joint. As the root of the chain, it is the connected body for
            // the spine and both upper legs.
            var hipsRb = TaltaLorOldRagdollHelper.AddRbWithMass(hips, mass / 2);
            TaltaLorOldRagdollHelper.CreateBoxCollider(spine, new Vector3(-0.05458f, 0.26522f, -.00035f),
                new Vector3(0.27158f, 0.53044f, 0.29146f));
            // The spine is jointed to the hips with twist from −20 to 20 and swing1 at 10.
            spineRb = TaltaLorOldRagdollHelper.CreateBoneRagdollWithJoint(spine, mass / 2, hipsRb, new Vector3(0, 0, -1),
                new Vector3(1, 0, 0),
                -20, 20, 10, 0);
            return hipsRb;
        }

        private static void CreateArmLeft(Animator animator, Rigidbody spineRb, float mass)
        {
            var leftUpperArm = animator.GetBoneTransform(HumanBodyBones.LeftUpperArm);
            var leftLowerArm = animator.GetBoneTransform(HumanBodyBones.LeftLowerArm);

            // The capsules run along the bone's y axis, centered at half their height. For this
            // upper arm, height 0.2638776 gives a center of 0.1319388, so the capsule spans from
            // the bone origin to about 0.264 along y.
            TaltaLorOldRagdollHelper.CreateCapsuleCollider(leftUpperArm, new Vector3(0, 0.1319388f, 0),
                0.0659694f, 0.2638776f, 1);
            // The upper arm hangs from the spine, and the lower arm below it hangs from the upper
            // arm's returned body, forming a two-link chain.
            var upperRb = TaltaLorOldRagdollHelper.CreateBoneRagdollWithJoint(leftUpperArm, mass / 2, spineRb,
                Vector3.back, Vector3.right, -70, 10, 50,
                0);

            TaltaLorOldRagdollHelper.CreateCapsuleCollider(leftLowerArm, new Vector3(0, 0.15520774f, 0),
                0.0620831f, 0.3104155f, 1);
            TaltaLorOldRagdollHelper.CreateBoneRagdollWithJoint(leftLowerArm, mass / 2, upperRb, Vector3.right,
                Vector3.back, -90,
                0, 0, 0);
        }

        private static void CreateArmRight(Animator animator, Rigidbody spineRb, float mass)
        {
            var rightUpperArm = animator.GetBoneTransform(HumanBodyBones.RightUpperArm);
            var rightLowerArm = animator.GetBoneTransform(HumanBodyBones.RightLowerArm);

            TaltaLorOldRagdollHelper.CreateCapsuleCollider(rightUpperArm, new Vector3(0, 0.13193873f, 0),
                0.06596936f, 0.2638775f, 1);
            // The right arm mirrors the left by using Vector3.left where the left arm uses
            // Vector3.right.
            var upperRb = TaltaLorOldRagdollHelper.CreateBoneRagdollWithJoint(rightUpperArm, mass / 2, spineRb,
                Vector3.back, Vector3.left, -70, 10, 50,
                0);

            TaltaLorOldRagdollHelper.CreateCapsuleCollider(rightLowerArm, new Vector3(0, 0.1552077f, 0),
                0.06208308f, 0.3104154f, 1);
            TaltaLorOldRagdollHelper.CreateBoneRagdollWithJoint(rightLowerArm, mass / 2, upperRb, Vector3.left,
                Vector3.back, -90,
                0, 0, 0);
        }

        private static void CreateLegLeft(Animator animator, Rigidbody hipsRb, float mass)
        {
            var leftUpperLeg = animator.GetBoneTransform(HumanBodyBones.LeftUpperLeg);
            var leftLowerLeg = animator.GetBoneTransform(HumanBodyBones.LeftLowerLeg);

            TaltaLorOldRagdollHelper.CreateCapsuleCollider(leftUpperLeg, new Vector3(0, 0.15599412f, 0),
                0.09359647f, 0.3119882f, 1);
            // The upper leg is jointed to the hips with twist from −20 to 70 and swing1 at 30. The
            // lower leg is jointed to it with twist from −80 to 0.
            var upperRb = TaltaLorOldRagdollHelper.CreateBoneRagdollWithJoint(leftUpperLeg, mass / 2, hipsRb,
                Vector3.forward, Vector3.right, -20, 70, 30, 0);

            TaltaLorOldRagdollHelper.CreateCapsuleCollider(leftLowerLeg, new Vector3(0, 0.14614247f, 0),
                0.07307123f, 0.2922849f, 1);
            TaltaLorOldRagdollHelper.CreateBoneRagdollWithJoint(leftLowerLeg, mass / 2, upperRb, Vector3.back,
                Vector3.right,
                -80, 0, 0, 0);
        }

        private static void CreateLegRight(Animator animator, Rigidbody hipsRb, float mass)
        {
            var rightUpperLeg = animator.GetBoneTransform(HumanBodyBones.RightUpperLeg);
            var rightLowerLeg = animator.GetBoneTransform(HumanBodyBones.RightLowerLeg);

            TaltaLorOldRagdollHelper.CreateCapsuleCollider(rightUpperLeg, new Vector3(0, 0.15599433f, 0),
                0.0935966f, 0.3119887f, 1);
            // The right upper leg mirrors the left with Vector3.back and Vector3.left as its axes.
            // Both lower legs use the same axes.
            var upperRb = TaltaLorOldRagdollHelper.CreateBoneRagdollWithJoint(rightUpperLeg, mass / 2, hipsRb,
                Vector3.back, Vector3.left, -20, 70, 30, 0);

            TaltaLorOldRagdollHelper.CreateCapsuleCollider(rightLowerLeg, new Vector3(0, 0.14614269f, 0),
                0.07307135f, 0.2922854f, 1);
            TaltaLorOldRagdollHelper.CreateBoneRagdollWithJoint(rightLowerLeg, mass / 2, upperRb, Vector3.back,
                Vector3.right, -80,
                0, 0, 0);
        }
    }
}
