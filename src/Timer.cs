/*
 * Wraps System.Threading.Timer so that a timer can be created idle and started later with any
 * first delay, while keeping its period.
 */
using System;
using System.Threading;

namespace ZalmeLia
{
    /// <summary>
    /// Calls back on a thread-pool thread every period, the first time after dueTime.
    /// </summary>
    public class Timer : IDisposable
    {
        readonly System.Threading.Timer m_Timer;
        readonly int m_Period;

        public Timer(TimerCallback callback, object state, int dueTime, int period) : this(callback, period, state)
        {
            Start(dueTime);
        }

        public Timer(TimerCallback callback, int period, object state)
        {
            m_Period = period;
            // An infinite due time keeps the callback from running until Start is called.
            m_Timer = new System.Threading.Timer(callback, state, Timeout.Infinite, period);
        }

        public void Start(int dueTime)
        {
            // Calling Start again restarts the countdown from dueTime, and Timeout.Infinite stops
            // the timer.
            m_Timer.Change(dueTime, m_Period);
        }

        public void Dispose()
        {
            m_Timer.Dispose();
        }
    }
}
