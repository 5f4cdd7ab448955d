/*
 * Body part values double as material slot indices on the skinned mesh:
 * YuKimAnimManSkinnedMeshRenderer colors slot (int)part. Preset values are grouped in numeric
 * ranges and used as keys in YuKimAnimManPresetCollections.
 */
namespace Solbetor.Kinematic.Motor
{
    /// <summary>
    /// Body part, also the material index on the skinned mesh
    /// </summary>
    public enum YuKimAnimManBodyType
    {
        /// <summary>
        /// Changing any number here changes which material slot that part colors.
        /// </summary>
        Pelvis = 0,
        Body = 1,
        HeadNeck = 2,
        ArmUpperLeft = 3,
        ShoulderLeft = 4,
        ArmLowerLeft = 5,
        LegUpper = 6,
        LegLower = 7,
        Foots = 8,
        HandLeft = 9,
        Eyes = 10,
        ArmUpperRight = 11,
        ShoulderRight = 12,
        ArmLowerRight = 13,
        HandRight = 14,
    }

    /// <summary>
    /// Under Custom, enabled inspector entries override the preset colors; every value listed here
    /// has a color table.
    /// </summary>
    public enum YuKimAnimManPreset
    {
        Custom = 0,
        AnimManDefault = 1,

        Villager = 1000,
        Civilian = 1001,
        Merchant = 1002,
        Healer = 1003,
        Guard = 1004,
        EliteGuard = 1005,
        Scout = 1006,
        MeleeFighter = 1007,
        Archer = 1008,
        Soldier = 1009,
        Tank = 1020,
        Assassin = 1021,
        Boss = 1022,

        SimpleGreen = 1102,
        SimpleRed = 1101,
    }
}
