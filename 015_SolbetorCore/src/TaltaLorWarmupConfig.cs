/*
 * Asset holding the ordered list of warmup tasks that TaltaLorWarmupService runs one after
 * another.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    [CreateAssetMenu(fileName = "TaltaLorWarmupConfig", menuName = "Solbetor/New TaltaLorWarmupConfig")]
    public class TaltaLorWarmupConfig : TaltaLorScriptableObject
    {
        public List<TaltaLorWarmupTask> tasks = new();
    }
}
