/*
 * Interactable pickup zone exposing its GameObject and a collect switch.
 */
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
    public interface ICollectZone : IInteractable
    {
        GameObject GameObject { get; }
        bool CollectEnabled { get; set; }
    }
}
