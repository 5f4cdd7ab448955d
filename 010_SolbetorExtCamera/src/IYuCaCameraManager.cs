/*
 * An empty interface; implementing it requires no members.
 */
namespace Solbetor.ExtCamera
{
    public interface IYuCaCameraManager
    {
    }
}
