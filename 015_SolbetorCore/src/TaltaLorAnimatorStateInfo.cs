/*
 * Serializable snapshot of one animator layer: its tags, full path hash and normalized time, with
 * only the layer set at construction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    [Serializable]
    public class TaltaLorAnimatorStateInfo
    {
        public int layer;
        public List<string> tags = new List<string>();
        public int fullPathHash;
        public float normalizedTime;

        public TaltaLorAnimatorStateInfo(int layer)
        {
            this.layer = layer;
        }
    }
}
