/*
 * Singleton that logs each success, warning or error message and then hands it to every registered
 * provider whose Mode matches the requested display mode. Register creates providers once per type
 * and keeps them in a list guarded by a lock. Show copies the matching providers under the lock
 * and calls them outside it, so a slow or re-entrant provider does not hold the lock. A provider
 * that throws is logged, and the others still run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SysaLix.Log;

namespace SysaLix.EVSLib.Message
{
    /// <summary>
    /// 消息中心：记录日志，并交给与显示方式对应的已注册提供者显示
    /// </summary>
    public class MessageCenter
    {
        public static MessageCenter Instance { get; } = new MessageCenter();

        private readonly List<IMessageProvider> _providers = new List<IMessageProvider>();

        private MessageCenter()
        {
        }

        /// <summary>
        /// 注册消息提供者，同一类型只注册一次
        /// </summary>
        /// <typeparam name="TProvider">提供者类型</typeparam>
        public void Register<TProvider>() where TProvider : IMessageProvider, new()
        {
            lock (_providers)
            {
                // Duplicates are judged by exact runtime type, so a subclass of an already
                // registered provider type is still added.
                if (_providers.Any(x => x.GetType() == typeof(TProvider)))
                {
                    return;
                }
                _providers.Add(new TProvider());
            }
        }

        /// <summary>
        /// 成功消息
        /// </summary>
        public void Success(string message, MessageMode mode = MessageMode.ToolTip)
        {
            LoggerHelper.Info(message);
            // Logging happens before display, so the message is recorded even when no provider
            // matches the mode or a provider fails.
            Show(MessageType.Success, message, mode);
        }

        /// <summary>
        /// 警告消息
        /// </summary>
        public void Warn(string message, MessageMode mode = MessageMode.ToolTip)
        {
            LoggerHelper.Warn(message);
            Show(MessageType.Warn, message, mode);
        }

        /// <summary>
        /// 错误消息
        /// </summary>
        public void Error(string message, MessageMode mode = MessageMode.ToolTip)
        {
            LoggerHelper.Error(message);
            Show(MessageType.Error, message, mode);
        }

        /// <summary>
        /// Without a provider for the mode the message is only logged.
        /// </summary>
        private void Show(MessageType type, string message, MessageMode mode)
        {
            IMessageProvider[] providers;
            lock (_providers)
            {
                providers = _providers.Where(x => x.Mode == mode).ToArray();
            }
            foreach (var provider in providers)
            {
                try
                {
                    provider.Show(type, message);
                }
                catch (Exception ex)
                {
                    LoggerHelper.Error("显示消息出错:" + message, ex);
                }
            }
        }
    }
}
