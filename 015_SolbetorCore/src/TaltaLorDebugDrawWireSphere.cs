using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Draws a wire sphere gizmo at this object while debugging.
    /// </summary>
    public sealed class TaltaLorDebugDrawWireSphere : TaltaLorMonoBehaviour
    {
        [SerializeField] private float _radius = 0.1f;
        [SerializeField] private Color _color = Color.red;

        private void OnDrawGizmos()
        {
            if (!isDebugging)
            {
                return;
            }

            Gizmos.color = _color;
            Gizmos.DrawWireSphere(transform.position, _radius);
        }
    }
}
