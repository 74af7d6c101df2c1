/*
 * Helpers for thread pool sizing and for getting a scheduler that runs tasks on the calling
 * thread's synchronization context. They install a WinForms context when the thread has none.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SysaLix.EVSLib.Common
{
    /// <summary>
    /// 任务并行库(TPL)辅助方法
    /// </summary>
    public static class TPLUtils
    {
        /// <summary>
        /// 设置工作线程数：线程池至少保留这么多工作线程，检测任务不必等待线程池扩容
        /// </summary>
        /// <param name="count">工作线程数</param>
        public static void SetWorkerThreadCount(int count)
        {
            // Only the minimum worker count changes; the current minimum of I/O completion threads
            // is read and passed back unchanged.
            ThreadPool.GetMinThreads(out _, out var completionPortThreads);
            ThreadPool.SetMinThreads(count, completionPortThreads);
        }

        /// <summary>
        /// 获取当前线程的SynchronizationContext。在UI线程上调用，得到的是WinForms的同步上下文；
        /// 当前线程还没有时，为其安装一个。
        /// </summary>
        public static SynchronizationContext GetThreadSynchronizationContext()
        {
            if (SynchronizationContext.Current == null)
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            }
            return SynchronizationContext.Current;
        }

        /// <summary>
        /// 获取在当前线程的SynchronizationContext上执行任务的TaskScheduler
        /// </summary>
        public static TaskScheduler GetThreadSynchronizationContextScheduler()
        {
            // Called first because FromCurrentSynchronizationContext throws when the current
            // context is null, so here it always finds one.
            GetThreadSynchronizationContext();
            return TaskScheduler.FromCurrentSynchronizationContext();
        }
    }
}
