/*
 * Wraps a DispatcherTimer that calls OnExpire on each tick of a fixed millisecond interval. Start
 * runs it until Stop; Start(int) also stops it on the first tick after that many milliseconds have
 * passed since starting.
 */
using System;

using System.Windows;
using System.Windows.Browser;
using System.Windows.Threading;

namespace CALTADEX.GUI
{
    public class TimerEx
    {
        DispatcherTimer _Timer;
        Action OnExpire;
        TimeSpan Period;
        public DateTime StartTime;
        public TimerEx(int Period, Action OnExpire)
        {
            _Timer = new DispatcherTimer();
            _Timer.Interval = TimeSpan.FromMilliseconds(Period);
            _Timer.Tick += new EventHandler(OnTimer);
            this.OnExpire = OnExpire;

        }
        public bool IsEnabled { get { return _Timer.IsEnabled; } }

        /// <summary>
        /// The callback runs before the limit check, so the stopping tick still calls it: interval
        /// 100 with Start(250) calls OnExpire near 100, 200 and 300 ms, then stops.
        /// </summary>
        void OnTimer(object Источник, EventArgs Event)
        {
            OnExpire();

            if (Period != TimeSpan.Zero)
            {
                if (DateTime.Now - StartTime > Period)
                {
                    Stop();
                }
            }
        }
        public void Start()
        {
            Period = TimeSpan.Zero;
            StartTime = DateTime.Now;
            _Timer.Start();
        }
        /// <summary>
        /// Start(0) behaves like Start(), since a zero Period turns the limit off.
        /// </summary>
        public void Start(int Period)
        {
            this.Period = TimeSpan.FromMilliseconds(Period);
            StartTime = DateTime.Now;
            _Timer.Start();
        }
        public void Stop()
        {
            _Timer.Stop();
        }
    }
}
