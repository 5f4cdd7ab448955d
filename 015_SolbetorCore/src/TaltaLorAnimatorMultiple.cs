/*
 * Forwards animator calls and the speed property to whichever Animator the inherited cycle
 * currently selects, so callers drive one active Animator among several.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public sealed class TaltaLorAnimatorMultiple : TaltaLorComponentProxyMultiple<Animator>
    {
        public void SetTrigger(int id) => Current.SetTrigger(id);
        public void SetBool(int id, bool value) => Current.SetBool(id, value);
        public void SetFloat(int id, float value) => Current.SetFloat(id, value);

        public float speed
        {
            get => Current.speed;
            set => Current.speed = value;
        }

        public void ResetTrigger(int id) => Current.ResetTrigger(id);

        public void Rebind()
        {
            Current.Rebind();
            // Evaluating with a zero time step applies the rebound default pose at once instead of
            // on the next frame.
            Current.Update(0);
        }
    }
}
