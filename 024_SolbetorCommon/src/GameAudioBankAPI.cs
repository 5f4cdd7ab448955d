/*
 * Holds four game audio event names as string constants, so callers refer to them without retyping
 * the literals.
 */
namespace Solbetor.Common
{
    public static class GameAudioBankAPI
    {
        public const string ShootGunEvent = "GameAudio.Shoot_Gun";
        public const string ShootBazukaEvent = "GameAudio.Shoot_Bazuka";
        public const string MeleeSwordEvent = "GameAudio.Melee_Sword";
        public const string GateUpDownEvent = "GameAudio.Gate_UpDown";
    }
}
