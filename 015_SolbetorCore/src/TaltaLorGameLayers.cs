/*
 * Holds layer names and helpers that turn them into layer indices and bit masks for physics and
 * rendering queries.
 */
using UnityEngine;

namespace Solbetor.Core {
    public static class TaltaLorGameLayers {
        #region Builtin

        public const string Default = "Default";
        public const string TransparentFX = "TransparentFX";
        public const string IgnoreRaycast = "Ignore Raycast";
        public const string Water = "Water";
        public const string UI = "UI";

        #endregion

        public const string CameraIgnore = "CameraIgnore";

        #region Utils

        public static LayerMask ReservedLayers() {
            var mask = (LayerMask)0;
            // Sets bits 0 through 7, which gives a mask value of 255 covering the first eight
            // layer slots.
            for (var i = 0; i <= 7; i++) mask |= (1 << i);
            return mask;
        }

        public static LayerMask GetCombatLayerMask() {
            // Inverts the mask of four built-in layers, so every other layer stays set, custom
            // layers included.
            return ~LayerMask.GetMask(TransparentFX, IgnoreRaycast, Water, UI);
        }

        public static int GetDefaultLayer() {
            return LayerMask.NameToLayer(Default);
        }

        public static LayerMask GetAll() {
            // All 32 bits are set, so every layer is included.
            return -1;
        }

        public static LayerMask GetEmptyMask() {
            return 0;
        }

        public static int GetIgnoreRayCastLayer() {
            return LayerMask.NameToLayer(IgnoreRaycast);
        }

        /// <summary>
        /// -1 when the project defines no layer of that name.
        /// </summary>
        public static int GetCameraIgnoreLayer() {
            return LayerMask.NameToLayer(CameraIgnore);
        }

        public static LayerMask GetWaterMask() {
            return LayerMask.GetMask(Water);
        }

        public static LayerMask GetDefaultMask() {
            return LayerMask.GetMask(Default);
        }

        public static bool ExtIsDefaultLayer(this int layerId) {
            // The default layer is looked up by name on every call rather than stored.
            return layerId == GetDefaultLayer();
        }
        #endregion
    }
}
