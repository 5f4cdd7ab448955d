using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Asset that applies each of its effect configs, single or composite.
    /// </summary>
    [CreateAssetMenu(fileName = nameof(EffectConfigComposite), menuName = "Atomic/GameEntity/Effects/" + nameof(EffectConfigComposite))]
    public sealed class EffectConfigComposite : ScriptableObject, IEffectConfig
    {
        [SerializeField] private ScriptableObject[] _effects;

        public IEnumerable<IEffectConfig> Effects => _effects.OfType<IEffectConfig>();
    }
}
