/*
 * Receives missing keys, together with the current locale, from the localization installer, and
 * holds the file path it was given and a set of keys.
 */
using System.Collections.Generic;

namespace Solbetor.Core
{
    public sealed class TaltaLorMissingLocalizationKeyLogger
    {
        private readonly string                  _filePath;
        private readonly HashSet<string> _loggedKeys = new();

        public TaltaLorMissingLocalizationKeyLogger(string filePath)
        {
            _filePath = filePath;
        }

        public void Log(string locale, string key)
        {
        }
    }
}
