/*
 * Tints the mesh with the selected colour when the entity is selected, and restores the earlier
 * colour on deselect. The selected and deselected commands must already be installed.
 */
namespace Atomic.Game
{
    using UnityEngine;

    public class SelectableMeshViewInstaller : GameSceneEntityInstaller
    {
        [SerializeField] private MeshRenderer _meshRenderer;
        [SerializeField] private Color _selected = Color.red;

        private Color _originalColor;

        public override void Install(IGameEntity entity)
        {
            // Reading material gives this renderer its own material instance, so other renderers
            // that share the asset stay untinted. The original colour is captured once, at
            // install.
            _originalColor = _meshRenderer.material.color;
            GameEntityAPI.GetSelectedCommand(entity).AddAction((IGameEntity from) => { _meshRenderer.material.color = _selected; });
            GameEntityAPI.GetDeselectedCommand(entity).AddAction((IGameEntity from) => { _meshRenderer.material.color = _originalColor; });
        }
    }
}
