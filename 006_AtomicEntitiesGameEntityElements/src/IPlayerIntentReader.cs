using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
    /// <summary>
    /// A source of the local player's intent, read against the character's up direction.
    /// </summary>
    public interface IPlayerIntentReader
    {
        PlayerIntent GetPlayerIntent(Vector3 up);
    }
}
