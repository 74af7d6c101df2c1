/*
 * Shows a message as a WinForms tooltip near the lower left of the active form, falling back to
 * the first open form. The tooltip is titled by message type and hides after Duration
 * milliseconds. One ToolTip instance is reused for every message, so each call overwrites the
 * shared title before showing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SysaLix.EVSLib.Message;

namespace SysaLix.EasyVisionSystem.MessageProvider
{
    /// <summary>
    /// 在当前窗口底部以提示框显示消息，数秒后自动消失
    /// </summary>
    public class MessageDevToolTipProvider : IMessageProvider
    {
        /// <summary>
        /// Milliseconds the tip stays visible, so 3000 means three seconds.
        /// </summary>
        private const int Duration = 3000;

        private readonly ToolTip _toolTip = new ToolTip();

        public MessageMode Mode => MessageMode.ToolTip;

        public void Show(MessageType type, string message)
        {
            var form = Form.ActiveForm ?? (Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null);
            // With no form open there is nothing to anchor the tip to, so the message is dropped
            // without notice.
            if (form == null)
            {
                return;
            }
            Action show = () =>
            {
                // Any type other than Error or Warn is titled as success.
                _toolTip.ToolTipTitle = type == MessageType.Error ? "错误" : type == MessageType.Warn ? "警告" : "成功";
                // The anchor is 10 px from the left and 60 px above the bottom of the client area;
                // for example, a client height of 600 puts the tip at y = 540.
                _toolTip.Show(message, form, new Point(10, form.ClientSize.Height - 60), Duration);
            };
            if (form.InvokeRequired)
            {
                form.BeginInvoke(show);
            }
            else
            {
                show();
            }
        }
    }
}
