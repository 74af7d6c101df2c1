// Stand-in for DevExpress.XtraEditors.Repository, .Controls and .Mask (DevExpress WinForms): the
// "Properties" objects of the editors, editor buttons, radio and look-up items. A change to a setting
// the editor shows is passed on to the editor through Changed.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Mask
{
    /// <summary>
    /// Editor settings kept as plain properties: a setter that goes through Set stores the value
    /// and calls Changed so the owning editor can apply it, while auto-properties such as NullText,
    /// AllowNullInput or ColumnIndent tell no one.
    /// </summary>
    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Regular, Simple, Custom }

    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; }
        public bool BeepOnError { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003, Default }

    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, Ellipsis, Combo, SpinRight, SpinLeft, SpinUp, SpinDown, Minus, Plus, Redo, Undo, Delete, OK, Search, Clear, DropDown }

    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; }
        public object Tag { get; set; }
    }

    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; set; }
        public string Description { get; set; }
    }

    public class LookUpColumnInfo
    {
        public LookUpColumnInfo(string fieldName, string caption)
        {
            FieldName = fieldName;
            Caption = caption;
        }

        /// <summary>
        /// Only the field name and caption are kept; width, format, visibility, alignment, sort
        /// order and sort permission are dropped, unlike DevExpress, where this constructor sets
        /// the matching column properties.
        /// </summary>
        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString,
            bool visible, HorzAlignment alignment, DevExpress.Data.ColumnSortOrder sortOrder, DefaultBoolean allowSort)
            : this(fieldName, caption)
        {
        }

        public string FieldName { get; }
        public string Caption { get; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        private bool _readOnly;
        internal Action Changed;

        public string Name { get; set; }
        public bool AutoHeight { get; set; } = true;
        public bool ReadOnly { get => _readOnly; set => Set(ref _readOnly, value); }

        protected void Set<T>(ref T field, T value)
        {
            field = value;
            Changed?.Invoke();
        }

        /// <summary>
        /// Empty here, so Changed still fires for every setting made between BeginInit and EndInit,
        /// unlike DevExpress, where BeginInit holds back property-change updates until EndInit.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private int _maxLength;
        private char _passwordChar;
        private bool _useSystemPasswordChar;

        public MaskProperties Mask { get; } = new MaskProperties();
        public string NullText { get; set; }
        public int MaxLength { get => _maxLength; set => Set(ref _maxLength, value); }
        public char PasswordChar { get => _passwordChar; set => Set(ref _passwordChar, value); }
        public bool UseSystemPasswordChar { get => _useSystemPasswordChar; set => Set(ref _useSystemPasswordChar, value); }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles _textEditStyle;

        public DXCollection<EditorButton> Buttons { get; } = new DXCollection<EditorButton>();
        public TextEditStyles TextEditStyle { get => _textEditStyle; set => Set(ref _textEditStyle, value); }
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        private decimal _increment = 1m;
        private bool _isFloatValue = true;
        private decimal _minValue;
        private decimal _maxValue;

        public DefaultBoolean AllowNullInput { get; set; }
        public decimal Increment { get => _increment; set => Set(ref _increment, value); }
        public bool IsFloatValue { get => _isFloatValue; set => Set(ref _isFloatValue, value); }
        /// <summary>MinValue and MaxValue both 0 means no limit.</summary>
        public decimal MinValue { get => _minValue; set => Set(ref _minValue, value); }
        public decimal MaxValue { get => _maxValue; set => Set(ref _maxValue, value); }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        internal RepositoryItemComboBox(ComboBox owner)
        {
            Items = new ComboBoxItemCollection(owner.Items);
        }

        public ComboBoxItemCollection Items { get; }
        public int DropDownRows { get; set; } = 7;
    }

    /// <summary>
    /// The items of a combo box editor, kept in the editor's own list.
    /// </summary>
    public class ComboBoxItemCollection : IEnumerable
    {
        private readonly ComboBox.ObjectCollection _items;

        internal ComboBoxItemCollection(ComboBox.ObjectCollection items)
        {
            _items = items;
        }

        public int Count => _items.Count;

        public object this[int index] => _items[index];

        public void Add(object item)
        {
            _items.Add(item);
        }

        public void AddRange(IEnumerable items)
        {
            foreach (var item in items)
            {
                _items.Add(item);
            }
        }

        public void Clear()
        {
            _items.Clear();
        }

        public int IndexOf(object item)
        {
            return item == null ? -1 : _items.IndexOf(item);
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
    {
        private object _dataSource;
        private string _displayMember;
        private string _valueMember;

        public DXCollection<LookUpColumnInfo> Columns { get; } = new DXCollection<LookUpColumnInfo>();
        public object DataSource { get => _dataSource; set => Set(ref _dataSource, value); }
        public string DisplayMember { get => _displayMember; set => Set(ref _displayMember, value); }
        public string ValueMember { get => _valueMember; set => Set(ref _valueMember, value); }
    }

    public class RepositoryItemColorPickEdit : RepositoryItemButtonEdit
    {
        public Color AutomaticColor { get; set; }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string _caption;

        public string Caption { get => _caption; set => Set(ref _caption, value); }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        private int _columns;

        public RepositoryItemRadioGroup()
        {
            Items.Changed = () => Changed?.Invoke();
        }

        public DXCollection<RadioGroupItem> Items { get; } = new DXCollection<RadioGroupItem>();
        public int Columns { get => _columns; set => Set(ref _columns, value); }
        public int ColumnIndent { get; set; }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
    }

    public class TrackBarLabel
    {
        public TrackBarLabel(string label, int value)
        {
            Label = label;
            Value = value;
        }

        public string Label { get; set; }
        public int Value { get; set; }
    }

    public class RepositoryItemTrackBar : RepositoryItem
    {
        private int _minimum;
        private int _maximum;
        private int _smallChange = 1;
        private int _largeChange = 5;
        private bool _autoSize = true;

        /// <summary>Minimum and Maximum both 0 means no limit.</summary>
        public int Minimum { get => _minimum; set => Set(ref _minimum, value); }
        public int Maximum { get => _maximum; set => Set(ref _maximum, value); }
        public int SmallChange { get => _smallChange; set => Set(ref _smallChange, value); }
        public int LargeChange { get => _largeChange; set => Set(ref _largeChange, value); }
        public bool AutoSize { get => _autoSize; set => Set(ref _autoSize, value); }
        public int Middle { get; set; }
        public bool AllowUseMiddleValue { get; set; }
        public VertAlignment Alignment { get; set; }
        public DXCollection<TrackBarLabel> Labels { get; } = new DXCollection<TrackBarLabel>();
    }
}
