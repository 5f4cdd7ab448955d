/*
 * Kinds of surface a Surface component can report, with fixed integer values.
 */
namespace AtomicEntities.GameEntity.Elements
{
    public enum SurfaceType
    {
        Default = 0,
        Floor = 1,
        Lava = 2
    }
}
