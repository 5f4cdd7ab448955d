/*
 * Session phases; FloorIsLavaSessionRule sets Respawn when a player touches lava.
 */
namespace Game.LetsPlay
{
    public enum PlaySessionState
    {
        Waiting,
        Starting,
        Playing,
        Respawn,
        Completed,
        Canceled,
    }
}
