/*
 * Named animator states used for cross-fades and sequenced clips. Each pairs its identifier's own
 * text, via nameof, with a layer index from YuLsAnimatorLayers, such as RollAction on base layer 0
 * and the two throw states on layers 4 and 5.
 */
using Solbetor.Core;

namespace Solbetor.Locomotion.System.V1
{
    public static class YuLsAnimatorAnimStates
    {
        #region BASE LAYER
        public static TaltaLorAnimState Null = new(nameof(Null), YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState Locomotion = new(nameof(Locomotion), YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState Falling = new(nameof(Falling), YuLsAnimatorLayers.BaseLayer);
        // Roll
        public static TaltaLorAnimState RollAction = new(nameof(RollAction), YuLsAnimatorLayers.BaseLayer);
        #endregion

        #region UpperBodyOnlyArms
        public static TaltaLorAnimState N_Throw_Lh = new(nameof(N_Throw_Lh), YuLsAnimatorLayers.UpperBodyLeftArmLayer);
        public static TaltaLorAnimState N_Throw_Rh = new(nameof(N_Throw_Rh), YuLsAnimatorLayers.UpperBodyRightArmLayer);
        #endregion
    }
}
