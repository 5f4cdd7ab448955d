/*
 * Climbing phases: entering from a fall or a drop, exiting to a fall or a climb-up, idling, and
 * shimmy or jump moves in four directions.
 */
namespace Solbetor.Locomotion.System.V1
{
    public enum YuLsClimbState
    {
        None = 0,
        EnterAsFalling = 1,
        EnterAsDrop = 2,
        ExitToFalling = 3,
        ExitToClimbUp = 4,
        Idle = 5,
        ShimmyLeft = 6,
        ShimmyRight = 7,
        ShimmyUp = 8,
        ShimmyDown = 9,
        JumpLeft = 10,
        JumpRight = 11,
        JumpUp = 12,
        JumpDown = 13,
    }
}
