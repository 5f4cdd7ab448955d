// Replacement for Atomic.Elements: requests: Invoke leaves one pending request that Consume takes once.
namespace Atomic.Elements
{
    public interface IRequest
    {
        void Invoke();
        bool Consume();
    }

    public interface IRequest<T>
    {
        void Invoke(T arg);
        bool Consume(out T arg);
    }

    public class Request : IRequest
    {
        private bool _pending;

        public void Invoke() => _pending = true;

        public bool Consume()
        {
            var pending = _pending;
            _pending = false;
            return pending;
        }
    }

    /// <summary>A later Invoke before the Consume replaces the pending value.</summary>
    public class Request<T> : IRequest<T>
    {
        private bool _pending;
        private T _arg;

        public void Invoke(T arg)
        {
            _arg = arg;
            _pending = true;
        }

        public bool Consume(out T arg)
        {
            arg = _arg;
            var pending = _pending;
            _pending = false;
            _arg = default;
            return pending;
        }
    }
}
