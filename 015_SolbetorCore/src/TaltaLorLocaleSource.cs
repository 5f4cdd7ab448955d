/*
 * Localization contracts: a service with the current locale, the available locales, a change
 * event, key lookup and sync or async locale switching; a provider that exposes such a service;
 * and a source that tries to load one locale's key-value table.
 */
using System.Collections.Generic;

namespace Solbetor.Core
{
    public interface ITaltaLorLocalization
    {
        string Locale { get; }
        IReadOnlyList<string> Locales { get; }

        event System.Action OnLocaleChanged;
        
        string Get(string key);
        bool TryGet(string key, out string value);
        bool SetLocale(string locale);
        
        Cysharp.Threading.Tasks.UniTask InitializeAsync();
        Cysharp.Threading.Tasks.UniTask SetLocaleAsync(string locale);
    }

    public interface ITaltaLorLocalizationProvider
    {
        ITaltaLorLocalization Localization { get; }
    }

    public interface ITaltaLorLocalizationSource
    {
        bool TryLoad(string locale, out IReadOnlyDictionary<string, string> values);
    }
}
