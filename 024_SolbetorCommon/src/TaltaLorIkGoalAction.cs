/*
 * Delegate that can change an IK goal's position and rotation in place through ref parameters.
 */
using UnityEngine;

namespace Solbetor.Common
{
    public delegate void TaltaLorIkGoalWeightAction(ref Vector3 pos, ref Quaternion  rot);
}
