/*
 * Tints a skinned mesh per body part by giving the renderer its own copies of its materials and
 * setting the color of each copy. Awake gathers the serialized per-part entries, clones the
 * materials, then applies the chosen preset. That order matters, because applying needs both the
 * entry list and the cloned materials. For a built-in preset, the preset colors are written to the
 * slots and copied into the entries. For Custom, the Custom table is applied first and enabled
 * entries then override their slots. SetPreset and the public SetColor change colors at runtime.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Core;
using Solbetor.Kinematic.Motor.AnimMan.BodyColor;

namespace Solbetor.Kinematic.Motor
{
    public class YuKimAnimManSkinnedMeshRenderer : TaltaLorMonoBehaviour
    {
        /// <summary>
        /// Read by ApplyPresetColors, which Awake and SetPreset call.
        /// </summary>
        [SerializeField] private YuKimAnimManPreset _preset = YuKimAnimManPreset.AnimManDefault;

        [SerializeField] private BodyColorEyes _bodyEyes;
        [SerializeField] private BodyColorHeadNeck _bodyHeadNeck;
        [SerializeField] private BodyColorBody _bodyBody;
        [SerializeField] private BodyColorShoulderLeft _bodyShoulderLeft;
        [SerializeField] private BodyColorArmUpperLeft _bodyArmUpperLeft;
        [SerializeField] private BodyColorArmLowerLeft _bodyArmLowerLeft;
        [SerializeField] private BodyColorHandLeft _bodyHandLeft;
        [SerializeField] private BodyColorShoulderRight _bodyShoulderRight;
        [SerializeField] private BodyColorArmUpperRight _bodyArmUpperRight;
        [SerializeField] private BodyColorArmLowerRight _bodyArmLowerRight;
        [SerializeField] private BodyColorHandRight _bodyHandRight;
        [SerializeField] private BodyColorPelvis _bodyPelvis;
        [SerializeField] private BodyColorLegUpper _bodyLegUpper;
        [SerializeField] private BodyColorLegLower _bodyLegLower;
        [SerializeField] private BodyColorFoots _bodyFoots;

        /// <summary>
        /// Holds the non-null entries in field order; ApplyPresetColors searches it by BodyType.
        /// </summary>
        private readonly List<BodyColorBase> _bodyColors = new();
        private SkinnedMeshRenderer _smr;
        /// <summary>
        /// Per-renderer material copies, indexed by body type value; stays null when no
        /// SkinnedMeshRenderer is found, which turns every SetColor into a no-op.
        /// </summary>
        private Material[] dynamicMaterials;

        private void Awake()
        {
            InitBodyCustoms();
            InitMaterials();
            ApplyPresetColors();
        }

        private void InitBodyCustoms()
        {
            void AddSafe(BodyColorBase bc)
            {
                // Unassigned fields are skipped, so the list can hold fewer than fifteen entries.
                if (bc != null) _bodyColors.Add(bc);
            }

            // Clearing first keeps a repeated call from adding the entries twice.
            _bodyColors.Clear();
            AddSafe(_bodyEyes);
            AddSafe(_bodyHeadNeck);
            AddSafe(_bodyBody);
            AddSafe(_bodyShoulderLeft);
            AddSafe(_bodyArmUpperLeft);
            AddSafe(_bodyArmLowerLeft);
            AddSafe(_bodyHandLeft);
            AddSafe(_bodyShoulderRight);
            AddSafe(_bodyArmUpperRight);
            AddSafe(_bodyArmLowerRight);
            AddSafe(_bodyHandRight);
            AddSafe(_bodyPelvis);
            AddSafe(_bodyLegUpper);
            AddSafe(_bodyLegLower);
            AddSafe(_bodyFoots);
        }

        private void InitMaterials()
        {
            // Looks up the renderer once and caches it.
            if (_smr == null) _smr = GetComponent<SkinnedMeshRenderer>();
            if (_smr == null) return;

            // Copies are rebuilt only when missing or when the slot count has changed, so a
            // repeated call keeps the existing copies and their colors.
            if (dynamicMaterials == null || dynamicMaterials.Length != _smr.sharedMaterials.Length)
            {
                dynamicMaterials = new Material[_smr.sharedMaterials.Length];
                for (var i = 0; i < _smr.sharedMaterials.Length; i++)
                    dynamicMaterials[i] = new Material(_smr.sharedMaterials[i]);

                // Assigning the cloned array makes the renderer use these copies, so color changes
                // do not touch the shared material assets.
                _smr.materials = dynamicMaterials;
            }
        }

        private void ApplyPresetColors()
        {
            // Walks all fifteen body types; each value is also its material slot, so Foots (8)
            // colors slot 8.
            foreach (YuKimAnimManBodyType bodyType in Enum.GetValues(typeof(YuKimAnimManBodyType)))
            {
                var targetColor = GetBodyColor(_preset, bodyType);
                SetColor((int)bodyType, targetColor);

                // Writing preset colors into the inspector entries means that a later switch to
                // Custom starts from the last preset's colors for every enabled entry.
                if (_preset != YuKimAnimManPreset.Custom)
                {
                    // Find returns the first entry for this part, or null when that field was left
                    // unassigned.
                    var bc = _bodyColors.Find(t => t != null && t.BodyType == bodyType);
                    if (bc != null) bc.color = targetColor;
                }
            }

            // Custom mode: apply inspector overrides on top
            if (_preset == YuKimAnimManPreset.Custom)
                foreach (var bc in _bodyColors)
                    if (bc != null && bc.isEnabled)
                        SetColor((int)bc.BodyType, bc.color);
        }

        /// <summary>
        /// Indexes outside the cloned array are ignored, so on a mesh with fewer than fifteen slots
        /// the parts with higher values get no color.
        /// </summary>
        private void SetColor(int index, Color color)
        {
            if (dynamicMaterials == null || index < 0 || index >= dynamicMaterials.Length) return;
            dynamicMaterials[index].color = color;
        }

        public void SetColor(YuKimAnimManBodyType bodyType, Color color)
        {
            SetColor((int)bodyType, color);
        }

        /// <summary>
        /// If this runs before Awake has cloned the materials, no color is set until Awake applies
        /// the stored preset.
        /// </summary>
        public void SetPreset(YuKimAnimManPreset preset)
        {
            _preset = preset;
            ApplyPresetColors();
        }

        /// <summary>
        /// Looks up the preset first and then the part; if either is missing, the result is white.
        /// </summary>
        private Color GetBodyColor(YuKimAnimManPreset preset, YuKimAnimManBodyType bodyPart)
        {
            if (YuKimAnimManPresetCollections.PresetColors.TryGetValue(preset, out var dict))
                if (dict.TryGetValue(bodyPart, out var col))
                    return col;

            return Color.white;
        }
    }
}
