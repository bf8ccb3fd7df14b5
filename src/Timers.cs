/*
 * Each Update compares every Timer's due time with Time.time and runs the due ones; the loop walks
 * a copy of the list, so an action may add or clear timers mid-pass. A one-shot timer is removed
 * before its action runs, while a looping one moves its due time on by one interval. The Contains
 * check skips timers that an earlier action in the same pass has cleared.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Timers
{
    /// <summary>
    /// One timer: its delegate runs once after the delay, or every interval when it loops.
    /// </summary>
    public class Timer
    {
        internal Object owner;
        internal float interval;
        internal float nextTime;
        internal bool loop;
        private UnityAction action;

        public Timer(Object owner, float interval, bool loop, UnityAction action)
        {
            this.owner = owner;
            this.interval = interval;
            this.loop = loop;
            this.action = action;
            // Due time is counted from when the timer is made: made at 2.0 with interval 0.5, it
            // is first due at 2.5.
            nextTime = Time.time + interval;
        }

        public UnityAction Delegate()
        {
            return action;
        }
    }

    /// <summary>
    /// Ticks the timers on scaled time; a timer whose owner is destroyed is dropped. It outlives
    /// scene loads, as the timers of the kept UI do.
    /// </summary>
    public class TimersManager : MonoSingleton<TimersManager>
    {
        private readonly List<Timer> timers = new List<Timer>();

        protected override void Init()
        {
            DontDestroyOnLoad(gameObject);
        }

        protected override void UnInit()
        {
        }

        public Timer SetTimer(Object owner, float delay, UnityAction action)
        {
            Timer timer = new Timer(owner, delay, false, action);
            timers.Add(timer);
            return timer;
        }

        public Timer SetLoopableTimer(Object owner, float interval, UnityAction action)
        {
            Timer timer = new Timer(owner, interval, true, action);
            timers.Add(timer);
            return timer;
        }

        public void ClearTimer(UnityAction action)
        {
            // Matches by delegate equality, so every timer set with an equal delegate goes at
            // once.
            timers.RemoveAll(t => t.Delegate() == action);
        }

        private void Update()
        {
            foreach (Timer timer in timers.ToArray())
            {
                // Unity's Object truth test is false once the owner is destroyed, so that timer is
                // dropped without running.
                if (!timer.owner)
                {
                    timers.Remove(timer);
                }
                else if (Time.time >= timer.nextTime && timers.Contains(timer))
                {
                    if (timer.loop)
                    {
                        // The next due time is counted from the scheduled time, not the current
                        // one: due at 3 with interval 1 and checked at 5.5, it becomes due at 4,
                        // so it fires once on each later frame until it catches up.
                        timer.nextTime += timer.interval;
                    }
                    else
                    {
                        timers.Remove(timer);
                    }
                    timer.Delegate()();
                }
            }
        }
    }
}
