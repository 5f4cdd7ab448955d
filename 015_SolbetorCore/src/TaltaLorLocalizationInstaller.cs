/*
 * Concrete localization that loads a text file from streaming assets through
 * TaltaLorTextLocalizationSource and stores the chosen locale in player preferences under a
 * prefix-scoped key. InitializeAsync applies the saved locale, falling back to the default, or
 * applies the default directly when clearSaved is set; a failed load only logs a warning and
 * leaves Locale unset.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Solbetor.Core
{
    public sealed class TaltaLorLocalizationInstaller : TaltaLorLocalization
    {
        private const string LocalizationFileName = "localization.txt";
        private const string MissingKeysFileName  = "localizationKeywordMissing.txt";
        private const string LocaleKey            = "Localization.{0}";

        private readonly ITaltaLorLocalizationSource       _source;
        private readonly TaltaLorMissingLocalizationKeyLogger _missingKeyLogger;
        private readonly string _prefix;

        private readonly bool _clearSaved;
        
        public TaltaLorLocalizationInstaller(
            string   prefix,
            string[] locales,
            string   defaultLocale,
            bool     clearSaved = false)
        {
            _prefix      = prefix;
            _clearSaved  = clearSaved;
            
            SetLocales(locales);
            SetDefaultLocale(defaultLocale);

            var localizationFilePath  = Path.Combine(Application.streamingAssetsPath, prefix + LocalizationFileName);
            var missingKeysFilePath   = Path.Combine(Application.streamingAssetsPath, prefix + MissingKeysFileName);

            // The source receives the raw locales array, not the trimmed, de-duplicated list that
            // SetLocales stored for validation.
            _source           = new TaltaLorTextLocalizationSource(localizationFilePath, locales, ";");
            _missingKeyLogger = new TaltaLorMissingLocalizationKeyLogger(missingKeysFilePath);
        }

        protected override bool TryLoadLocale(string locale, out IReadOnlyDictionary<string, string> values)
        {
            return _source.TryLoad(locale, out values);
        }

        protected override IEnumerator TryLoadLocaleAsync(string locale, System.Action<bool, IReadOnlyDictionary<string, string>> callback)
        {
            // Only the text source has an asynchronous loader; any other source falls back to the
            // base, which runs TryLoadLocale synchronously.
            if (_source is TaltaLorTextLocalizationSource textSource)
            {
                yield return textSource.TryLoadAsync(locale, callback);
                yield break;
            }

            yield return base.TryLoadLocaleAsync(locale, callback);
        }

        protected override void OnMissingKey(string key)
        {
            _missingKeyLogger?.Log(Locale, key);
        }

        protected override string OnGetLocale()
        {
            // With clearSaved, the stored preference is ignored. The key is prefix-scoped, so
            // prefix "Game_" uses "Localization.Game_", and the default locale is passed as the
            // fallback.
            return _clearSaved
                ? base.OnGetLocale()
                : TaltaLorPlayerPrefsHelper.GetParameter(
                      string.Format(LocaleKey, _prefix),
                      base.OnGetLocale());
        }

        /// <summary>
        /// Runs after every successful change, including initialization, so with clearSaved the
        /// applied default overwrites the stored preference.
        /// </summary>
        protected override void OnSetLocale(string locale)
        {
            TaltaLorPlayerPrefsHelper.SetParameter(
                string.Format(LocaleKey, _prefix),
                locale);
        }

        /// <summary>
        /// A saved locale that is no longer in the supported list fails validation here, and
        /// nothing is applied.
        /// </summary>
        public override async UniTask InitializeAsync()
        {
            await SetLocaleAsyncAsEnumerator(OnGetLocale());
        }
    }
}
