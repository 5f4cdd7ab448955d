namespace Solbetor.Core
{
    /// <summary>
    /// Marks a struct as an event that can travel over <see cref="TaltaLorEventBus"/>.
    /// </summary>
    public interface ITaltaLorEventBus
    {
    }
}
