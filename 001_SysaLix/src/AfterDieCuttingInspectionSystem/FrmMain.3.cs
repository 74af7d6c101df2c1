using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SysaLix.AfterDieCuttingInspectionSystem.Tools;
using SysaLix.EasyVisionSystem.Notification;
using SysaLix.EVSLib.Message;

namespace SysaLix.AfterDieCuttingInspectionSystem
{
    /// <summary>
    /// 主界面：算法工具与NG图片
    /// </summary>
    public partial class FrmMain
    {
        private void AddAlgorithmTool(object sender, EventArgs e)
        {
            MessageCenter.Instance.Warn("当前项目的图像处理流程没有可添加的算法工具", MessageMode.ToolTip);
        }

        private void SetAlgorithmToolSetting(object sender, EventArgs e)
        {
            MessageCenter.Instance.Warn("请先选择算法工具", MessageMode.ToolTip);
        }

        private void OnAlgorithmToolAppearanceRefreshHandler(AlgorithmToolAppearanceRefreshNotificationData obj)
        {
            CurrentTileControl?.Invalidate();
        }

        private void OnAlgorithmToolShowModalHandler(AlgorithmToolShowModalEventNotificationData obj)
        {
            Activate();
        }

        /// <summary>
        /// 打开当前检测对象第index个(从1开始)工件的NG图片
        /// </summary>
        private void ViewNgImage(int index)
        {
            var detectionObject = DeviceManager.Instance.DetectingObject;
            var path = detectionObject == null ? null : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NgImages", $"{detectionObject.Sequence}_{index}.png");
            if (path == null || !File.Exists(path))
            {
                MessageCenter.Instance.Warn("没有找到该工件的NG图片", MessageMode.ToolTip);
                return;
            }
            var form = new Form { Text = Path.GetFileName(path), Size = new Size(800, 600), StartPosition = FormStartPosition.CenterParent };
            form.Controls.Add(new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, Image = Image.FromFile(path) });
            form.Show(this);
        }
    }
}
