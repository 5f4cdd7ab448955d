/*
 * Base for a ScriptableObject step that runs against an owner of type T and is awaited by
 * TaltaLorSequenceActions.
 */
using Cysharp.Threading.Tasks;

namespace Solbetor.Core
{
    public abstract class TaltaLorSequenceAction<T> : TaltaLorScriptableObject
    {
        public abstract UniTask Execute(T owner);
    }
}
