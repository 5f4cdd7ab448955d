/*
 * Fifteen serializable color entries, one for each YuKimAnimManBodyType value, that differ only in
 * the body part their GetBodyType override returns. YuKimAnimManSkinnedMeshRenderer holds one
 * field of each type and pairs each entry with a material slot by that BodyType. Each class must
 * therefore keep returning its own enum value, or its color lands on another part's slot.
 */
using System;

namespace Solbetor.Kinematic.Motor.AnimMan.BodyColor
{
    [Serializable]
    public class BodyColorArmLowerLeft : BodyColorBase
    {
        /// <summary>
        /// Slot 5; every preset gives this part the body color, not the clothes color.
        /// </summary>
        protected override YuKimAnimManBodyType GetBodyType() => YuKimAnimManBodyType.ArmLowerLeft;
    }

    [Serializable]
    public class BodyColorArmLowerRight : BodyColorBase
    {
        protected override YuKimAnimManBodyType GetBodyType() => YuKimAnimManBodyType.ArmLowerRight;
    }

    [Serializable]
    public class BodyColorArmUpperLeft : BodyColorBase
    {
        protected override YuKimAnimManBodyType GetBodyType() => YuKimAnimManBodyType.ArmUpperLeft;
    }

    [Serializable]
    public class BodyColorArmUpperRight : BodyColorBase
    {
        protected override YuKimAnimManBodyType GetBodyType() => YuKimAnimManBodyType.ArmUpperRight;
    }

    [Serializable]
    public class BodyColorBody : BodyColorBase
    {
        protected override YuKimAnimManBodyType GetBodyType() => YuKimAnimManBodyType.Body;
    }

    [Serializable]
    public class BodyColorEyes : BodyColorBase
    {
        /// <summary>
        /// Slot 10; presets give it their separate eyes color, which is white for Custom and
        /// AnimManDefault.
        /// </summary>
        protected override YuKimAnimManBodyType GetBodyType() => YuKimAnimManBodyType.Eyes;
    }

    [Serializable]
    public class BodyColorFoots : BodyColorBase
    {
        /// <summary>
        /// Slot 8; the only part colored by the shoes argument of each preset.
        /// </summary>
        protected override YuKimAnimManBodyType GetBodyType() => YuKimAnimManBodyType.Foots;
    }

    [Serializable]
    public class BodyColorHandLeft : BodyColorBase
    {
        protected override YuKimAnimManBodyType GetBodyType() => YuKimAnimManBodyType.HandLeft;
    }

    [Serializable]
    public class BodyColorHandRight : BodyColorBase
    {
        protected override YuKimAnimManBodyType GetBodyType() => YuKimAnimManBodyType.HandRight;
    }

    [Serializable]
    public class BodyColorHeadNeck : BodyColorBase
    {
        protected override YuKimAnimManBodyType GetBodyType() => YuKimAnimManBodyType.HeadNeck;
    }

    [Serializable]
    public class BodyColorLegLower : BodyColorBase
    {
        /// <summary>
        /// The enum has no left and right leg values, so this one entry covers the single LegLower
        /// slot (7).
        /// </summary>
        protected override YuKimAnimManBodyType GetBodyType() => YuKimAnimManBodyType.LegLower;
    }

    [Serializable]
    public class BodyColorLegUpper : BodyColorBase
    {
        protected override YuKimAnimManBodyType GetBodyType() => YuKimAnimManBodyType.LegUpper;
    }

    [Serializable]
    public class BodyColorPelvis : BodyColorBase
    {
        /// <summary>
        /// Slot 0, the first material; presets give it the clothes color.
        /// </summary>
        protected override YuKimAnimManBodyType GetBodyType() => YuKimAnimManBodyType.Pelvis;
    }

    [Serializable]
    public class BodyColorShoulderLeft : BodyColorBase
    {
        /// <summary>
        /// Shoulders take the clothes color in presets, unlike the upper arms next to them, which
        /// take the body color.
        /// </summary>
        protected override YuKimAnimManBodyType GetBodyType() => YuKimAnimManBodyType.ShoulderLeft;
    }

    [Serializable]
    public class BodyColorShoulderRight : BodyColorBase
    {
        protected override YuKimAnimManBodyType GetBodyType() => YuKimAnimManBodyType.ShoulderRight;
    }
}
