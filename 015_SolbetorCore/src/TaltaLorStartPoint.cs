namespace Solbetor.Core
{
    /// <summary>
    /// Marker component added to every point that TaltaLorStartPoints generates.
    /// </summary>
    public sealed class TaltaLorStartPoint : TaltaLorMonoBehaviour
    {
    }
}
