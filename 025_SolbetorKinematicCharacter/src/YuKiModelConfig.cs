/*
 * Component holding the model config asset that crouch code reads capsule sizes from.
 */
using Solbetor.Common;
using Solbetor.Core;

namespace Solbetor.Kinematic.Character
{
    public sealed class YuKiModelConfig : TaltaLorMonoBehaviour
    {
        [TaltaLorInlineScriptableObject(false)]
        public YuKiModelConfigSo ModelConfigSo { get; set; }
    }
}
