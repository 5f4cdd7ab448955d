/*
 * A pair of startup hooks: an awake call and a post-awake call.
 */
namespace Solbetor.Core
{
    public interface ITaltaLorRootCycle
    {
        void AwakeByRoot();
        void PostAwakeByRoot();
    }
}
