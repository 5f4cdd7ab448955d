/*
 * Tags a GameObject with a SurfaceType, Default unless set in the inspector.
 */
using UnityEngine;
using Solbetor.Core;

namespace AtomicEntities.GameEntity.Elements
{
    public sealed class Surface : TaltaLorMonoBehaviour
    {
        [SerializeField] private SurfaceType _type = SurfaceType.Default;
        public SurfaceType SurfaceType => _type;
    }
}
