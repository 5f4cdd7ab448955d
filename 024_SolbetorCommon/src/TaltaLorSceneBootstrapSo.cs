/*
 * A ScriptableObject asset listing objects to spawn or run for scenes whose names match regex
 * patterns, with one pattern and object pair for the before-load phase and one for the after-load
 * phase. Each public method checks its pattern list through TaltaLorSceneBootstrapUtility. On a
 * match, it spawns or executes its objects with the matching phase flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Solbetor.Core;

namespace Solbetor.Common
{
    [CreateAssetMenu(fileName = nameof(TaltaLorSceneBootstrapSo), menuName = "Solbetor/Bootstrap/New " + nameof(TaltaLorSceneBootstrapSo))]
    public class TaltaLorSceneBootstrapSo : TaltaLorScriptableObject
    {
        [SerializeField]
        private string[] _beforeSceneRegex;
        [SerializeField]
        private Object[] _beforeSceneLoadObjects;
        [SerializeField]
        private string[] _afterSceneRegex;
        [SerializeField]
        private Object[] _afterSceneLoadObjects;

        public void BeforeSpawnObjects(Scene scene)
        {
            // A null or empty pattern list matches every scene.
            if (!TaltaLorSceneBootstrapUtility.MatchesScenePatterns(scene, _beforeSceneRegex))
                return;

            TaltaLorSceneBootstrapUtility.SpawnObjects(_beforeSceneLoadObjects, scene, beforeLoad: true);
        }

        public void AfterSpawnObjects(Scene scene)
        {
            if (!TaltaLorSceneBootstrapUtility.MatchesScenePatterns(scene, _afterSceneRegex))
                return;

            TaltaLorSceneBootstrapUtility.SpawnObjects(_afterSceneLoadObjects, scene, beforeLoad: false);
        }

        /// <summary>
        /// Reset runs when the asset is reset in the editor. It only fills pattern lists that are
        /// null or empty, so entries already set are kept.
        /// </summary>
        protected override void Reset()
        {
            base.Reset();

            if (_beforeSceneRegex == null || _beforeSceneRegex.Length == 0)
                _beforeSceneRegex = new[] { TaltaLorSceneBootstrapUtility.DefaultBeforeSceneRegex };

            if (_afterSceneRegex == null || _afterSceneRegex.Length == 0)
                _afterSceneRegex = new[] { TaltaLorSceneBootstrapUtility.DefaultAfterSceneRegex };
        }
    }
}
