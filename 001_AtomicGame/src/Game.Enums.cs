/*
 * Gait speeds and team sides; Neutral is explicitly 100, not 3.
 */
namespace Atomic.Game
{
    public enum GameGaitMode
    {
        Walking,
        Running,
        Sprinting,
    }

    public enum GameTeamType
    {
        None,
        PlayerSide,
        EnemySide,
        Neutral = 100
    }
}
