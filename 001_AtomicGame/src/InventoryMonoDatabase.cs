/*
 * Component exposing a serialized InventoryItemDatabase through Db.
 */
using UnityEngine;

namespace Atomic.Game
{
    public class InventoryMonoDatabase : MonoBehaviour
    {
        public InventoryItemDatabase Db => _databaseConfig;

        [SerializeField] private InventoryItemDatabase _databaseConfig;
    }
}
