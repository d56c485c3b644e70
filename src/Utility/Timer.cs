using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utility
{
    /// <summary>
    /// Calls back every interval seconds, repeatCount times (a negative count repeats until
    /// removed). Suspendable timers run on GlobalConfig.SystemTimeScale, so they stand still while
    /// the level sets it to 0 (paused).
    /// </summary>
    public class Timer
    {
        public enum TimerType
        {
            Normal,
            Suspendable,
        }

        public float interval;
        public Action callBack;
        public TimerType timerType;
        public int repeatCount;
        float elapsed;

        public Timer(float interval, Action callBack, TimerType timerType = TimerType.Normal, int repeatCount = -1)
        {
            this.interval = interval;
            this.callBack = callBack;
            this.timerType = timerType;
            this.repeatCount = repeatCount;
        }

        /// <summary>
        /// Advances by deltaTime; true when the interval has passed this frame.
        /// </summary>
        internal bool Tick(float deltaTime)
        {
            if (timerType == TimerType.Suspendable)
            {
                deltaTime *= GlobalConfig.SystemTimeScale;
            }
            elapsed += deltaTime;
            if (elapsed < interval)
            {
                return false;
            }
            elapsed -= interval;
            if (repeatCount > 0)
            {
                repeatCount--;
            }
            return true;
        }
    }

    /// <summary>
    /// Ticks the timers each frame through StaticUpdater.
    /// </summary>
    public class TimerManager : Singleton<TimerManager>
    {
        List<Timer> timers = new List<Timer>();

        public TimerManager()
        {
            Singleton<StaticUpdater>.Instance.AddRenderUpdateCallBack(Update);
        }

        public Timer AddTimer(float interval, Action callBack, Timer.TimerType timerType = Timer.TimerType.Normal, int repeatCount = -1)
        {
            return AddTimer(new Timer(interval, callBack, timerType, repeatCount));
        }

        public Timer AddTimer(Timer timer)
        {
            if (!timers.Contains(timer))
            {
                timers.Add(timer);
            }
            return timer;
        }

        public void RemoveTimer(Timer timer)
        {
            timers.Remove(timer);
        }

        void Update()
        {
            float deltaTime = Time.deltaTime;
            foreach (Timer timer in timers.ToArray())
            {
                // Skips timers removed by an earlier callback of this frame.
                if (!timers.Contains(timer) || !timer.Tick(deltaTime))
                {
                    continue;
                }
                if (timer.repeatCount == 0)
                {
                    timers.Remove(timer);
                }
                timer.callBack();
            }
        }
    }
}
