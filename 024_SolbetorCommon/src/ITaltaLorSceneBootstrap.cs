using UnityEngine.SceneManagement;

namespace Solbetor.Common
{
    /// <summary>
    /// 커스텀 부트스트랙
    /// </summary>
    public interface ITaltaLorSceneBootstrap
    {
        /// <summary>
        /// The shared scene bootstrap entry point, which receives the affected scene.
        /// </summary>
        public void SceneBootstrapExecute(Scene scene);
    }
    
    /// <summary>
    /// 씬을 로드하기 전에 실행
    /// </summary>
    public interface ITaltaLorSceneBootstrapBeforeLoad
    {
        /// <summary>
        /// Runs before the scene is loaded.
        /// </summary>
        public void SceneBootstrapExecuteBeforeLoad(Scene scene);
    }
    
    /// <summary>
    /// 씬이 로드 완료되고 실행
    /// </summary>
    public interface ITaltaLorSceneBootstrapAfterLoad
    {
        /// <summary>
        /// Runs after the scene has finished loading.
        /// </summary>
        public void SceneBootstrapExecuteAfterLoad(Scene scene);
    }
}
