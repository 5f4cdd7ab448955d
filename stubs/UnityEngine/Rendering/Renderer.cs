// Stand-in for UnityEngine.Renderer: enabled flag, shared materials, per-renderer material instances and property block.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool _enabled = true;
        [SerializeField] private Material[] _materials = Array.Empty<Material>();

        // Materials this renderer copied for itself through material/materials (Unity's "(Instance)" copies).
        [NonSerialized] private readonly HashSet<Material> _instances = new();
        [NonSerialized] private readonly MaterialPropertyBlock _block = new();

        public bool enabled
        {
            get => _enabled;
            set => _enabled = value;
        }

        public Material sharedMaterial
        {
            get => _materials.Length > 0 ? _materials[0] : null;
            set => SetSlot0(value);
        }

        public Material[] sharedMaterials
        {
            get => (Material[])_materials.Clone();
            set => _materials = value == null ? Array.Empty<Material>() : (Material[])value.Clone();
        }

        /// <summary>
        /// The first material, copied for this renderer on first access (named "name (Instance)"), so changing it
        /// leaves other renderers that share the material alone.
        /// </summary>
        public Material material
        {
            get => _materials.Length > 0 ? Instance(0) : null;
            set => SetSlot0(value);
        }

        /// <summary>All materials, each copied for this renderer like <see cref="material"/>; a new array each call.</summary>
        public Material[] materials
        {
            get
            {
                for (var i = 0; i < _materials.Length; i++)
                    Instance(i);
                return (Material[])_materials.Clone();
            }
            set => sharedMaterials = value;
        }

        private void SetSlot0(Material value)
        {
            if (_materials.Length == 0) _materials = new Material[1];
            _materials[0] = value;
        }

        private Material Instance(int index)
        {
            var m = _materials[index];
            if (m == null || _instances.Contains(m)) return m;
            var copy = m.Copy(m.name.EndsWith(" (Instance)") ? m.name : m.name + " (Instance)");
            _instances.Add(copy);
            _materials[index] = copy;
            return copy;
        }

        /// <summary>Fills <paramref name="properties"/> with the values last set by SetPropertyBlock.</summary>
        public void GetPropertyBlock(MaterialPropertyBlock properties) => properties.Properties.CopyFrom(_block.Properties);

        /// <summary>Keeps a copy of the block's values (null clears them).</summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null) _block.Clear();
            else _block.Properties.CopyFrom(properties.Properties);
        }
    }
}
