/*
 * Handles the main window's menu commands for a new project, editing the current project and
 * global settings. Each handler opens a modal dialog and does nothing unless the dialog returns
 * OK. The project handlers then call ReloadProject, which refreshes everything that depends on the
 * current project. The global-setting handler reapplies only what global settings drive.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using SysaLix.AfterDieCuttingInspectionSystem.Setting;
using SysaLix.AfterDieCuttingInspectionSystem.Tools;
using SysaLix.EasyVisionSystem;
using SysaLix.EasyVisionSystem.AppCode;
using SysaLix.EasyVisionSystem.Notification;
using SysaLix.EVSLib;
using SysaLix.EVSLib.Common;
using SysaLix.EVSLib.Settings;

namespace SysaLix.AfterDieCuttingInspectionSystem
{
    /// <summary>
    /// 主界面：新建/编辑项目与全局设置
    /// </summary>
    public partial class FrmMain
    {
        private void biNewProject_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The using block disposes the modal dialog whether it returns OK or is cancelled.
            using (var frm = new FrmProject(FormActionType.New))
            {
                if (frm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // 新建的项目成为当前项目
                ProjectManager.Load(frm.Project.Name, true);
                // ProjectManager.Load must run first, because ReloadProject reads
                // ProjectManager.CurrentProject and loads the setting from that project's
                // directory.
                ReloadProject();
            }
        }

        private void biEditProject_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (var frm = new FrmProject(FormActionType.Edit))
            {
                // 保存后窗体已重新加载项目
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    ReloadProject();
                }
            }
        }

        private void ambiGlobalSetting_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (var frm = new FrmGlobalSetting())
            {
                if (frm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // 全局设置影响工作线程数、结果的显示颜色和扫码枪的监听
                TPLUtils.SetWorkerThreadCount(AppSetting.Instance.WorkerThreadCount);
                BarCodeManager.Init();
                // Pen width 8 is the outline width GetDetectionResultImage uses for workpiece
                // polygons; result images drawn after this point use the new colours.
                _okPen = new Pen(AppSetting.Instance.Color4OK, 8);
                _ngPen = new Pen(AppSetting.Instance.Color4NG, 8);
                _ngBrush = new SolidBrush(AppSetting.Instance.Color4NG);
            }
        }

        /// <summary>
        /// 项目或设置改变后重新读取项目设置、图像处理流程和工具列表并重新初始化设备
        /// </summary>
        private void ReloadProject()
        {
            // The project setting is read first so that the later steps and
            // GetDetectionResultImage see the new project's workpiece positions.
            // DeviceManager.Init(true) then rebuilds the IO controller, cameras and motion card
            // for that project.
            SettingManager.LoadProjectSetting();
            InitImageProcessFlow();
            OnAlgorithmToolAppearanceRefreshHandler(new AlgorithmToolAppearanceRefreshNotificationData());
            DeviceManager.Instance.Init(true);
            BarCodeManager.Init();
            AppendMessage($"当前项目:{ProjectManager.CurrentProject.Name}");
        }
    }
}
