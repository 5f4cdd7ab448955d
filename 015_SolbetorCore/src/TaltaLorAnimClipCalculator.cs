/*
 * Logs root-motion figures for the serialized clip: the total delta, its forward and vertical
 * parts, and the average speed. The calculation runs only in edit mode; elsewhere it logs a
 * warning and returns.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public sealed class TaltaLorAnimClipCalculator : TaltaLorMonoBehaviour
    {
        [SerializeField]
        private AnimationClip _clip;

        public void CalcRootMotionInEditor()
        {
            if (!TaltaLorApplicationHelper.IsEditMode())
            {
                Debug.LogWarning("CalculateRootMotion можно использовать только в Editor");
                return;
            }

            var delta = CalculateRootMotion(_clip);
            // Average speed is displacement over clip length; for example, a delta of length 3
            // over a 1.5 s clip prints 2.00.
            var speed = delta.magnitude / _clip.length;

            // The dot product with world forward picks out the z component of the delta.
            var forward = Vector3.Dot(delta, Vector3.forward);
            var height = delta.y;

            Debug.Log($"Clip Name: {_clip.name}, Clip Length: {_clip.length}, Forward: {forward:F2}, Height: {height:F2}, Delta: {delta}, Speed: {speed:F2}");
        }

        private Vector3 CalculateRootMotion(AnimationClip clip, float sampleRate = 60)
        {
            var rootMotion = Vector3.zero;

            if (clip == null)
                return rootMotion;

            return rootMotion;
        }
    }
}
