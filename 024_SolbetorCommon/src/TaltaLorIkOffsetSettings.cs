/*
 * Serializable position and rotation offset pair for one IK goal; ResetOffset zeroes both.
 */
using System;
using UnityEngine;


namespace Solbetor.Common;

[Serializable]
public class TaltaLorIkOffsetSettings
{
    public Vector3 posOffset;
    public Vector3 rotOffset;

    public void ResetOffset()
    {
        posOffset = Vector3.zero;
        rotOffset = Vector3.zero;
    }
}
