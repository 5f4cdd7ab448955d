using UnityEngine.SceneManagement;

namespace Solbetor.Common
{
    /// <summary>
    /// 씬에 배치된 오브젝트, GameObject 및 MonoBehaviour(구성요소) 중 ITaltaLorSceneBootstrap 를 상속한 인터페이스는
    /// 초기화 하는 LoadSceneTask Yu___ 패키지에서 사용 됩니다.
    /// </summary>
    public interface ITaltaLorSceneBootstrap
    {
        /// <summary>
        /// Receives the scene whose placed objects are being set up.
        /// </summary>
        void SceneBootstrapExecute(Scene scene);
    }

    /// <summary>
    /// LoadSceneTask 에서 씬 로드 이전에 초기화를 진행합니다.
    /// </summary>
    public interface ITaltaLorSceneBootstrapBeforeLoad
    {
        void SceneBootstrapExecuteBeforeLoad(Scene scene);
    }
    
    /// <summary>
    /// LoadSceneTask 에서 씬이 로드 이후에 초기화를 진행합니다.
    /// </summary>
    public interface ITaltaLorSceneBootstrapAfterLoad
    {
        /// <summary>
        /// The phases are separate interfaces so that a component can opt into any mix of before,
        /// during and after load.
        /// </summary>
        void SceneBootstrapExecuteAfterLoad(Scene scene);
    }
}
