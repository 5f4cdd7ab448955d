/*
 * Toggleable with no reaction, keeping only the stored toggle value.
 */
namespace AtomicEntities.GameEntity.Elements
{
    public sealed class EmptyToggleable : Toggleable
    {
        protected override void OnToggle(bool value) { }
    }
}
