// Stand-in for the editors of DevExpress.XtraEditors (DevExpress WinForms), each built on the
// System.Windows.Forms control closest to it. Values set are read back through EditValue/Value/Text,
// and EditValueChanged is raised with the editor as sender.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }

    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    public interface IStyleController
    {
    }

    public interface BaseControl
    {
        IStyleController StyleController { get; set; }
        string ToolTip { get; set; }
    }

    public interface BaseEdit : BaseControl
    {
        object EditValue { get; set; }
    }

    internal static class EditValues
    {
        /// <summary>
        /// Equal values, or numbers (enums included) of the same amount.
        /// </summary>
        public static bool Same(object a, object b)
        {
            if (Equals(a, b))
            {
                return true;
            }
            return IsNumber(a) && IsNumber(b) && Convert.ToDecimal(a) == Convert.ToDecimal(b);
        }

        private static bool IsNumber(object value)
        {
            return value is Enum || value is decimal || (value != null && value.GetType().IsPrimitive && !(value is bool) && !(value is char));
        }
    }

    public class TextEdit : TextBox, BaseEdit
    {
        private object _editValue;
        private bool _setting;

        public TextEdit()
        {
            Properties.Changed = ApplyProperties;
        }

        public RepositoryItemTextEdit Properties { get; } = new RepositoryItemTextEdit();
        public IStyleController StyleController { get; set; }
        public string ToolTip { get; set; }
        public ToolTipIconType ToolTipIconType { get; set; }

        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get => _editValue;
            set
            {
                _setting = true;
                _editValue = value;
                Text = value?.ToString() ?? "";
                _setting = false;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!_setting)
            {
                _editValue = Text;
            }
            base.OnTextChanged(e);
            EditValueChanged?.Invoke(this, e);
        }

        private void ApplyProperties()
        {
            // A Properties.MaxLength of zero means no limit in DevExpress, but this stub turns it
            // into the WinForms default of 32767 characters.
            MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
            PasswordChar = Properties.PasswordChar;
            UseSystemPasswordChar = Properties.UseSystemPasswordChar;
            ReadOnly = Properties.ReadOnly;
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            Multiline = true;
            ScrollBars = ScrollBars.Vertical;
        }
    }

    public class SpinEdit : NumericUpDown, BaseEdit
    {
        private decimal _value;
        private bool _applying;

        public SpinEdit()
        {
            Properties.Changed = ApplyProperties;
            ApplyProperties();
        }

        public RepositoryItemSpinEdit Properties { get; } = new RepositoryItemSpinEdit();
        public IStyleController StyleController { get; set; }
        public string ToolTip { get; set; }
        public ToolTipIconType ToolTipIconType { get; set; }

        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get => Value;
            set => Value = value == null ? 0m : Convert.ToDecimal(value);
        }

        /// <summary>
        /// A value outside the limits is kept to the nearest limit. The value asked for is kept, so
        /// limits set after it (as designers do) still give it.
        /// </summary>
        public new decimal Value
        {
            get => base.Value;
            set
            {
                _value = value;
                ApplyValue();
            }
        }

        private void ApplyProperties()
        {
            var p = Properties;
            var unlimited = p.MinValue == 0 && p.MaxValue == 0;
            _applying = true;
            Minimum = decimal.MinValue;
            Maximum = unlimited ? decimal.MaxValue : Math.Max(p.MinValue, p.MaxValue);
            Minimum = unlimited ? decimal.MinValue : p.MinValue;
            Increment = p.Increment;
            DecimalPlaces = p.IsFloatValue ? 2 : 0;
            ReadOnly = p.ReadOnly;
            _applying = false;
            ApplyValue();
        }

        private void ApplyValue()
        {
            _applying = true;
            base.Value = Math.Max(Minimum, Math.Min(Maximum, _value));
            _applying = false;
        }

        protected override void OnValueChanged(EventArgs e)
        {
            if (!_applying)
            {
                _value = base.Value;
            }
            base.OnValueChanged(e);
            EditValueChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Mono marks the value it shows as not typed and clears the mark on the text change that
        /// follows; a value shown with unchanged text leaves the mark, and the next typed text was
        /// then never parsed. Cleared here, typed text is committed when the value is read or the
        /// editor is left.
        /// </summary>
        protected override void UpdateEditText()
        {
            base.UpdateEditText();
            ChangingText = false;
        }
    }

    public class ComboBoxEdit : ComboBox, BaseEdit
    {
        private object _editValue;
        private bool _setting;

        public ComboBoxEdit()
        {
            Properties = new RepositoryItemComboBox(this);
        }

        public RepositoryItemComboBox Properties { get; }
        public IStyleController StyleController { get; set; }
        public string ToolTip { get; set; }
        public ToolTipIconType ToolTipIconType { get; set; }

        public event EventHandler EditValueChanged;

        /// <summary>
        /// The selected item, or the text when no item is selected. A value not in the list is kept
        /// and shown as text.
        /// </summary>
        public object EditValue
        {
            get => _editValue;
            set
            {
                _setting = true;
                var index = Properties.Items.IndexOf(value);
                SelectedIndex = index;
                if (index < 0)
                {
                    Text = value?.ToString() ?? "";
                }
                _setting = false;
                SetEditValue(value);
            }
        }

        /// <summary>
        /// An index outside the list clears the selection instead of throwing.
        /// </summary>
        public override int SelectedIndex
        {
            get => base.SelectedIndex;
            set
            {
                base.SelectedIndex = value >= 0 && value < Items.Count ? value : -1;
                if (base.SelectedIndex < 0)
                {
                    Text = "";
                }
            }
        }

        private void SetEditValue(object value)
        {
            if (Equals(_editValue, value))
            {
                return;
            }
            _editValue = value;
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (!_setting)
            {
                SetEditValue(SelectedIndex >= 0 ? SelectedItem : null);
            }
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!_setting && SelectedIndex < 0)
            {
                SetEditValue(Text.Length > 0 ? Text : null);
            }
            base.OnTextChanged(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // DisableTextEditor lets the user only pick from the list.
            e.Handled = Properties.TextEditStyle != TextEditStyles.Standard || Properties.ReadOnly;
            base.OnKeyPress(e);
        }
    }

    public class LookUpEdit : ComboBox, BaseEdit
    {
        private object _editValue;
        private bool _setting;

        public LookUpEdit()
        {
            // This stub is a plain drop-down list showing one DisplayMember text per row, whereas
            // DevExpress's LookUpEdit drops down a grid showing the data source's columns.
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties.Changed = Rebuild;
        }

        public RepositoryItemLookUpEdit Properties { get; } = new RepositoryItemLookUpEdit();
        public IStyleController StyleController { get; set; }
        public string ToolTip { get; set; }
        public ToolTipIconType ToolTipIconType { get; set; }

        public event EventHandler EditValueChanged;

        /// <summary>
        /// The ValueMember of the selected row. A value found in no row is kept, with nothing selected.
        /// </summary>
        public object EditValue
        {
            get => _editValue;
            set
            {
                _editValue = value;
                SelectValue();
                // This stub raises the event on every set, even when the value is unchanged;
                // DevExpress raises EditValueChanged only when the value differs.
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void Rebuild()
        {
            _setting = true;
            Items.Clear();
            if (Properties.DataSource is IEnumerable rows)
            {
                foreach (var row in rows)
                {
                    Items.Add(new Row(Member(row, Properties.DisplayMember), Member(row, Properties.ValueMember)));
                }
            }
            _setting = false;
            SelectValue();
        }

        private static object Member(object row, string member)
        {
            if (row == null || string.IsNullOrEmpty(member))
            {
                return row;
            }
            var property = TypeDescriptor.GetProperties(row).Find(member, true);
            return property != null ? property.GetValue(row) : row.GetType().GetField(member)?.GetValue(row);
        }

        private void SelectValue()
        {
            _setting = true;
            var rows = Items.Cast<Row>().ToList();
            SelectedIndex = rows.FindIndex(x => EditValues.Same(x.Value, _editValue));
            _setting = false;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (!_setting && SelectedItem is Row row)
            {
                _editValue = row.Value;
                EditValueChanged?.Invoke(this, e);
            }
            base.OnSelectedIndexChanged(e);
        }

        private class Row
        {
            public Row(object display, object value)
            {
                Display = display;
                Value = value;
            }

            public object Display { get; }
            public object Value { get; }

            public override string ToString()
            {
                return Display?.ToString() ?? "";
            }
        }
    }

    public class CheckEdit : CheckBox, BaseEdit
    {
        public CheckEdit()
        {
            Properties.Changed = () => Text = Properties.Caption;
        }

        public RepositoryItemCheckEdit Properties { get; } = new RepositoryItemCheckEdit();
        public IStyleController StyleController { get; set; }
        public string ToolTip { get; set; }

        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get => Checked;
            set => Checked = value != null && Convert.ToBoolean(value);
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            EditValueChanged?.Invoke(this, e);
        }
    }

    /// <summary>
    /// One radio button per item, laid out in Properties.Columns columns. The selection is kept by
    /// index, because several items may carry the same value.
    /// </summary>
    public class RadioGroup : Panel, BaseEdit
    {
        private object _editValue;
        private int _selectedIndex = -1;
        private bool _building;

        public RadioGroup()
        {
            Properties.Changed = Rebuild;
        }

        public RepositoryItemRadioGroup Properties { get; } = new RepositoryItemRadioGroup();
        public IStyleController StyleController { get; set; }
        public string ToolTip { get; set; }

        public event EventHandler EditValueChanged;
        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get => _selectedIndex;
            set => Select(value, true);
        }

        public object EditValue
        {
            get => _editValue;
            set
            {
                var changed = !Equals(_editValue, value);
                _editValue = value;
                Select(IndexOf(value), false);
                if (changed)
                {
                    EditValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        private int IndexOf(object value)
        {
            var items = Properties.Items;
            for (var i = 0; i < items.Count; i++)
            {
                if (EditValues.Same(items[i].Value, value))
                {
                    return i;
                }
            }
            return -1;
        }

        private void Select(int index, bool takeValue)
        {
            if (index < 0 || index >= Properties.Items.Count)
            {
                index = -1;
            }
            _building = true;
            for (var i = 0; i < Controls.Count; i++)
            {
                ((RadioButton)Controls[i]).Checked = i == index;
            }
            _building = false;
            if (index != _selectedIndex)
            {
                _selectedIndex = index;
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
            var value = index >= 0 ? Properties.Items[index].Value : null;
            if (takeValue && !Equals(_editValue, value))
            {
                _editValue = value;
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void Rebuild()
        {
            Controls.Clear();
            for (var i = 0; i < Properties.Items.Count; i++)
            {
                var index = i;
                var button = new RadioButton { Text = Properties.Items[i].Description, AutoCheck = !Properties.ReadOnly };
                button.CheckedChanged += (sender, args) =>
                {
                    if (!_building && button.Checked)
                    {
                        Select(index, true);
                    }
                };
                Controls.Add(button);
            }
            var found = IndexOf(_editValue);
            Select(found >= 0 ? found : _selectedIndex, false);
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            var count = Controls.Count;
            if (count == 0)
            {
                return;
            }
            var columns = Properties.Columns > 0 ? Math.Min(Properties.Columns, count) : count;
            var rows = (count + columns - 1) / columns;
            var width = ClientSize.Width / columns;
            var height = ClientSize.Height / rows;
            for (var i = 0; i < count; i++)
            {
                Controls[i].SetBounds(i % columns * width, i / columns * height, width, height);
            }
        }
    }

    public class ColorPickEdit : Button, BaseEdit
    {
        private Color _color;

        public RepositoryItemColorPickEdit Properties { get; } = new RepositoryItemColorPickEdit();
        public IStyleController StyleController { get; set; }
        public string ToolTip { get; set; }

        public event EventHandler EditValueChanged;

        public Color Color
        {
            get => _color;
            set
            {
                if (_color == value)
                {
                    return;
                }
                _color = value;
                BackColor = value.IsEmpty ? Color.Empty : Color.FromArgb(255, value);
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public object EditValue
        {
            get => Color;
            set => Color = value is Color color ? color : Color.Empty;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // A click opens the system ColorDialog in this stub, whereas DevExpress's
            // ColorPickEdit drops down its own colour palette.
            using (var dialog = new ColorDialog { Color = Color })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Color = dialog.Color;
                }
            }
        }
    }

    public class PictureEdit : PictureBox, BaseEdit
    {
        public PictureEdit()
        {
            SizeMode = PictureBoxSizeMode.Zoom;
        }

        public RepositoryItemPictureEdit Properties { get; } = new RepositoryItemPictureEdit();
        public IStyleController StyleController { get; set; }
        public string ToolTip { get; set; }

        public object EditValue
        {
            get => Image;
            set => Image = value as Image;
        }
    }

    public class TrackBarControl : TrackBar, BaseEdit
    {
        private int _value;
        private bool _applying;

        public TrackBarControl()
        {
            TickStyle = TickStyle.None;
            Properties.Changed = ApplyProperties;
            ApplyProperties();
            // Mono's TrackBar raises ValueChanged without calling OnValueChanged, so the value is
            // followed through the event.
            ValueChanged += (sender, e) =>
            {
                if (!_applying)
                {
                    _value = base.Value;
                }
                EditValueChanged?.Invoke(this, e);
            };
        }

        public RepositoryItemTrackBar Properties { get; } = new RepositoryItemTrackBar();
        public IStyleController StyleController { get; set; }
        public string ToolTip { get; set; }

        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get => Value;
            set => Value = value == null ? 0 : Convert.ToInt32(value);
        }

        /// <summary>
        /// A value outside the limits is kept to the nearest limit; the value asked for is kept for
        /// limits set after it.
        /// </summary>
        public new int Value
        {
            get => base.Value;
            set
            {
                _value = value;
                ApplyValue();
            }
        }

        private void ApplyProperties()
        {
            var p = Properties;
            var unlimited = p.Minimum == 0 && p.Maximum == 0;
            _applying = true;
            SetRange(unlimited ? int.MinValue / 2 : p.Minimum, unlimited ? int.MaxValue / 2 : Math.Max(p.Minimum, p.Maximum));
            SmallChange = p.SmallChange;
            LargeChange = p.LargeChange;
            AutoSize = p.AutoSize;
            _applying = false;
            ApplyValue();
        }

        private void ApplyValue()
        {
            _applying = true;
            base.Value = Math.Max(Minimum, Math.Min(Maximum, _value));
            _applying = false;
        }
    }

    /// <summary>
    /// In this stub it is identical to TrackBarControl, whereas DevExpress's ZoomTrackBarControl
    /// draws a zoom-style bar with minus and plus buttons at its ends.
    /// </summary>
    public class ZoomTrackBarControl : TrackBarControl
    {
    }
}
