// Stand-in for UnityEngine.LayerMask: 32-bit layer mask and the project's layer name table.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity takes layer names from the project's settings; this stub's fixed table is all that
    /// NameToLayer and GetMask know, and this stub has no LayerToName.
    /// </summary>
    [Serializable]
    public struct LayerMask
    {
        private int m_Mask;

        // Unity's builtin layers, then this project's layers in the free slots from 6.
        private static readonly string[] s_LayerNames = CreateLayerTable();

        private static string[] CreateLayerTable()
        {
            string[] names = new string[32];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = string.Empty;
            }
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[6] = "CameraIgnore";
            names[7] = "CameraObstacles";
            names[8] = "Unit";
            names[9] = "BodyPart";
            names[10] = "Interactable";
            names[11] = "Selectable";
            return names;
        }

        public int value
        {
            get => m_Mask;
            set => m_Mask = value;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            for (int i = 0; i < s_LayerNames.Length; i++)
            {
                if (string.Equals(s_LayerNames[i], layerName, StringComparison.Ordinal))
                {
                    return i;
                }
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null)
            {
                throw new ArgumentNullException(nameof(layerNames));
            }
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
