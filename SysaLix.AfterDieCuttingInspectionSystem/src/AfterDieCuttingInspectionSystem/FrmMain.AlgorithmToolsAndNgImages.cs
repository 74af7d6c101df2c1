/*
 * Adds, edits and lists the algorithm tools of the current project's image process flows, and
 * opens NG images of the inspected workpieces. Adding picks a visible tool type from the plugin
 * factory and passes a new instance to AddAlgorithmTool(flow, tool), which numbers it, saves the
 * flows and reselects it. Editing is indirect: SetAlgorithmToolSetting sends a notification
 * carrying only the selected Id, and OnAlgorithmToolShowModalHandler looks the tool up again,
 * edits its inputs, saves and publishes a refresh. The tile list and _selectedAlgorithmToolId are
 * shared with the menu handlers, so a refresh has to follow every change to the flows.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SysaLix.AfterDieCuttingInspectionSystem.Tools;
using SysaLix.EasyVisionSystem.Notification;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.Notification;
using SysaLix.EVSCore.Common.Property;
using SysaLix.EVSLib;
using SysaLix.EVSLib.Message;
using SysaLix.PluginCore.Plugin;

namespace SysaLix.AfterDieCuttingInspectionSystem
{
    /// <summary>
    /// 主界面：算法工具与NG图片
    /// </summary>
    public partial class FrmMain
    {
        /// <summary>
        /// 给选中的相机(SelectedCcdIndex，从1开始)的图像处理流程添加算法工具；有多种工具时先选择工具
        /// </summary>
        private void AddAlgorithmTool(object sender, EventArgs e)
        {
            // SelectedCcdIndex is 1-based while flows are fetched by 0-based index, so CCD2 maps
            // to flow 1.
            var flow = ProjectManager.CurrentProject.GetImageProcessFlow(SelectedCcdIndex - 1);
            // Only tool types marked Visible are offered; with none the user is warned and nothing
            // is added.
            var infos = PluginManager.Instance.GetFactory<IAlgorithmControllerFactory>().AlgorithmToolInfos.Where(x => x.Visible).ToArray();
            if (flow == null || infos.Length == 0)
            {
                MessageCenter.Instance.Warn("当前项目的图像处理流程没有可添加的算法工具", MessageMode.ToolTip);
                return;
            }

            // With exactly one type the chooser is skipped; the chooser returns null when closed
            // without OK.
            var info = infos.Length == 1 ? infos[0] : SelectAlgorithmToolInfo(infos);
            if (info == null)
            {
                return;
            }
            // The factory builds a fresh tool from the type code; its Id is assigned later by
            // AddAlgorithmTool.
            var tool = PluginManager.Instance.GetFactory<IAlgorithmControllerFactory>().GetAlgorithm(info.Code);
            AddAlgorithmTool(flow, tool);
        }

        private void SetAlgorithmToolSetting(object sender, EventArgs e)
        {
            // GetSelectedAlgorithmTool has already warned the user when nothing is selected.
            if (GetSelectedAlgorithmTool() == null)
            {
                return;
            }
            // Only the Id travels in the notification, so the handler works on whatever tool has
            // that Id when it runs.
            EventNotificationCenter.Send(new AlgorithmToolShowModalEventNotificationData { AlgorithmToolId = _selectedAlgorithmToolId });
        }

        /// <summary>
        /// 按当前项目各流程的算法工具重建工具列表，工具显示其最近一次检测的OK/NG
        /// </summary>
        private void OnAlgorithmToolAppearanceRefreshHandler(AlgorithmToolAppearanceRefreshNotificationData obj)
        {
            // Only the first group of the current tile control is rebuilt.
            var group = CurrentTileControl.Groups[0];
            // The Id is read before the items are cleared so the matching new tile can be selected
            // again.
            var selectedId = _selectedAlgorithmToolId;
            group.Items.Clear();
            // Tools come flow by flow in Index order, then in list order, so CCD1 tools precede
            // CCD2 tools.
            foreach (var tool in ProjectManager.CurrentProject.ImageProcessFlows.OrderBy(x => x.Index).SelectMany(x => x.AlgorithmTools))
            {
                // A finished NG tool 101 named Blob shows "T101 Blob NG"; a tool not yet finished
                // shows no state.
                var state = tool.IsFinished ? (tool.IsNg ? " NG" : " OK") : "";
                // Tag keeps the tool Id so a tile can be mapped back to its tool.
                var item = new DevExpress.XtraEditors.TileItem { Name = "T" + tool.Id, Tag = tool.Id, Text = $"T{tool.Id} {tool.Name}{state}" };
                group.Items.Add(item);
                // When the Id is null or no longer exists, no tile is selected.
                if (tool.Id == selectedId)
                {
                    CurrentTileControl.SelectedItem = item;
                }
            }
        }

        /// <summary>
        /// 以模态窗口编辑算法工具的输入属性，确定后保存项目；超出最小值/最大值的输入不保存
        /// </summary>
        private void OnAlgorithmToolShowModalHandler(AlgorithmToolShowModalEventNotificationData obj)
        {
            // The tool may have been removed since the notification was sent; then nothing is
            // shown.
            var tool = FindAlgorithmTool(obj.AlgorithmToolId);
            if (tool == null)
            {
                return;
            }

            using (var form = new Form { Text = $"T{tool.Id} {tool.Name}", FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false })
            {
                // Labels, text boxes and the write-back loop all share index i into this one
                // array.
                var properties = tool.InputProperties.Values.ToArray();
                var boxes = new TextBox[properties.Length];
                for (int i = 0; i < properties.Length; i++)
                {
                    // Rows are 30 px apart and labels sit 3 px lower than their boxes; with 3
                    // properties the OK button lands at y 110 and the client height is 146.
                    form.Controls.Add(new Label { Text = properties[i].Property.Name, Bounds = new Rectangle(12, 15 + i * 30, 130, 22) });
                    boxes[i] = new TextBox { Text = Convert.ToString(properties[i].Value), Bounds = new Rectangle(150, 12 + i * 30, 150, 22) };
                    form.Controls.Add(boxes[i]);
                }
                var ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Bounds = new Rectangle(130, 20 + properties.Length * 30, 80, 26) };
                var cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(220, 20 + properties.Length * 30, 80, 26) };
                form.Controls.Add(ok);
                form.Controls.Add(cancel);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                form.ClientSize = new Size(316, 56 + properties.Length * 30);
                // Cancel or closing the window leaves every property as it was and skips the save.
                if (form.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                for (int i = 0; i < properties.Length; i++)
                {
                    var property = properties[i].Property;
                    // Text that fails to parse keeps the old value.
                    var value = ParsePropertyValue(property.ValueType, boxes[i].Text, properties[i].Value);
                    // Bounds are checked only for Int, Double and Float; Boolean and text values
                    // are stored unchecked.
                    var numeric = property.ValueType == PropertyValueType.Int || property.ValueType == PropertyValueType.Double || property.ValueType == PropertyValueType.Float;
                    // A null bound leaves that side open; with bounds 0 to 255, an entry of 300 is
                    // warned about and kept at its old value while the other properties are still
                    // applied.
                    if (numeric && ((property.MinValue != null && Convert.ToDouble(value) < Convert.ToDouble(property.MinValue))
                            || (property.MaxValue != null && Convert.ToDouble(value) > Convert.ToDouble(property.MaxValue))))
                    {
                        MessageCenter.Instance.Warn($"{property.Name}超出范围({property.MinValue}~{property.MaxValue})，未修改", MessageMode.ToolTip);
                        continue;
                    }
                    properties[i].Value = value;
                }
            }
            // Once OK is pressed the flows are saved and a refresh published even if every entry
            // was rejected.
            ProjectManager.CurrentProject.SaveProcessFlows();
            EventNotificationCenter.Publish(new AlgorithmToolAppearanceRefreshNotificationData());
        }

        /// <summary>
        /// 打开当前检测对象第index个(从1开始)工件的NG图片
        /// </summary>
        private void ViewNgImage(int index)
        {
            // With no object under detection there is no path, which falls through to the same
            // warning as a missing image.
            var detectionObject = DeviceManager.Instance.DetectingObject;
            var path = detectionObject == null ? null : MainDetectMgr.GetNgImagePath(detectionObject, index);
            var image = path == null ? null : ImageUtility.LoadImageFromFile(path);
            if (image == null)
            {
                MessageCenter.Instance.Warn("没有找到该工件的NG图片", MessageMode.ToolTip);
                return;
            }
            // The window is modeless and owned by the main form, so several NG images can stay
            // open.
            var form = new Form { Name = "FrmNgImage", Text = $"工件{index} NG图片 - {Path.GetFileName(path)}", Size = new Size(800, 600), StartPosition = FormStartPosition.CenterParent };
            form.Controls.Add(new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, Image = image });
            // The loaded image is disposed only when its window closes.
            form.FormClosed += (s, args) => image.Dispose();
            form.Show(this);
        }

        /// <summary>
        /// Converts the edited text to the property's type with current-culture TryParse, returning
        /// oldValue when parsing fails.
        /// </summary>
        private static object ParsePropertyValue(PropertyValueType type, string text, object oldValue)
        {
            switch (type)
            {
                case PropertyValueType.Int:
                    return int.TryParse(text, out var i) ? i : oldValue;
                case PropertyValueType.Double:
                    return double.TryParse(text, out var d) ? d : oldValue;
                case PropertyValueType.Float:
                    return float.TryParse(text, out var f) ? f : oldValue;
                case PropertyValueType.Boolean:
                    return bool.TryParse(text, out var b) ? b : oldValue;
                // Any type not listed is stored as the raw text.
                default:
                    return text;
            }
        }
    }
}
