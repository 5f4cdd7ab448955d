using Solbetor.Core;

namespace Solbetor.Locomotion.System.V1
{
    public static class YuLsMantleHelper
    {
        public static TaltaLorAnimState MantleHigh = new(nameof(MantleHigh), YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState MantleLow = new(nameof(MantleLow), YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState MantleStepUp = new(nameof(MantleStepUp), YuLsAnimatorLayers.BaseLayer);

        /// <summary>
        /// The base-layer clip of a mantle type; None has no clip and gives the Null state.
        /// </summary>
        public static TaltaLorAnimState ResolveAnimClip(YuLsMantleType type)
        {
            switch (type)
            {
                case YuLsMantleType.MantleHigh: return MantleHigh;
                case YuLsMantleType.MantleLow: return MantleLow;
                case YuLsMantleType.MantleStepUp: return MantleStepUp;
                default: return YuLsAnimatorAnimStates.Null;
            }
        }
    }
}
