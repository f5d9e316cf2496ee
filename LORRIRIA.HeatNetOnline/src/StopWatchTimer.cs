/*
 * Measures elapsed time with the Windows high-resolution performance counter through Kernel32, or
 * with DateTime.Now ticks when QueryPerformanceFrequency fails; the constructor makes this choice
 * once. Start samples the start stamp and Stop samples the end stamp. Seconds divides their
 * difference by the counts-per-second frequency, and while running it resamples the end first so
 * the value grows live.
 */
using System;
using System.Runtime.InteropServices;

namespace LORRIRIA.HeatNetOnline
{
    public class StopWatchTimer
    {
        // Fields
        private long m_startTime;
        private long m_stopTime;
        /// <summary>
        /// Holds the counts per second of the chosen clock; with the DateTime fallback this is
        /// TimeSpan.TicksPerSecond, which is 10,000,000.
        /// </summary>
        private double m_frequency;
        private TimingMethod m_method = TimingMethod.PerformanceCounter;
        private bool m_running = false;

        // Methods
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(out long lpFrequency);

        public StopWatchTimer()
        {
            this.m_startTime = 0L;
            this.m_stopTime = 0L;
            long frequency;
            if (QueryPerformanceFrequency(out frequency))
            {
                this.m_method = TimingMethod.PerformanceCounter;
                this.m_frequency = frequency;
            }
            else
            {
                this.m_method = TimingMethod.DateTimeTicks;
                this.m_frequency = TimeSpan.TicksPerSecond;
            }
        }

        /// <summary>
        /// Refreshes only the stop stamp; the start stamp changes only in Start.
        /// </summary>
        private void Update()
        {
            if (this.m_method == TimingMethod.DateTimeTicks)
            {
                this.m_stopTime = DateTime.Now.Ticks;
            }
            else
            {
                QueryPerformanceCounter(out this.m_stopTime);
            }
        }

        /// <summary>
        /// Works the same as Start: the watch is left running and measures from now.
        /// </summary>
        public void Reset()
        {
            this.Start();
        }

        public void Start()
        {
            this.m_running = true;
            if (this.m_method == TimingMethod.DateTimeTicks)
            {
                this.m_startTime = DateTime.Now.Ticks;
            }
            else
            {
                QueryPerformanceCounter(out this.m_startTime);
            }
        }

        /// <summary>
        /// The end is sampled before running is cleared, so Seconds afterwards returns this fixed
        /// interval.
        /// </summary>
        public void Stop()
        {
            this.Update();
            this.m_running = false;
        }

        // Properties
        public double MilliSeconds
        {
            get
            {
                return (1000.0 * this.Seconds);
            }
        }

        public bool Running
        {
            get
            {
                return this.m_running;
            }
            set
            {
                // Setting true restarts the interval even when the watch is already running.
                if (value)
                {
                    this.Start();
                }
                else
                {
                    this.Stop();
                }
            }
        }

        public double Seconds
        {
            get
            {
                if (this.m_running)
                {
                    this.Update();
                }
                // For example, 25,000,000 ticks at 10,000,000 per second gives 2.5. Before the
                // first Start both stamps are zero, which gives 0.
                return ((this.m_stopTime - this.m_startTime) / this.m_frequency);
            }
        }

        public enum TimingMethod : byte
        {
            PerformanceCounter = 0,
            DateTimeTicks = 1
        }
    }
}
