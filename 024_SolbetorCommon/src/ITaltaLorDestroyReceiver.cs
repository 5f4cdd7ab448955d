/*
 * Contract for objects that handle being destroyed, receiving read-only data with the instigator.
 */
namespace Solbetor.Common
{
    public interface ITaltaLorDestroyReceiver
    {
        public void Destroy(in TaltaLorDestroyData destroyData);
    }
}
