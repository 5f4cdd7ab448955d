/*
 * Forces an immediate layout rebuild of this object each time it is enabled; the cast requires the
 * object to have a RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Solbetor.Core
{
    public class TaltaLorUiForceRebuild : TaltaLorMonoBehaviour
    {
        private void OnEnable()
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)base.transform);
        }
    }
}
