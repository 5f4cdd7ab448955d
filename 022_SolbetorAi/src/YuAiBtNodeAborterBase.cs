using System;

namespace Solbetor.Ai
{
    /// <summary>
    /// Wraps origin: reads the value when origin starts, and while origin runs, aborts it and fails
    /// as soon as the value read has changed from that one.
    /// </summary>
    public abstract class YuAiBtNodeAborterBase<T> : IYuAiBtNode
    {
        private readonly IYuAiBtNode _origin;
        private readonly Func<T> _read;
        private readonly Func<T, T, bool> _isChanged;
        private readonly Action _onAbort;
        private T _started;

        protected YuAiBtNodeAborterBase(IYuAiBtNode origin, Func<T> read, Func<T, T, bool> isChanged, Action onAbort = null)
        {
            _origin = origin;
            _read = read;
            _isChanged = isChanged;
            _onAbort = onAbort;
        }

        public bool IsRunning => _origin.IsRunning;

        public YuAiBtResult Run(float deltaTime)
        {
            if (!_origin.IsRunning)
            {
                _started = _read();
            }
            else if (_isChanged(_started, _read()))
            {
                _origin.Abort();
                _onAbort?.Invoke();
                return YuAiBtResult.Failure;
            }

            return _origin.Run(deltaTime);
        }

        public void Abort()
        {
            _origin.Abort();
        }
    }
}
