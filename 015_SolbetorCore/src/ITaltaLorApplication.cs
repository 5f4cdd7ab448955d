/*
 * Gives access to application services by type, offers an async initialization step, and names the
 * contexts the app can start in.
 */
using Cysharp.Threading.Tasks;

namespace Solbetor.Core
{
    public interface ITaltaLorApplication
    {
        T Get<T>() where T : class;
        bool TryGet<T>(out T service) where T : class; 
        UniTask InitializeAsync();
    }
    
    public enum TaltaLorAppContextInitEnum
    {
        None,
        
        LoadIntro,
        
        LoadMainMenu,
        
        NewGame,
        
        LoadGame,
        
        InGame,
    }
}
