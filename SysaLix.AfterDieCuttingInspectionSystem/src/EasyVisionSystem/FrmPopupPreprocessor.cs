/*
 * Edits a working list of image preprocessors in a borderless modal popup. The caller assigns
 * Preprocessors, which clones the items into _preprocessors and fills the checked list row by row.
 * The caller then calls ShowPopup and reads Preprocessors back after an OK DialogResult. Ticking a
 * row flips IsActive, Add builds a preprocessor from the chosen factory entry, Delete drops the
 * selected row, and Preview publishes the current list while the popup stays open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.Notification;
using SysaLix.EVSCore.Preprocessor;
using SysaLix.PluginCore.Plugin;

namespace SysaLix.EasyVisionSystem
{
    /// <summary>
    /// 图像预处理编辑弹出窗：添加、启用/停用、删除预处理器，预览效果(发送PreprocessorPreviewNotification)
    /// </summary>
    public class FrmPopupPreprocessor : XtraForm
    {
        private readonly Control _owner;
        private readonly CheckedListBox _lstPreprocessors;
        /// <summary>
        /// Kept in the same order and count as _lstPreprocessors.Items. ItemCheck and Delete use
        /// one row index for both collections, so every change must touch both.
        /// </summary>
        private List<IPreprocessor> _preprocessors = new List<IPreprocessor>();

        public FrmPopupPreprocessor(Control owner)
        {
            _owner = owner;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;

            _lstPreprocessors = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, DisplayMember = nameof(IPreprocessor.Name) };
            // ItemCheck fires before the box changes, so the new state comes from e.NewValue.
            _lstPreprocessors.ItemCheck += (sender, e) => _preprocessors[e.Index].IsActive = e.NewValue == CheckState.Checked;

            var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            var btnCancel = new SimpleButton { Text = "取消", DialogResult = DialogResult.Cancel };
            var btnOK = new SimpleButton { Text = "确定", DialogResult = DialogResult.OK };
            var btnPreview = new SimpleButton { Name = "btnPreview", Text = "预览" };
            var btnDelete = new SimpleButton { Name = "btnDelete", Text = "删除" };
            btnPreview.Click += (sender, e) => EventNotificationCenter.Publish(new PreprocessorPreviewNotification { Preprocessors = Preprocessors });
            btnDelete.Click += (sender, e) =>
            {
                // SelectedIndex is -1 when no row is selected, so the click does nothing.
                // Otherwise the same index leaves both collections.
                var index = _lstPreprocessors.SelectedIndex;
                if (index < 0) return;
                _preprocessors.RemoveAt(index);
                _lstPreprocessors.Items.RemoveAt(index);
            };
            bar.Controls.AddRange(new Control[] { btnCancel, btnOK, btnPreview, btnDelete });

            // 添加：程序提供的预处理器(可见的)
            var factory = PluginManager.Instance.GetFactory<IAlgorithmControllerFactory>();
            // Only visible entries, ordered by Sequence. The combo items come from this array, so
            // a combo index is also an index into infos.
            var infos = factory.PreprocessorInfos.Where(x => x.Visible).OrderBy(x => x.Sequence).ToArray();
            var addBar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            var cmbPreprocessor = new ComboBoxEdit { Name = "cmbPreprocessor", Width = 150 };
            cmbPreprocessor.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            cmbPreprocessor.Properties.Items.AddRange(infos.Select(x => x.Name).ToArray());
            // With no visible entries the combo has no selection, and Add returns at once.
            cmbPreprocessor.SelectedIndex = infos.Length > 0 ? 0 : -1;
            var btnAdd = new SimpleButton { Name = "btnAdd", Text = "添加" };
            btnAdd.Click += (sender, e) =>
            {
                var index = cmbPreprocessor.SelectedIndex;
                if (index < 0) return;
                var preprocessor = factory.GetPreprocessor(infos[index].Code);
                // The preprocessor is stored before its row exists. When SetItemChecked raises
                // ItemCheck, the handler therefore finds it at the new row's index.
                _preprocessors.Add(preprocessor);
                // Ticked once added: Mono paints a row added ticked as unticked.
                _lstPreprocessors.SetItemChecked(_lstPreprocessors.Items.Add(preprocessor), preprocessor.IsActive);
            };
            addBar.Controls.AddRange(new Control[] { cmbPreprocessor, btnAdd });
            Controls.Add(_lstPreprocessors);
            Controls.Add(bar);
            Controls.Add(addBar);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// 编辑的预处理器。设置时保存各预处理器的副本，取消时原列表不受影响。
        /// </summary>
        public List<IPreprocessor> Preprocessors
        {
            get => _preprocessors.ToList();
            set
            {
                // A null value becomes an empty list. _preprocessors is replaced before the rows
                // are rebuilt, so any ItemCheck raised meanwhile indexes the new list.
                _preprocessors = (value ?? new List<IPreprocessor>()).Select(x => x.Clone()).ToList();
                _lstPreprocessors.Items.Clear();
                foreach (var preprocessor in _preprocessors)
                {
                    _lstPreprocessors.Items.Add(preprocessor, preprocessor.IsActive);
                }
            }
        }

        /// <summary>
        /// 在屏幕位置location以指定大小模态显示，关闭后由DialogResult得到结果
        /// </summary>
        public void ShowPopup(Point location, int width, int height)
        {
            Location = location;
            Size = new Size(width, height);
            // Blocks until the popup closes with OK or Cancel.
            ShowDialog(_owner?.FindForm());
        }
    }
}
