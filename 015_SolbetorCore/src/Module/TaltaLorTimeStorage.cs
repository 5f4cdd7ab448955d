/*
 * Keeps a game clock as a total second count and recomputes day, hour, minute and second after
 * every change. Change sets the count and raises OnIntChanged. Increase adds to the count, clamps
 * it at zero, and raises OnIntIncrease and then OnIntChanged. The length of a day comes from the
 * hoursPerDay passed to the constructor.
 */
namespace Solbetor.Core.Module
{
    using UnityEngine;
    
    public sealed class TaltaLorTimeStorage : ITaltaLorTimeStorage
    {
        private int _timeStamp;
        private int _day;
        private int _hour;
        private int _minute;
        private int _second;

        /// <summary>
        /// Seconds in one game day, equal to hoursPerDay times 3600; with the default 24 hours that
        /// is 86400.
        /// </summary>
        private readonly int _secondsPerDay;

        public event TaltaLorIntChangedDelegate OnIntChanged;
        public event TaltaLorIntIncreaseDelegate OnIntIncrease;

        public int TimeStamp => _timeStamp;
        public int Day => _day;
        public int Hour => _hour;
        public int Minute => _minute;
        public int Second => _second;

        public TaltaLorTimeStorage(int initialSeconds = 0, int hoursPerDay = 24)
        {
            if (initialSeconds < 0)
            {
                throw new System.ArgumentOutOfRangeException(nameof(initialSeconds));
            }

            this._secondsPerDay = hoursPerDay * 60 * 60;
            
            // Going through Change fills the derived fields. The OnIntChanged it raises has no
            // handlers yet, because nothing can subscribe before construction ends.
            Change(initialSeconds);
        }

        public void Increase(in int seconds)
        {
            // A zero step returns early, so neither event fires.
            if (seconds == 0)
            {
                return;
            }
            
            var prev = _timeStamp;
            _timeStamp += seconds;
            // A negative step can push the count below zero, and the clamp keeps it at 0: 100 plus
            // -250 gives 0 rather than -150.
            _timeStamp = Mathf.Max(_timeStamp, 0);
                
            UpdateTimeFields();
            
            this.OnIntIncrease?.Invoke(_timeStamp, seconds);
            this.OnIntChanged?.Invoke(_timeStamp, prev);
        }

        public void Change(in int seconds)
        {
            if (seconds < 0)
            {
                throw new System.ArgumentOutOfRangeException(nameof(seconds));
            }

            var prev = _timeStamp;
            _timeStamp = seconds;
            
            UpdateTimeFields();
            
            this.OnIntChanged?.Invoke(_timeStamp, prev);
        }

        private void UpdateTimeFields()
        {
            int totalSeconds = _timeStamp;

            // Days are one-based. With 24-hour days, seconds 0 to 86399 are day 1, and 90061 gives
            // day 2 with remainder 3661, which is 01:01:01.
            this._day = totalSeconds / this._secondsPerDay + 1;

            int remainingSeconds = totalSeconds % this._secondsPerDay;

            this._hour = remainingSeconds / 3600;
            this._minute = (remainingSeconds % 3600) / 60;
            this._second = remainingSeconds % 60;
        }

        public override string ToString()
        {
            // Pads the day to three digits and each time part to two, for example "002 ->
            // 01:01:01".
            return $"{_day:000} -> {_hour:00}:{_minute:00}:{_second:00}";
        }

        /// <summary>
        /// The explicit interface members forward to the public methods, which run the same checks
        /// and raise the same events.
        /// </summary>
        void ITaltaLorTimeStorage.Increase(in int seconds)
        {
            Increase(seconds);
        }

        void ITaltaLorTimeStorage.Change(in int seconds)
        {
            Change(seconds);
        }
    }

    public interface ITaltaLorTimeStorage
    {
        event TaltaLorIntChangedDelegate OnIntChanged;
        event TaltaLorIntIncreaseDelegate OnIntIncrease;

        int TimeStamp { get; }
        int Day { get; }
        int Hour { get; }
        int Minute { get; }
        int Second { get; }

        void Increase(in int seconds);
        void Change(in int seconds);
    }
}
