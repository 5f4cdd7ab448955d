/*
 * Appends one shared outline material to the material list of every renderer under this object,
 * inactive ones included, and strips it out again; a flag turns a repeated enable or disable into
 * a no-op.
 */
using System.Linq;
using UnityEngine;

namespace Solbetor.QuickOutline
{
    /// <summary>
    /// Outlines its object: the outline material is added to every renderer below it while enabled.
    /// </summary>
    public class YuQuOutline : MonoBehaviour
    {
        [SerializeField] private Material _outlineMaterial;

        private bool _outlined;

        public void EnableOutline()
        {
            if (_outlined) return;
            _outlined = true;
            foreach (var renderer in GetComponentsInChildren<Renderer>(true))
            {
                // Only renderers present at this call get the material; one added below later
                // stays unoutlined.
                renderer.sharedMaterials = renderer.sharedMaterials.Append(_outlineMaterial).ToArray();
            }
        }

        public void DisableOutline()
        {
            if (!_outlined) return;
            _outlined = false;
            foreach (var renderer in GetComponentsInChildren<Renderer>(true))
            {
                // Removes every slot that holds the outline material, even one the renderer had
                // before EnableOutline.
                renderer.sharedMaterials = renderer.sharedMaterials.Where(m => m != _outlineMaterial).ToArray();
            }
        }
    }
}
