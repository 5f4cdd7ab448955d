/*
 * ScriptableObject settings for the floor-is-lava rule: the lava material, the layer given to
 * collect zones, and localization keys for title and task; CreateRuntime builds a new rule over
 * this asset.
 */
using AtomicEntities.GameEntity.Elements;
using UnityEngine;
using Solbetor.Core;

namespace Game.LetsPlay
{
    [CreateAssetMenu(
        fileName = "FloorIsLavaSessionRuleConfig",
        menuName = "Solbetor/TransferStation/New FloorIsLavaSessionRuleConfig"
    )]
    public sealed class FloorIsLavaSessionRuleConfig : PlaySessionRuleConfig
    {
        [SerializeField] private Material _lavaMaterial;
        [SerializeField] private int _layerForInteractable;

        public Material LavaMaterial => _lavaMaterial;
        public int LayerForInteractable => _layerForInteractable;

        public string title;
        public string task;

        public override IPlaySessionRule CreateRuntime()
        {
            return new FloorIsLavaSessionRule(this);
        }
    }
}
