// Stand-in for UnityEngine.MonoBehaviour: coroutines and the destroy token; EngineLoop sends the messages.
using System.Collections;
using System.Threading;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool Awoken;
        internal bool Started;
        internal bool EnableSent;
        internal CancellationTokenSource DestroySource;

        public CancellationToken destroyCancellationToken => (DestroySource ??= new CancellationTokenSource()).Token;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);

        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, routine);

        public void StopAllCoroutines() => Coroutines.StopAll(this);
    }
}
