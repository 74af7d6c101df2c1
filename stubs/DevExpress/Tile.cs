// Stand-in for the TileControl of DevExpress.XtraEditors (DevExpress WinForms): groups of tiles drawn
// side by side in RowCount rows. Clicking a tile selects it (SelectedItemChanged) and raises ItemClick,
// both with the tile control as sender.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Enums and event types for the tile control, then tiles drawn in fixed 120-pixel-wide cells;
    /// of the TileControl's own settings, only RowCount, IndentBetweenGroups and AllowSelectedItem
    /// change what is drawn or done.
    /// </summary>
    public enum TileControlScrollMode { Default, None, ScrollBar, ScrollButtons }

    public enum TileItemContentAlignment { Default, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight, Manual }

    public enum TileItemImageScaleMode { Default, NoScale, Stretch, StretchHorizontal, StretchVertical, ZoomInside, ZoomOutside, Squeeze }

    public delegate void TileItemClickEventHandler(object sender, TileItemEventArgs e);

    public class TileItemEventArgs : EventArgs
    {
        public TileItemEventArgs(TileItem item)
        {
            Item = item;
        }

        public TileItem Item { get; }
    }

    public class TileItem : Component
    {
        private string _text;
        private Image _image;

        internal TileGroup Group { get; set; }

        public string Name { get; set; }
        public object Tag { get; set; }

        public string Text
        {
            get => _text;
            set
            {
                _text = value;
                Group?.Control?.Invalidate();
            }
        }

        public Image Image
        {
            get => _image;
            set
            {
                _image = value;
                Group?.Control?.Invalidate();
            }
        }
    }

    public class TileGroup : Component
    {
        public TileGroup()
        {
            Items.Added = item => item.Group = this;
            Items.Changed = () => Control?.RefreshTiles();
        }

        internal TileControl Control { get; set; }

        public string Name { get; set; }
        public string Text { get; set; }
        public DXCollection<TileItem> Items { get; } = new DXCollection<TileItem>();
    }

    public class TileControl : ScrollableControl
    {
        private readonly Dictionary<TileItem, Rectangle> _bounds = new Dictionary<TileItem, Rectangle>();
        private TileItem _selectedItem;
        private const int ItemSize = 120;
        private int _rowCount = 1;

        public TileControl()
        {
            AutoScroll = true;
            DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw, true);
            Groups.Added = group => group.Control = this;
            Groups.Changed = RefreshTiles;
        }

        public DXCollection<TileGroup> Groups { get; } = new DXCollection<TileGroup>();
        public bool AllowGroupHighlighting { get; set; }
        public bool AllowItemHover { get; set; }
        public bool AllowSelectedItem { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public HorzAlignment HorizontalContentAlignment { get; set; }
        public int IndentBetweenGroups { get; set; } = 20;
        /// <summary>
        /// Stored but not used: OnPaint always scales an image up or down to fit the upper two
        /// thirds of its tile, keeping its aspect ratio, unlike DevExpress, which applies
        /// ItemImageAlignment and ItemImageScaleMode.
        /// </summary>
        public TileItemContentAlignment ItemImageAlignment { get; set; }
        public TileItemImageScaleMode ItemImageScaleMode { get; set; }
        public int MaxId { get; set; }
        public TileControlScrollMode ScrollMode { get; set; }

        public event TileItemClickEventHandler SelectedItemChanged;
        public event TileItemClickEventHandler ItemClick;

        public int RowCount
        {
            get => _rowCount;
            set
            {
                _rowCount = Math.Max(1, value);
                RefreshTiles();
            }
        }

        public TileItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (_selectedItem == value)
                {
                    return;
                }
                _selectedItem = value;
                Invalidate();
                SelectedItemChanged?.Invoke(this, new TileItemEventArgs(value));
            }
        }

        internal void RefreshTiles()
        {
            if (_selectedItem != null && !Groups.Any(x => x.Items.Contains(_selectedItem)))
            {
                SelectedItem = null;
            }
            PerformLayout();
            Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            // Tiles fill the rows top to bottom, then the next column; each group starts a new column.
            _bounds.Clear();
            const int gap = 8;
            var height = Math.Max(40, (ClientSize.Height - Padding.Vertical - gap * (_rowCount - 1)) / _rowCount);
            var x = Padding.Left;
            foreach (var group in Groups)
            {
                for (var i = 0; i < group.Items.Count; i++)
                {
                    var column = i / _rowCount;
                    var row = i % _rowCount;
                    _bounds[group.Items[i]] = new Rectangle(x + column * (ItemSize + gap), Padding.Top + row * (height + gap), ItemSize, height);
                }
                var columns = (group.Items.Count + _rowCount - 1) / _rowCount;
                x += columns * (ItemSize + gap) + (columns > 0 ? IndentBetweenGroups : 0);
            }
            AutoScrollMinSize = new Size(x, 0);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (var pair in _bounds)
            {
                var item = pair.Key;
                var bounds = pair.Value;
                bounds.Offset(AutoScrollPosition);
                e.Graphics.FillRectangle(Brushes.SteelBlue, bounds);
                var textTop = bounds.Top;
                if (item.Image != null)
                {
                    var box = new Rectangle(bounds.Left + 4, bounds.Top + 4, bounds.Width - 8, bounds.Height * 2 / 3 - 8);
                    var scale = Math.Min((float)box.Width / item.Image.Width, (float)box.Height / item.Image.Height);
                    var size = new Size((int)(item.Image.Width * scale), (int)(item.Image.Height * scale));
                    e.Graphics.DrawImage(item.Image, box.Left + (box.Width - size.Width) / 2, box.Top, size.Width, size.Height);
                    textTop = box.Bottom;
                }
                TextRenderer.DrawText(e.Graphics, item.Text, Font, new Rectangle(bounds.Left, textTop, bounds.Width, bounds.Bottom - textTop), Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
                if (item == _selectedItem)
                {
                    using (var pen = new Pen(Color.Orange, 3))
                    {
                        e.Graphics.DrawRectangle(pen, bounds.Left + 1, bounds.Top + 1, bounds.Width - 3, bounds.Height - 3);
                    }
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            var location = new Point(e.X - AutoScrollPosition.X, e.Y - AutoScrollPosition.Y);
            var item = _bounds.FirstOrDefault(x => x.Value.Contains(location)).Key;
            if (item != null)
            {
                if (AllowSelectedItem)
                {
                    SelectedItem = item;
                }
                if (e.Button == MouseButtons.Left)
                {
                    ItemClick?.Invoke(this, new TileItemEventArgs(item));
                }
            }
            base.OnMouseDown(e);
        }
    }
}
