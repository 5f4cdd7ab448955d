using UnityEngine;
namespace Solbetor.Core
{
    public sealed class TaltaLorDrawPointArrow : TaltaLorMonoBehaviour
    {
        [SerializeField] private Color _color = Color.yellow;

        private void OnDrawGizmos() => DrawDirectionArrow(transform.position, transform.rotation);

        private void DrawDirectionArrow(Vector3 position, Quaternion rotation)
        {
#if UNITY_EDITOR
            TaltaLorHandles.ExtDrawDirectionArrow(position, rotation, 0.3f, _color);
#endif
        }
    }
}
