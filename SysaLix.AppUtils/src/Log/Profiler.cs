/*
 * Measures wall-clock time from construction: GetTotalElapsedTime keeps growing until Stop is
 * called and stays fixed after it.
 */
using System.Diagnostics;

namespace SysaLix.Log
{
    /// <summary>
    /// 耗时统计：创建时开始计时
    /// </summary>
    public class Profiler
    {
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();

        public void Stop()
        {
            _stopwatch.Stop();
        }

        /// <summary>
        /// 总耗时(ms)
        /// </summary>
        public double GetTotalElapsedTime()
        {
            return _stopwatch.Elapsed.TotalMilliseconds;
        }
    }
}
