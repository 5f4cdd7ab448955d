// Stand-in for UnityEngine.MonoBehaviour: coroutines, Invoke and the destroy token; EngineLoop sends the messages.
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

        /// <summary>Calls the parameterless method of that name after time seconds, unless this is destroyed first.</summary>
        public void Invoke(string methodName, float time) => Coroutines.StartOwnerless(InvokeAfter(methodName, time), null);

        private IEnumerator InvokeAfter(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            if (!this) yield break;
            if (Lifecycle.Find(GetType(), methodName) == null)
                Debug.LogError($"Trying to Invoke method: {GetType().Name}.{methodName} couldn't be called.");
            else
                Lifecycle.Send(this, methodName);
        }
    }
}
