/*
 * Gathers every IOutput registered in the plugin container and subscribes each one's three
 * handlers to object detection, CCD detection and algorithm tool notifications. The subscriptions
 * are recorded in a shared list.
 */
using System.Collections.Generic;
using SysaLix.EVSCore.Notification;
using SysaLix.EVSCore.Notification.Data;
using SysaLix.EVSCore.Output;
using SysaLix.Log;
using SysaLix.PluginCore;

namespace SysaLix.EVSLib.Output
{
    /// <summary>
    /// 输出管理：收集插件容器中的输出(IOutput)，并让它们接收检测和算法工具事件
    /// </summary>
    public static class OutputManager
    {
        private static readonly List<IOutput> Outputs = new List<IOutput>();

        private static List<EventSubscribeResponse> _eventSubcribes = new List<EventSubscribeResponse>();

        /// <summary>
        /// 初始化输出
        /// </summary>
        public static void Init()
        {
            // Init must run only once, because each call appends the resolved outputs again and
            // subscribes them again.
            Outputs.AddRange(Container.ResolveAll<IOutput>());
            foreach (var output in Outputs)
            {
                // The list is passed by ref so that Subcribe can record each subscription in it.
                EventNotificationCenter.Subcribe<ObjectDetectionEventNotificationData>(output.OnObjectDetectionEventHandler, ref _eventSubcribes, false);
                EventNotificationCenter.Subcribe<CCDDetectionEventNotificationData>(output.OnCCDDetectionEventHandler, ref _eventSubcribes, false);
                EventNotificationCenter.Subcribe<AlgorithmToolEventNotificationData>(output.OnAlgorithmToolEventHandler, ref _eventSubcribes, false);
            }
            LoggerHelper.Info($"输出初始化完成，输出个数:{Outputs.Count}");
        }
    }
}
