/*
 * Passes its serialized transform to the serialized element helper, which adds the transform
 * elements; both fields must be assigned.
 */
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
    public sealed class TransformInstaller : Core.SceneGameEntityInstaller
    {
        [SerializeField] Transform _transform;
        [SerializeField] TransformElementsInstaller _elements;

        public override void Install(Core.IGameEntity entity)
        {
            _elements.Install(entity, _transform);
        }
    }
}
