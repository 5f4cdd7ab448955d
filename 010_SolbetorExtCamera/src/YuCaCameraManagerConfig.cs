/*
 * An asset that lists the camera manager prefab, a default camera config, per-view camera configs,
 * and per-view crosshair sprites and sizes.
 */
using System;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.ExtCamera
{
    [CreateAssetMenu(fileName = "YuCaCameraManagerConfig", menuName = "Solbetor/Camera/New YuCaCameraManagerConfig")]
    public sealed class YuCaCameraManagerConfig : YuCaCameraManagerConfigBase
    {
        [Space(15)]
        public YuCaCameraManager cameraPrefab;
        
        [Space(15)]
        public YuCaCameraConfig defaultConfig;
        
        [Space(15)]
        public YuCaTpcManagerSetting[] settings;

        /// <summary>
        /// Scans settings in order and returns the config of the first entry for the view. If no
        /// entry matches, it returns defaultConfig, so earlier duplicates win.
        /// </summary>
        public YuCaCameraConfig GetCameraConfig(YuCaCameraView view)
        {
            foreach (var setting in settings)
            {
                if (setting.cameraView == view)
                {
                    return setting.cameraConfig;
                }
            }

            return defaultConfig;
        }
        
        #region Draw Ui
        [Space(15)]
        public TaltaLorSerializableDictionary<YuCaCameraView, Sprite> crosshair;
        
        [Space(15)]
        public TaltaLorSerializableDictionary<YuCaCameraView, Vector2> crosshairSize;
        #endregion
        
        [Serializable]
        public class YuCaTpcManagerSetting
        {
            public YuCaCameraView cameraView;
            public YuCaCameraConfig cameraConfig;
        }
    }
}
