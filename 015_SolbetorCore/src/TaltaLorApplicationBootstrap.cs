/*
 * Builds the application from the factory and registers it as the global TaltaLorApplication. The
 * async variant then awaits the application's own InitializeAsync. A second call of either method
 * throws, because Register accepts only one application.
 */
using System;
using Cysharp.Threading.Tasks;

namespace Solbetor.Core
{
    public static class TaltaLorApplicationBootstrap
    {
        public static void Initialize(string scenePrefix, Func<TaltaLorApplicationDefinition> applicationFactory)
        {
            var app = applicationFactory();
            TaltaLorApplication.Register(app);
        }

        public static async UniTask InitializeAsync(string scenePrefix, Func<TaltaLorApplicationDefinition> applicationFactory)
        {
            var app = applicationFactory();
            // Registration comes first, so TaltaLorApplication.Current already works inside
            // InitializeAsync.
            TaltaLorApplication.Register(app);
         
            await app.InitializeAsync();
        }
    }
}
