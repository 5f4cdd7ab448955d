/*
 * Defines the game's application: the constructor registers a localization service built from the
 * prefix, English and Russian locales and the device's system language, and InitializeAsync awaits
 * that service's initialization.
 */
using Cysharp.Threading.Tasks;
using Solbetor.Core;

namespace Game.LetsPlay
{
    public sealed class LetsPlayApplication : TaltaLorApplicationDefinition
    {
        public LetsPlayApplication(string prefix)
        {
            Register<ITaltaLorLocalization>(new TaltaLorLocalizationInstaller(
                prefix,
                new string[]{"en", "ru"},
                UnityEngine.Application.systemLanguage.ExtToLocale()));
        }

        public override async UniTask InitializeAsync()
        {
            await Get<ITaltaLorLocalization>().InitializeAsync();
        }
    }
}
