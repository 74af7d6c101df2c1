/*
 * Edits light channel settings in a grid bound to a BindingList of copies, so the caller's array
 * is untouched until GetConfigData hands the edited list back. InitFormData replaces the list and
 * rebinds the grid; GetConfigData commits any pending cell edit before reading.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using SysaLix.EVSCore.Light;

namespace SysaLix.EasyVisionSystem.UserControls
{
    /// <summary>
    /// 光源设置编辑：每行一个光源通道(通道、亮度、延时、持续时间、常亮)
    /// </summary>
    public class LightingControl : System.Windows.Forms.UserControl
    {
        private readonly DataGridView _grid;
        /// <summary>
        /// Starts empty, so GetConfigData before InitFormData returns an empty array.
        /// </summary>
        private BindingList<LightSetting> _settings = new BindingList<LightSetting>();

        public LightingControl()
        {
            // Rows added or deleted in the grid are added to or removed from the bound list.
            _grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AutoGenerateColumns = false,
                AllowUserToAddRows = true,
                AllowUserToDeleteRows = true,
                RowHeadersWidth = 24,
            };
            _grid.Columns.AddRange(
                new DataGridViewTextBoxColumn { DataPropertyName = nameof(LightSetting.Channel), HeaderText = "通道", Width = 50 },
                new DataGridViewTextBoxColumn { DataPropertyName = nameof(LightSetting.Brightness), HeaderText = "亮度", Width = 60 },
                new DataGridViewTextBoxColumn { DataPropertyName = nameof(LightSetting.Delay), HeaderText = "延时", Width = 60 },
                new DataGridViewTextBoxColumn { DataPropertyName = nameof(LightSetting.Duration), HeaderText = "持续时间", Width = 70 },
                new DataGridViewCheckBoxColumn { DataPropertyName = nameof(LightSetting.KeepOnLighting), HeaderText = "常亮", Width = 50 });
            Controls.Add(_grid);
        }

        /// <summary>
        /// 显示光源设置。编辑的是副本，GetConfigData取回编辑结果。
        /// </summary>
        public void InitFormData(LightSetting[] lightSettings)
        {
            // A null array gives an empty list; each entry is copied field by field so grid edits
            // never reach the objects passed in.
            _settings = new BindingList<LightSetting>((lightSettings ?? new LightSetting[0]).Select(x => new LightSetting
            {
                Channel = x.Channel,
                Brightness = x.Brightness,
                Delay = x.Delay,
                Duration = x.Duration,
                KeepOnLighting = x.KeepOnLighting,
            }).ToList());
            _grid.DataSource = _settings;
        }

        public LightSetting[] GetConfigData()
        {
            // Commits the cell still being edited; without it that value would be missing from the
            // result.
            _grid.EndEdit();
            // The array holds the same objects the grid is bound to, so later grid edits still
            // change them.
            return _settings.ToArray();
        }
    }
}
