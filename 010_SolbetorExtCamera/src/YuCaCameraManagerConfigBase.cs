/*
 * Manager settings shared by config types: a hit toggle, the tracking root offset used when the
 * root is parented, and a hit layer mask that defaults to layer 0 only.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.ExtCamera
{
    public abstract class YuCaCameraManagerConfigBase : TaltaLorScriptableObject
    {
        [Space(15)] 
        public bool isCameraHitEnabled;
        public Vector3 trackingRootOffset = new Vector3(0, 1, 0);
        public LayerMask hitPointMask = 0b00000001;
    }
}
