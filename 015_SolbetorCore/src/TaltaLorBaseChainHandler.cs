/*
 * Base link of a handler chain: SetNext stores the next handler and returns it, so
 * a.SetNext(b).SetNext(c) builds a chain. The default Handle passes the context on and yields
 * false once the chain ends.
 */
namespace Solbetor.Core
{
    public abstract class TaltaLorBaseChainHandler<T> : ITaltaLorChainHandler<T>
    {
        private ITaltaLorChainHandler<T> _next;

        public ITaltaLorChainHandler<T> SetNext(ITaltaLorChainHandler<T> next)
        {
            _next = next;
            return next;
        }

        public virtual bool Handle(T context)
        {
            return _next != null && _next.Handle(context);
        }
    }
}
