namespace Solbetor.Core
{
    /// <summary>
    /// Marker component: TaltaLorSpawnPoints treats each direct child that carries it as a spawn point.
    /// </summary>
    public sealed class TaltaLorSpawnPoint : TaltaLorMonoBehaviour
    {
    }
}
