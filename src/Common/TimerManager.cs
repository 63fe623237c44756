using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// One pending call of TimerManager: fires every Interval seconds until it has fired
    /// RepeatCount times or is removed.
    /// </summary>
    public class Timer
    {
        public float Interval;
        public int RepeatCount;
        public Action Callback;

        internal float Elapsed;
        internal int FiredCount;
        internal bool Removed;
    }

    /// <summary>
    /// Frame-driven timers, ticked by GameDefine.Update once a frame. A timer fires its callback
    /// each time its interval has passed; after repeatCount firings (1 by default) it is dropped.
    /// Remove may be called at any time, also from inside a callback.
    /// </summary>
    public static class TimerManager
    {
        private static readonly List<Timer> timers = new List<Timer>();

        public static Timer AddTimerReturn(float interval, Action callback, int repeatCount = 1)
        {
            Timer timer = new Timer();
            timer.Interval = interval;
            timer.Callback = callback;
            timer.RepeatCount = repeatCount < 1 ? 1 : repeatCount;
            timers.Add(timer);
            return timer;
        }

        public static void Remove(Timer timer)
        {
            if (timer == null)
            {
                return;
            }
            timer.Removed = true;
            timers.Remove(timer);
        }

        public static void Update()
        {
            if (timers.Count == 0)
            {
                return;
            }

            float deltaTime = Time.deltaTime;
            // A copy, so callbacks may add or remove timers.
            Timer[] current = timers.ToArray();
            for (int i = 0; i < current.Length; i++)
            {
                Timer timer = current[i];
                if (timer.Removed)
                {
                    continue;
                }

                timer.Elapsed += deltaTime;
                if (timer.Elapsed < timer.Interval)
                {
                    continue;
                }

                timer.Elapsed -= timer.Interval;
                timer.FiredCount++;
                if (timer.FiredCount >= timer.RepeatCount)
                {
                    Remove(timer);
                }

                if (timer.Callback != null)
                {
                    try
                    {
                        timer.Callback();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }
}
