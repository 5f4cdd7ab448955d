/*
 * Phases of a play room, from waiting and joining through starting to playing.
 */
namespace Game.LetsPlay
{
    public enum PlayRoomState
    {
        Waiting,
        Joining,
        Starting,
        Playing
    }
}
