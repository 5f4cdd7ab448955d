/*
 * MonoBehaviour holder that exposes whatever localization instance was last passed to
 * SetLocalization; Localization is null until that call.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public sealed class TaltaLorLocalizationContext : MonoBehaviour, ITaltaLorLocalizationProvider
    {
        public ITaltaLorLocalization Localization => _localization;

        private ITaltaLorLocalization _localization;

        public void SetLocalization(ITaltaLorLocalization localization)
        {
            _localization = localization;
        }
    }
}
