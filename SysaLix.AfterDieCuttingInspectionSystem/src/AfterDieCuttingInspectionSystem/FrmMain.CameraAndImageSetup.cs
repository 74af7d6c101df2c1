using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using SysaLix.AfterDieCuttingInspectionSystem.Setting;
using SysaLix.EasyVisionSystem;
using SysaLix.EVSLib;

namespace SysaLix.AfterDieCuttingInspectionSystem
{
    /// <summary>
    /// 主界面：相机设置与图像设置
    /// </summary>
    public partial class FrmMain
    {
        /// <summary>
        /// 相机设置：打开当前项目各图像处理流程的相机设置，先显示SelectedCcdIndex(从1开始)的CCD
        /// </summary>
        private void ambiCameraSetup_ItemClick(object sender, ItemClickEventArgs e)
        {
            var flows = ProjectManager.CurrentProject.ImageProcessFlows.ToArray();
            if (flows.Length == 0)
            {
                return;
            }

            var tabIndex = flows.Any(x => x.Index == SelectedCcdIndex - 1) ? SelectedCcdIndex - 1 : flows[0].Index;
            // The pages' edits reach the camera, which may write them into its config (HikVision), so the camera holds
            // a copy while the dialog is open and the flow's configs change only on OK.
            foreach (var flow in flows.Where(x => x.Camera?.Config != null))
            {
                flow.Camera.Config = flow.Camera.Config.Clone();
            }
            using (var form = new FrmCameraConfig(tabIndex, flows))
            {
                form.ShowDialog(this);
            }
            // The pages hand their configs to the cameras; each camera takes its first config again.
            InitImageProcessFlow();
        }

        /// <summary>
        /// 图像设置：在一个窗口中同时查看各相机的图像，统一设置曝光和增益
        /// </summary>
        private void biImageSetup_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (var form = new Form
            {
                Text = "图像设置",
                Size = new Size(1000, 800),
                StartPosition = FormStartPosition.CenterParent,
            })
            {
                form.Controls.Add(new UserControl.CameraViewerSet
                {
                    Cameras = SettingManager.DeviceSetting.Cameras,
                    Dock = DockStyle.Fill,
                });
                form.ShowDialog(this);
            }
        }
    }
}
