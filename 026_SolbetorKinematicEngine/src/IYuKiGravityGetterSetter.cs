using UnityEngine;

namespace Solbetor.Kinematic.Engine
{
    /// <summary>
    /// Per-character gravity that gravity zones set and restore.
    /// </summary>
    public interface IYuKiGravityGetterSetter
    {
        Vector3 Gravity { get; set; }
    }
}
