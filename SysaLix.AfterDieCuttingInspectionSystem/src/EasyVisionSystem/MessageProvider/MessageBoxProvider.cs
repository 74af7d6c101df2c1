/*
 * Shows a message as a modal DevExpress message box with one OK button. The icon is picked from
 * the message type, and the box is moved onto the UI thread when Show is called from another
 * thread.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SysaLix.EVSLib.Message;

namespace SysaLix.EasyVisionSystem.MessageProvider
{
    /// <summary>
    /// 以消息框显示消息
    /// </summary>
    public class MessageBoxProvider : IMessageProvider
    {
        public MessageMode Mode => MessageMode.MessageBox;

        public void Show(MessageType type, string message)
        {
            // Any type other than Error or Warn gets the Information icon.
            var icon = type == MessageType.Error ? MessageBoxIcon.Error : type == MessageType.Warn ? MessageBoxIcon.Warning : MessageBoxIcon.Information;
            // The first open form is used only to reach the UI thread and is not passed to the box
            // as its owner; with no form open, the box is shown on the calling thread.
            var owner = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
            Action show = () => XtraMessageBox.Show(message, "提示信息", MessageBoxButtons.OK, icon);
            // Off the UI thread the box is queued with BeginInvoke, so Show returns before the
            // user presses OK; on the UI thread it blocks until then.
            if (owner != null && owner.InvokeRequired)
            {
                owner.BeginInvoke(show);
            }
            else
            {
                show();
            }
        }
    }
}
