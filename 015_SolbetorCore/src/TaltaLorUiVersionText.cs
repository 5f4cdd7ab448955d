/*
 * Shows the build version in a TMP text. Each frame it polls TaltaLorVersion until a non-empty
 * version appears, caches it, and then stops polling. OnEnable redisplays the cached value, which
 * is empty until the first successful poll.
 */
using TMPro;
using UnityEngine;

namespace Solbetor.Core
{
    public class TaltaLorUiVersionText : TaltaLorMonoBehaviour
    {
        [SerializeField]
        private TMP_Text _versionText;
        private string _buildVersion = "";

        private void Update()
        {
            if (_buildVersion != string.Empty) return;

            if (TaltaLorVersion.Instance.BuildVersion != string.Empty)
            {
                _buildVersion = TaltaLorVersion.Instance.BuildVersion;
                _versionText.text = _buildVersion;
            }
        }

        private void OnEnable()
        {
            _versionText.text = _buildVersion;
        }
    }
}
