/*
 * Measures elapsed time with System.Diagnostics.Stopwatch, either per instance or through one
 * static watch.
 */
using System;

namespace EvroLor.Utils.Data.Tools
{
    public class StopUhr
    {
        System.Diagnostics.Stopwatch watch;

        /// <summary>
        /// Creates a fresh Stopwatch on each call. StopWatch must be called after this, or watch is
        /// still null.
        /// </summary>
        public void StartWatch()
        {            
            watch = new System.Diagnostics.Stopwatch();
            watch.Start();
        }

        public TimeSpan StopWatch()
        {

            watch.Stop();

            // Get the elapsed time as a TimeSpan value.
            return watch.Elapsed;

        }
    }

    /// <summary>
    /// All callers share one static watch, so a Start from any caller restarts timing for everyone.
    /// </summary>
    public static class StopUhrStatic
    {
        static System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();

        public static void Start()
        {
            watch = new System.Diagnostics.Stopwatch();
            watch.Start();
        }

        public static TimeSpan StopWatch()
        {
            watch.Stop();

           return watch.Elapsed;
        }
    }
}
