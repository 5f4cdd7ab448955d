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

        public bool IsOutlined { get; private set; }

        public void EnableOutline()
        {
            if (IsOutlined) return;
            IsOutlined = true;
            foreach (var renderer in GetComponentsInChildren<Renderer>(true))
            {
                renderer.sharedMaterials = renderer.sharedMaterials.Append(_outlineMaterial).ToArray();
            }
        }

        public void DisableOutline()
        {
            if (!IsOutlined) return;
            IsOutlined = false;
            foreach (var renderer in GetComponentsInChildren<Renderer>(true))
            {
                renderer.sharedMaterials = renderer.sharedMaterials.Where(m => m != _outlineMaterial).ToArray();
            }
        }
    }
}
