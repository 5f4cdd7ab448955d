using UnityEngine;

namespace Solbetor.Common
{
    /// <summary>
    /// The animator dispatcher placed on a character model; passes Unity's IK pass on to the
    /// weapons and aim parts that pose the model.
    /// </summary>
    public class TaltaLorAnimatorDispatcherCommon : TaltaLorAnimatorDispatcherBase
    {
        public event AtCoAnimatorIKPassDelegate OnAnimatorIKPass;

        private void OnAnimatorIK(int layerIndex)
        {
            OnAnimatorIKPass?.Invoke(layerIndex);
        }
    }
}
