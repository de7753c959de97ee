/*
 * Measures a duration on game time for animations.
 */
using UnityEngine;

namespace Renrevel
{
    public class Stopwatch
    {
        private readonly float _start;
        private readonly float _duration;

        public Stopwatch(float duration)
        {
            // Timing starts at construction and uses scaled game time, so a zero time scale also
            // stops progress.
            _start = Time.time;
            _duration = duration;
        }

        public bool Expired { get { return Time.time - _start >= _duration; } }
        /// <summary>
        /// A zero or negative duration reports as complete. For example, a duration of 2 gives 0.25
        /// after 0.5 seconds.
        /// </summary>
        public float Progress { get { return _duration <= 0f ? 1f : Mathf.Clamp01((Time.time - _start) / _duration); } }
    }
}
