/*
 * Defines the weapon use, primary or secondary, plus string constants naming four weapon use
 * cases.
 */
namespace Solbetor.Common.Module
{
    public enum TaltaLorWeaponUse
    {
        Primary,
        Secondary
    }
    
    public static class TaltaLorWeaponUseCase
    {
        public const string MeleeRightSword = "MeleeRightSword";
        public const string ShootGun = "ShootGun";
        public const string ShootAssaultRifle = "ShootAssaultRifle";
        public const string ShootBazuka = "ShootBazuka";
    }
}
