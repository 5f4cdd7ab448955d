namespace Solbetor.Core
{
    public interface ITaltaLorWayPointsReceiver
    {
        /// <summary>
        /// Hands over a whole TaltaLorWayPoints set in one call.
        /// </summary>
        void SetWayPoints(TaltaLorWayPoints wayPoints);
    }
}
