/*
 * Starts the application before the first scene loads, passing the scene prefix and a factory that
 * builds the application with that same prefix; the returned task is fired and not awaited.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using Solbetor.Core;

namespace Game.LetsPlay
{
    internal static class LetsPlayApplicationBootstrap
    {
        private const string ScenePrefix = "LetsPlay_";

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void Initialize()
        {
            Debug.Log($"LetsPlayApplicationBootstrap::Initialize()");
            TaltaLorApplicationBootstrap
                .InitializeAsync(ScenePrefix,() => new LetsPlayApplication(ScenePrefix))
                .Forget();
        }
    }
}
