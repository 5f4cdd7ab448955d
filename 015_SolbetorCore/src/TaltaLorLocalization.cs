/*
 * Abstract base holding the active locale's key-to-text table. A locale change runs validation
 * against the supported list, then a subclass load (the enumerator path defaults to the
 * synchronous load), then ApplyLocale, which swaps the table, sets Locale, raises OnLocaleChanged
 * and calls OnSetLocale. SetLocales must run first, since an empty list rejects every locale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Solbetor.Core
{
    public abstract class TaltaLorLocalization : ITaltaLorLocalization
    {
        public string Locale => _locale;
        public string DefaultLocale => _defaultLocale;
        public IReadOnlyList<string> Locales => _locales;

        public event Action OnLocaleChanged;

        /// <summary>
        /// Holds only the current locale's strings; ApplyLocale clears it first, so keys from a
        /// previous locale never linger.
        /// </summary>
        private readonly Dictionary<string, string> _values = new();
        private string                              _locale;
        private string                              _defaultLocale;
        private string[]                            _locales = Array.Empty<string>();

        /// <summary>
        /// A null or empty key returns an empty string. A missing key, or one mapped to an empty
        /// value, goes to OnMissingKey and returns the key itself, so Get("menu.play") with no
        /// entry shows "menu.play".
        /// </summary>
        public string Get(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }

            if (_values.TryGetValue(key, out var value) && !string.IsNullOrEmpty(value))
            {
                return value;
            }

            OnMissingKey(key);
            return key;
        }

        /// <summary>
        /// Unlike Get, a miss here does not call OnMissingKey; empty values count as misses, and
        /// value is set to null.
        /// </summary>
        public bool TryGet(string key, out string value)
        {
            if (_values.TryGetValue(key, out value) && !string.IsNullOrEmpty(value))
            {
                return true;
            }

            value = null;
            return false;
        }

        protected virtual string OnGetLocale() => _defaultLocale;

        public bool SetLocale(string locale)
        {
            if (!ValidateLocale(locale))
                return false;

            if (!TryLoadLocale(locale, out var values))
            {
                Debug.LogWarning($"[{GetType().Name}] Failed to change locale to [{locale}]: localization data could not be loaded.");
                return false;
            }

            ApplyLocale(locale, values);
            return true;
        }

        public async UniTask SetLocaleAsync(string locale)
        {
            await SetLocaleAsyncAsEnumerator(locale);
        }

        /// <summary>
        /// Coroutine form of SetLocale, also awaited by SetLocaleAsync; the callback receives true
        /// only after ApplyLocale has run.
        /// </summary>
        protected IEnumerator SetLocaleAsyncAsEnumerator(string locale, Action<bool> callback = null)
        {
            if (!ValidateLocale(locale))
            {
                callback?.Invoke(false);
                yield break;
            }

            var completed = false;
            var success = false;
            IReadOnlyDictionary<string, string> values = null;

            yield return TryLoadLocaleAsync(locale, (result, loadedValues) =>
            {
                success = result;
                values = loadedValues;
                completed = true;
            });

            // completed covers a loader that finished without invoking its callback, which is
            // treated the same as a failed load.
            if (!completed || !success)
            {
                Debug.LogWarning($"[{GetType().Name}] Failed to change locale to [{locale}]: localization data could not be loaded.");
                callback?.Invoke(false);
                yield break;
            }

            ApplyLocale(locale, values);
            callback?.Invoke(true);
        }

        protected virtual void OnSetLocale(string locale) { }

        protected void SetDefaultLocale(string locale)
        {
            _defaultLocale = locale;
        }

        /// <summary>
        /// Drops null or blank entries, trims the rest, and removes case-insensitive duplicates,
        /// keeping the first: [" en ", "EN", null, "ko"] becomes ["en", "ko"]. A null argument
        /// yields an empty list.
        /// </summary>
        protected void SetLocales(IEnumerable<string> locales)
        {
            _locales = locales?.Where(x => !string.IsNullOrWhiteSpace(x))
                             .Select(x => x.Trim())
                             .Distinct(StringComparer.OrdinalIgnoreCase)
                             .ToArray() ?? Array.Empty<string>();
        }

        protected abstract bool TryLoadLocale(string locale, out IReadOnlyDictionary<string, string> values);

        protected virtual IEnumerator TryLoadLocaleAsync(string locale, Action<bool, IReadOnlyDictionary<string, string>> callback)
        {
            callback?.Invoke(TryLoadLocale(locale, out var values), values);
            yield break;
        }

        protected virtual void OnMissingKey(string key) { }

        /// <summary>
        /// Membership is case-insensitive, but the locale is stored as passed, so with ["en", "ko"]
        /// a call with "EN" succeeds and Locale becomes "EN".
        /// </summary>
        private bool ValidateLocale(string locale)
        {
            if (string.IsNullOrWhiteSpace(locale))
            {
                Debug.LogWarning($"[{GetType().Name}] Failed to change locale: locale is null or empty.");
                return false;
            }

            if (!_locales.Contains(locale, StringComparer.OrdinalIgnoreCase))
            {
                Debug.LogWarning($"[{GetType().Name}] Failed to change locale to [{locale}]: locale is not supported.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// The table is filled before Locale changes and the event fires, so OnLocaleChanged
        /// handlers already read the new strings; OnSetLocale runs last.
        /// </summary>
        private void ApplyLocale(string locale, IReadOnlyDictionary<string, string> values)
        {
            _values.Clear();

            foreach (var kvp in values)
                _values[kvp.Key] = kvp.Value;

            _locale = locale;
            OnLocaleChanged?.Invoke();
            OnSetLocale(_locale);
        }

        public virtual UniTask InitializeAsync()
        {
            return UniTask.CompletedTask;
        }
    }
}
