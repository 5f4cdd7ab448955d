/*
 * Climb intent: none, a plain move, or a move with a jump.
 */
namespace Solbetor.Locomotion.System.V1
{
    public enum YuLsClimbIntent
    {
        None = 0,
        Move = 1,
        MoveJump = 2,
    }
}
