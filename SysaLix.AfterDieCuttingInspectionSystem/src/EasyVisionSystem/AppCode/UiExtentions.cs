using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using SysaLix.Log;

namespace SysaLix.EasyVisionSystem.AppCode
{
    public static class UiExtentions
    {
        /// <summary>
        /// 在后台线程执行action，同时显示模态的等待窗口，action结束或超时后关闭
        /// </summary>
        /// <param name="action">后台执行的操作</param>
        /// <param name="owner">等待窗口的所有者</param>
        /// <param name="caption">等待窗口显示的文字</param>
        /// <param name="timeout">超时(毫秒)，-1为不限</param>
        public static void ShowWaiting(Action action, Form owner, string caption, int timeout)
        {
            using (var form = new FrmWaiting())
            {
                form.Controls[0].Text = caption;
                form.StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
                var task = Task.Run(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        LoggerHelper.Error(caption + "出错", ex);
                    }
                });
                // The window closes once the action ends or the timeout passes, whichever comes
                // first; the action keeps running after a timeout.
                form.Shown += (sender, e) => Task.WhenAny(task, Task.Delay(timeout))
                    .ContinueWith(t => form.BeginInvoke(new Action(form.Close)));
                form.ShowDialog(owner);
            }
        }
    }
}
