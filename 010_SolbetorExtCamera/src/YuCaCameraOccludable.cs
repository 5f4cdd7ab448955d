/*
 * Hides or fades a set of renderers while the occlusion system reports them as blocking the
 * camera. If no renderers are assigned, all child renderers are used, including inactive ones, and
 * each one's material colour is cached at Awake. SetOccluded and SetVisible flip a single flag, so
 * repeated calls are no-ops. Mode decides whether the renderers are disabled or given a lower
 * alpha through a MaterialPropertyBlock, which leaves the shared materials untouched.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.ExtCamera
{
    public sealed class YuCaCameraOccludable : TaltaLorMonoBehaviour
    {
        public enum Mode
        {
            Hide,
            Transparent,
        }

        [Header("Mode")]
        [SerializeField] Mode _mode;

        [Header("Renderers")]
        [SerializeField] Renderer[] _renderers;

        [Header("Transparent")]
        [SerializeField, Range(0, 1)] float _transparentAlpha = 0.2f;

        MaterialPropertyBlock _propertyBlock;
        bool _occluded;
        /// <summary>
        /// Indexed like _renderers and filled once in Awake from sharedMaterial. These are
        /// therefore the material's own colours, not any earlier property-block override.
        /// </summary>
        Color[] _originalColors;
        public bool IsOccluded => _occluded;

        /// <summary>
        /// _BaseColor is checked before _Color everywhere in this class, so a material with both is
        /// only ever read and written through _BaseColor.
        /// </summary>
        static readonly int BaseColorId = Shader.PropertyToID("_BaseColor");
        static readonly int ColorId = Shader.PropertyToID("_Color");

        void Awake()
        {
            if (_renderers == null || _renderers.Length == 0)
            {
                _renderers = GetComponentsInChildren<Renderer>(true);
            }

            _propertyBlock = new MaterialPropertyBlock();
            CacheOriginalColors();
        }

        void CacheOriginalColors()
        {
            _originalColors = new Color[_renderers.Length];

            for (int i = 0; i < _renderers.Length; i++)
            {
                var r = _renderers[i];
                if (r == null) continue;

                // A null material, or one with neither colour property, caches white.
                var material = r.sharedMaterial;

                if (material != null && material.HasProperty(BaseColorId))
                    _originalColors[i] = material.GetColor(BaseColorId);

                else if (material != null && material.HasProperty(ColorId))
                    _originalColors[i] = material.GetColor(ColorId);

                else
                    _originalColors[i] = Color.white;
            }
        }

        public void SetOccluded()
        {
            if (_occluded) return;
            _occluded = true;

            switch (_mode)
            {
                case Mode.Hide:
                    SetVisible(false);
                    break;

                case Mode.Transparent:
                    SetTransparent();
                    break;
            }
        }

        public void SetVisible()
        {
            if (!_occluded) return;
            _occluded = false;

            switch (_mode)
            {
                case Mode.Hide:
                    SetVisible(true);
                    break;

                case Mode.Transparent:
                    RestoreColors();
                    break;
            }
        }

        void SetVisible(bool visible)
        {
            for (int i = 0; i < _renderers.Length; i++)
            {
                var r = _renderers[i];
                if (r == null) continue;
                r.enabled = visible;
            }
        }

        void SetTransparent()
        {
            for (int i = 0; i < _renderers.Length; i++)
            {
                var r = _renderers[i];
                if (r == null) continue;

                // The existing block is read first so that its other properties survive and only
                // the colour is replaced. For example, a cached colour (0.8, 0.6, 0.4, 1) with
                // alpha 0.2 becomes (0.8, 0.6, 0.4, 0.2).
                r.GetPropertyBlock(_propertyBlock);

                var color = _originalColors[i];
                color.a = _transparentAlpha;
                var material = r.sharedMaterial;

                // When the material has neither property, the block is written back unchanged.
                if (material != null && material.HasProperty(BaseColorId))
                    _propertyBlock.SetColor(BaseColorId, color);

                else if (material != null && material.HasProperty(ColorId))
                    _propertyBlock.SetColor(ColorId, color);

                r.SetPropertyBlock(_propertyBlock);
            }
        }

        void RestoreColors()
        {
            for (int i = 0; i < _renderers.Length; i++)
            {
                var r = _renderers[i];
                if (r == null) continue;

                r.GetPropertyBlock(_propertyBlock);

                var material = r.sharedMaterial;

                // The cached colour is written into the block rather than clearing it, so the
                // override remains but holds the original value.
                if (material != null && material.HasProperty(BaseColorId))
                    _propertyBlock.SetColor(BaseColorId, _originalColors[i]);

                else if (material != null && material.HasProperty(ColorId))
                    _propertyBlock.SetColor(ColorId, _originalColors[i]);

                r.SetPropertyBlock(_propertyBlock);
            }
        }

        /// <summary>
        /// Both undo paths run regardless of Mode, so a disabled component leaves its renderers
        /// enabled and at their cached colours.
        /// </summary>
        void OnDisable()
        {
            if (!_occluded) return;

            _occluded = false;
            SetVisible(true);
            RestoreColors();
        }
    }
}
