namespace Solbetor.Core
{
    /// <summary>
    /// Base for components that accept a route when a TaltaLorWayPoints finds them through
    /// TryAssignReceiver.
    /// </summary>
    public abstract class TaltaLorWayPointsReceiver : TaltaLorMonoBehaviour, ITaltaLorWayPointsReceiver
    {
        public abstract void SetWayPoints(TaltaLorWayPoints wayPoints);
    }
}
