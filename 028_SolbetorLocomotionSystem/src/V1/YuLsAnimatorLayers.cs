/*
 * Fixed Animator layer indices paired with the layer names they must match. CheckIndexNameLayers
 * looks up each name's real index in a controller and logs an error for a missing layer or a wrong
 * index, without changing anything.
 */
using UnityEngine;

namespace Solbetor.Locomotion.System.V1
{
    public static class YuLsAnimatorLayers
    {
        #region layer names
        private const string Base = "Base";
        private const string LeftArm = "LeftArm";
        private const string RightArm = "RightArm";
        private const string OnlyArms = "OnlyArms";
        private const string UpperBodyLeftArm = "UpperBodyLeftArm";
        private const string UpperBodyRightArm = "UpperBodyRightArm";
        private const string UpperBodyOnlyArms = "UpperBodyOnlyArms";
        private const string UpperBodyWithRoot = "UpperBodyWithRoot";
        private const string UpperBodyNoRoot = "UpperBodyNoRoot";
        private const string LowerBody = "LowerBody";
        private const string FullBody = "FullBody";
        #endregion

        /// <summary>
        /// Indices follow controller order, where UpperBodyNoRoot (7) comes before
        /// UpperBodyWithRoot (8), the reverse of the name list. Callers pass these values straight
        /// to Animator calls such as GetCurrentAnimatorStateInfo.
        /// </summary>
        public static int BaseLayer = 0;
        public static int LeftArmLayer = 1;
        public static int RightArmLayer = 2;
        public static int OnlyArmsLayer = 3;
        public static int UpperBodyLeftArmLayer = 4;
        public static int UpperBodyRightArmLayer = 5;
        public static int UpperBodyOnlyArmsLayer = 6;
        public static int UpperBodyNoRootLayer = 7;
        public static int UpperBodyWithRootLayer = 8;
        public static int LowerBodyLayer = 9;
        public static int FullBodyLayer = 10;
        
        /// <summary>
        /// Checks all eleven name and index pairs independently, so one bad layer does not stop the
        /// rest from being reported.
        /// </summary>
        public static void CheckIndexNameLayers(Animator animator)
        {
            CheckLayer(animator, Base, BaseLayer);
            CheckLayer(animator, LeftArm, LeftArmLayer);
            CheckLayer(animator, RightArm, RightArmLayer);
            CheckLayer(animator, OnlyArms, OnlyArmsLayer);
            CheckLayer(animator, UpperBodyLeftArm, UpperBodyLeftArmLayer);
            CheckLayer(animator, UpperBodyRightArm, UpperBodyRightArmLayer);
            CheckLayer(animator, UpperBodyOnlyArms, UpperBodyOnlyArmsLayer);
            CheckLayer(animator, UpperBodyNoRoot, UpperBodyNoRootLayer);
            CheckLayer(animator, UpperBodyWithRoot, UpperBodyWithRootLayer);
            CheckLayer(animator, LowerBody, LowerBodyLayer);
            CheckLayer(animator, FullBody, FullBodyLayer);
        }

        private static void CheckLayer(
            Animator animator,
            string layerName,
            int expectedIndex)
        {
            var actualIndex = animator.GetLayerIndex(layerName);

            // GetLayerIndex returns -1 for an unknown name; that is reported as not found and
            // skips the index comparison.
            if (actualIndex == -1)
            {
                Debug.LogError(
                    $"[Animator Layers] Layer '{layerName}' NOT FOUND in Animator '{animator.name}'");
                return;
            }

            // Example: if LeftArm sits at index 2, the log reads Expected: 1, Actual: 2.
            if (actualIndex != expectedIndex)
            {
                Debug.LogError(
                    $"[Animator Layers] Layer '{layerName}' index mismatch in Animator '{animator.name}'. " +
                    $"Expected: {expectedIndex}, Actual: {actualIndex}");
            }
        }
    }
}
