/*
 * Counts a randomly chosen duration down to zero. ResetTime draws a value between the minimum and
 * maximum, Tick subtracts elapsed time and clamps at zero, and IsCompleted reports when zero is
 * reached.
 */
using UnityEngine;

namespace Solbetor.Core
{
    [System.Serializable]
    public class TaltaLorRandomCooldown
    {
        [SerializeField] float _minDuration;
        [SerializeField] float _maxDuration;
        [SerializeField] float _current;

        public TaltaLorRandomCooldown(float minDuration, float maxDuration)
        {
            _minDuration = minDuration;
            _maxDuration = maxDuration;
        }

        public bool IsCompleted()
        {
            // A new instance starts at 0, so it reads as completed until ResetTime is called.
            return _current <= 0;
        }

        public void ResetTime()
        {
            _current = Random.Range(_minDuration, _maxDuration);
        }

        public void Tick(float deltaTime)
        {
            _current = Mathf.Max(0, _current - deltaTime);
        }
    }
}
