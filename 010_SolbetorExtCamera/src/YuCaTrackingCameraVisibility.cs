/*
 * Activates and deactivates configured GameObjects for a camera view. The view's show list is
 * activated first and its hide list deactivated second, so an object in both ends up inactive. A
 * view missing from a dictionary leaves those objects as they are.
 */
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.ExtCamera
{
    public sealed class YuCaTrackingCameraVisibility : TaltaLorMonoBehaviour
    {
        [SerializeField] TaltaLorSerializableDictionary<YuCaCameraView, List<GameObject>> _showObjects;
        [SerializeField] TaltaLorSerializableDictionary<YuCaCameraView, List<GameObject>> _hideObjects;

        public void SetCameraView(YuCaCameraView cameraView)
        {
            if (_showObjects.TryGetValue(cameraView, out var showList))
            {
                foreach (var showObj in showList) showObj.SetActive(true);
            }

            if (_hideObjects.TryGetValue(cameraView, out var hideList))
            {
                foreach (var hideObj in hideList) hideObj.SetActive(false);
            }
        }
    }
}
