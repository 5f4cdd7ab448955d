// Stand-in for UnityEngine.Rendering.Universal.DecalProjector (URP): the decal's material, size and fade factor.
namespace UnityEngine.Rendering.Universal
{
    public class DecalProjector : Behaviour
    {
        [SerializeField] private Material _material;
        [SerializeField] private float _fadeFactor = 1f;

        public Material material
        {
            get => _material;
            set => _material = value;
        }

        /// <summary>Clamped to 0..1.</summary>
        public float fadeFactor
        {
            get => _fadeFactor;
            set => _fadeFactor = Mathf.Clamp01(value);
        }
    }
}
