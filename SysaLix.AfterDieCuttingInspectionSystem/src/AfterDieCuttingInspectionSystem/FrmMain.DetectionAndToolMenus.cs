/*
 * Connects the ribbon and popup-menu items of the main form to detection, statistics and
 * algorithm-tool actions. Detection items delegate to MainDetectMgr; local-image detection
 * disables the start buttons and restores them in a continuation once the background task ends.
 * Tool actions work on _selectedAlgorithmToolId and the current project's image process flows:
 * copy keeps a clone in _copiedAlgorithmTool, paste clones it again into the selected camera's
 * flow, and add or delete saves the flows and rebuilds the tile list. AddAlgorithmTool builds Ids
 * from camera number plus a two-digit counter, and FindAlgorithmTool searches those Ids across all
 * flows.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraBars;
using SysaLix.AfterDieCuttingInspectionSystem.Setting;
using SysaLix.AfterDieCuttingInspectionSystem.Tools;
using SysaLix.EasyVisionSystem.Notification;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.Notification;
using SysaLix.EVSLib;
using SysaLix.EVSLib.Message;
using SysaLix.EVSLib.Project;
using SysaLix.Log;

namespace SysaLix.AfterDieCuttingInspectionSystem
{
    /// <summary>
    /// 主界面：检测、统计与算法工具的菜单项
    /// </summary>
    public partial class FrmMain
    {
        /// <summary>
        /// 复制的算法工具(粘贴时再克隆一份)
        /// </summary>
        private IAlgorithmTool _copiedAlgorithmTool;

        /// <summary>
        /// 工具列表：右键弹出算法工具菜单，并显示当前项目的算法工具
        /// </summary>
        private void InitAlgorithmToolTiles()
        {
            // Right-click opens the tool menu at the screen cursor only when a tile is selected.
            CurrentTileControl.MouseUp += (sender, e) =>
            {
                if (e.Button == MouseButtons.Right && CurrentTileControl.SelectedItem != null)
                {
                    pmAlgorithmTool.ShowPopup(MousePosition);
                }
            };
            // Builds the initial tile list by calling the refresh handler directly.
            OnAlgorithmToolAppearanceRefreshHandler(new AlgorithmToolAppearanceRefreshNotificationData());
        }

        #region 检测

        private void biStartDetection_ItemClick(object sender, ItemClickEventArgs e)
        {
            MainDetectMgr.Start();
        }

        private void biStopDetection_ItemClick(object sender, ItemClickEventArgs e)
        {
            MainDetectMgr.Stop();
        }

        private void btnDetectLocalImage_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The dialog opens at the previously chosen folder, which is remembered for next time.
            folderBrowserDialog.SelectedPath = _lastPathDetectLocalImage;
            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                _lastPathDetectLocalImage = folderBrowserDialog.SelectedPath;
                // The returned task is not awaited; results and button states are handled in its
                // continuation.
                DetectLocalImages(_lastPathDetectLocalImage);
            }
        }

        /// <summary>
        /// 检测文件夹中的图片，检测期间不能开始检测或再检测本地图片
        /// </summary>
        private Task DetectLocalImages(string folder)
        {
            // Only files directly in the folder whose extension marks them as images are taken.
            var files = Directory.GetFiles(folder).Where(x => x.IsImageFileByExt()).ToArray();
            if (files.Length == 0)
            {
                MessageCenter.Instance.Warn("文件夹中没有图片", MessageMode.ToolTip);
                // An already completed task keeps the return type the same when there is nothing
                // to detect.
                return Task.FromResult(0);
            }

            AppendMessage($"开始检测本地图片:{folder}");
            // Start and local detection stay disabled until the continuation restores the buttons.
            btnDetectLocalImage.Enabled = false;
            biStartDetection.Enabled = false;
            pmbiStartDetection.Enabled = false;
            // The continuation runs on UiTaskScheduler when set, so it can touch controls, and
            // otherwise on the default scheduler.
            return MainDetectMgr.DetectLocalImages(files).ContinueWith(task =>
            {
                AppendMessage(task.IsFaulted ? $"本地图片检测出错:{task.Exception?.InnerException?.Message}" : $"本地图片检测完成，共{task.Result}个物料");
                if (task.IsFaulted)
                {
                    LoggerHelper.Error("本地图片检测出错", task.Exception);
                }
                // Button states are restored through UpdateButtons, given whether the device is
                // online.
                UpdateButtons(!SettingManager.DeviceSetting.IsOffline);
            }, MainDetectMgr.UiTaskScheduler ?? TaskScheduler.Default);
        }

        private void biClearStatisticsInfo_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Counters are reset before the display is refreshed from the same Yield object.
            DeviceManager.Instance.Yield.Reset();
            UpdateStatistics(DeviceManager.Instance.Yield, null);
            AppendMessage("统计信息已清除");
        }

        /// <summary>
        /// 打开当前物料第一个NG工件的NG图片
        /// </summary>
        private void btnViewNgImage_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Picks the smallest 0-based workpiece key flagged NG; DefaultIfEmpty(-1) keeps Min
            // from throwing and a null object also gives -1. With {0: false, 2: true, 5: true} the
            // result is 2.
            var ng = DeviceManager.Instance.DetectingObject?.WorkpieceNgResult.Where(x => x.Value == true).Select(x => x.Key).DefaultIfEmpty(-1).Min() ?? -1;
            if (ng < 0)
            {
                MessageCenter.Instance.Warn("当前物料没有NG工件", MessageMode.ToolTip);
                return;
            }
            // ViewNgImage counts from 1, so key 2 opens workpiece 3.
            ViewNgImage(ng + 1);
        }

        #endregion

        #region 算法工具

        private void biAlgorithmToolAdd_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddAlgorithmTool(sender, EventArgs.Empty);
        }

        private void bbAlgorithmToolEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            SetAlgorithmToolSetting(sender, EventArgs.Empty);
        }

        private void bbAlgorithmToolCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            var tool = GetSelectedAlgorithmTool();
            if (tool == null)
            {
                return;
            }
            // Cloning at copy time keeps later edits to the original out of the copy.
            _copiedAlgorithmTool = (IAlgorithmTool)tool.Clone();
            AppendMessage($"已复制算法工具T{tool.Id}");
        }

        /// <summary>
        /// 粘贴到SelectedCcdIndex的流程
        /// </summary>
        private void bbAlgorithmToolPaste_ItemClick(object sender, ItemClickEventArgs e)
        {
            var flow = ProjectManager.CurrentProject.GetImageProcessFlow(SelectedCcdIndex - 1);
            if (_copiedAlgorithmTool == null || flow == null)
            {
                MessageCenter.Instance.Warn("没有可粘贴的算法工具", MessageMode.ToolTip);
                return;
            }
            // A second clone per paste lets the same copy be pasted repeatedly as separate tools,
            // each given a new Id.
            AddAlgorithmTool(flow, (IAlgorithmTool)_copiedAlgorithmTool.Clone());
        }

        private void bbAlgorithmToolDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            var tool = GetSelectedAlgorithmTool();
            if (tool == null)
            {
                return;
            }
            // The tool was found in one of these flows, so First locates its owner.
            ProjectManager.CurrentProject.ImageProcessFlows.First(x => x.AlgorithmTools.Contains(tool)).AlgorithmTools.Remove(tool);
            // Cleared so the rebuilt list selects nothing.
            _selectedAlgorithmToolId = null;
            ProjectManager.CurrentProject.SaveProcessFlows();
            OnAlgorithmToolAppearanceRefreshHandler(new AlgorithmToolAppearanceRefreshNotificationData());
            AppendMessage($"已删除算法工具T{tool.Id}");
        }

        /// <summary>
        /// 选中的算法工具；未选中时提示用户并返回null
        /// </summary>
        private IAlgorithmTool GetSelectedAlgorithmTool()
        {
            var tool = FindAlgorithmTool(_selectedAlgorithmToolId);
            if (tool == null)
            {
                MessageCenter.Instance.Warn("请先选择算法工具", MessageMode.ToolTip);
            }
            return tool;
        }

        private IAlgorithmTool FindAlgorithmTool(string id)
        {
            // A null or empty Id returns null without searching; otherwise the first tool with
            // that Id in any flow is returned.
            return string.IsNullOrEmpty(id) ? null : ProjectManager.CurrentProject.ImageProcessFlows.SelectMany(x => x.AlgorithmTools).FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// 工具Id为 相机号(从1开始)+两位序号，如CCD1的第一个工具为101；加入后保存项目并选中新工具
        /// </summary>
        private void AddAlgorithmTool(ImageProcessFlowConfig flow, IAlgorithmTool tool)
        {
            // Takes the last two digits of each Id in the flow, the largest plus one; an empty
            // flow gives 1, and Ids 101 and 103 give 4.
            var number = flow.AlgorithmTools.Select(x => x.Id.Substring(x.Id.Length - 2).ParseInt()).DefaultIfEmpty(0).Max() + 1;
            // The flow Index plus one prefixes the padded counter, so flow 0 with counter 4
            // becomes "104".
            tool.Id = $"{flow.Index + 1}{number:D2}";
            // The sequence equals the count before adding, placing the new tool last.
            tool.DisplaySequence = flow.AlgorithmTools.Count;
            flow.AlgorithmTools.Add(tool);
            ProjectManager.CurrentProject.SaveProcessFlows();
            // Set before the refresh so the new tile is the one selected.
            _selectedAlgorithmToolId = tool.Id;
            OnAlgorithmToolAppearanceRefreshHandler(new AlgorithmToolAppearanceRefreshNotificationData());
            AppendMessage($"已添加算法工具T{tool.Id} {tool.Name}");
        }

        private AlgorithmToolInfo SelectAlgorithmToolInfo(AlgorithmToolInfo[] infos)
        {
            using (var form = new Form { Text = "添加算法工具", FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(300, 80), MinimizeBox = false, MaximizeBox = false })
            {
                // DropDownList forbids free text and index 0 is preselected, so OK always maps to
                // a valid entry.
                var list = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Bounds = new Rectangle(12, 12, 276, 24) };
                list.Items.AddRange(infos.Select(x => x.Name).ToArray());
                list.SelectedIndex = 0;
                var ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Bounds = new Rectangle(208, 44, 80, 26) };
                form.Controls.Add(list);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                // The combo items follow the order of infos, so the selected index picks the
                // matching info; closing without OK returns null.
                return form.ShowDialog(this) == DialogResult.OK ? infos[list.SelectedIndex] : null;
            }
        }

        #endregion
    }
}
