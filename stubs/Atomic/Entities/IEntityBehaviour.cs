// Replacement for Atomic.Entities: the marker every behaviour an entity holds carries.
namespace Atomic.Entities
{
    public interface IEntityBehaviour
    {
    }
}
