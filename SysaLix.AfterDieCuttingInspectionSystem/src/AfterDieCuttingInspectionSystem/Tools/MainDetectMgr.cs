using System;
using System.Threading;
using System.Threading.Tasks;
using SysaLix.Log;

namespace SysaLix.AfterDieCuttingInspectionSystem.Tools
{
    /// <summary>
    /// 主检测管理：开始/停止检测。开始/停止前后的事件在UI线程上触发。
    /// </summary>
    public static partial class MainDetectMgr
    {
        private static SynchronizationContext _uiContext;

        /// <summary>
        /// 主运行线程(UI线程)的TaskScheduler
        /// </summary>
        public static TaskScheduler UiTaskScheduler { get; private set; }

        /// <summary>
        /// 是否已开始检测
        /// </summary>
        public static bool IsStarted { get; private set; }

        public static event EventHandler BeforeDetectionStartHandler;

        public static event EventHandler AfterDetectionStartHandler;

        public static event EventHandler BeforeDetectionStopHandler;

        public static event EventHandler AfterDetectionStopHandler;

        /// <summary>
        /// 设置主运行线程(UI线程)的SynchronizationContext和TaskScheduler
        /// </summary>
        public static void SetUiThreadSynchronizationContext(SynchronizationContext context, TaskScheduler scheduler)
        {
            _uiContext = context;
            UiTaskScheduler = scheduler;
        }

        /// <summary>
        /// 开始检测，已开始时不做任何事
        /// </summary>
        public static void Start()
        {
            if (IsStarted)
            {
                return;
            }

            Raise(BeforeDetectionStartHandler);
            NewRun();
            IsStarted = true;
            StartCameraLoop();
            LoggerHelper.Info("开始检测");
            Raise(AfterDetectionStartHandler);
        }

        /// <summary>
        /// 停止检测，未开始时不做任何事
        /// </summary>
        public static void Stop()
        {
            if (!IsStarted)
            {
                return;
            }

            Raise(BeforeDetectionStopHandler);
            IsStarted = false;
            StopCameraLoop();
            LoggerHelper.Info("停止检测");
            Raise(AfterDetectionStopHandler);
        }

        /// <summary>
        /// Runs the handlers through the UI context and waits for them, so the UI is updated before
        /// the state changes. Without a context they run on the calling thread.
        /// </summary>
        private static void Raise(EventHandler handler)
        {
            if (handler == null)
            {
                return;
            }

            if (_uiContext == null)
            {
                handler(null, EventArgs.Empty);
            }
            else
            {
                _uiContext.Send(_ => handler(null, EventArgs.Empty), null);
            }
        }
    }
}
