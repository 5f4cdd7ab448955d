using Atomic.Entities;

namespace Atomic.Game {
    /// <summary>
    /// Draws the vision sensor's gizmos; nothing here runs in play.
    /// </summary>
    public sealed class Ai_VisionSensorGizmos : IEntityGizmos<IGameEntity> {
        public void DrawGizmos(IGameEntity entity) {
            entity.GetValue(Ai_Api.Ai_VisionSensor).DrawGizmos();
        }
    }
}
