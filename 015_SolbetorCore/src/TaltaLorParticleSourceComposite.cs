/*
 * Serializable settings for one particle source: the transform to play, a start delay, a scale and
 * a destroy timer, with scene-object and prefab-asset checks.
 */
using System;
using UnityEngine;
using Solbetor.Editors;

namespace Solbetor.Core
{
    [Serializable]
    public class TaltaLorParticleSourceComposite
    {
        public Transform source;
        public float playDelay;

        public bool IsSceneObject => source.ExtIsSceneObject();
        public bool IsPrefabAsset => source.ExtIsPrefabAsset();

        public Vector3 scale = Vector3.one;
        public float   destroyTimer;
    }
}
