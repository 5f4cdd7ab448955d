/*
 * Persistent singleton whose one-time start fills BuildVersion from TaltaLorBuildVersion; the
 * field stays empty until then.
 */
using System;

namespace Solbetor.Core
{
    public class TaltaLorVersion : TaltaLorSingletonDontDestroyOnLoad<TaltaLorVersion>
    {
        [NonSerialized]
        public string BuildVersion = string.Empty;

        protected override void StartOnce()
        {
            base.StartOnce();

            // The callback writes the field directly, and GetBuildVersion invokes it right away.
            StartCoroutine(TaltaLorBuildVersion.GetBuildVersion(version => { BuildVersion = version; }));
        }
    }
}
