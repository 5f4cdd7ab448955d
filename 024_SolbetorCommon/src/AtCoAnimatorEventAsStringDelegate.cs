/*
 * Declares delegate signatures for animator string events, IK passes per layer, and animator state
 * callbacks with their layer index.
 */
using UnityEngine;

namespace Solbetor.Common
{
    public delegate void AtCoAnimatorEventAsStringDelegate(string key);
    public delegate void AtCoAnimatorIKPassDelegate(int layerIndex);
    public delegate void AtCoAnimatorStateDelegate(string stateId, AnimatorStateInfo stateInfo, int layerIndex);
}
