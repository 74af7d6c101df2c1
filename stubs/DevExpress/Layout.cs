// Stand-in for DevExpress.XtraLayout (DevExpress WinForms). The designers give every control its own
// Location and Size, so LayoutControl is a plain scrolling panel: it draws each item's caption to the
// left of the item's control (and the text of label items), and an item's Visibility shows or hides
// its control together with its caption. Layout items are components, not controls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
    /// <summary>
    /// Layout items form a tree: adding an item to LayoutControlGroup.Items sets its Parent.
    /// Changing an item's Text, Visibility or Control, adding it to a group, or adding it to
    /// HiddenItems calls Refresh. Refresh sets the control's Visible from the visibility of the
    /// item and of every group that holds it. LayoutControl paints by walking down from Root. It
    /// places each label item relative to the position worked out from the first shown control in
    /// its group.
    /// </summary>
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }

    public struct Padding
    {
        public Padding(int left, int right, int top, int bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
    }
}

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }

    public enum TextAlignModeItem { UseParentOptions, AutoSize, CustomSize }

    public enum TextAlignModeGroup { UseParentOptions, AlignLocal, AlignWithChildren, AutoSize, CustomSize }

    public class BaseLayoutItem : Component, ISupportInitialize
    {
        private LayoutVisibility _visibility;
        private string _text;

        internal LayoutControlGroup Parent { get; set; }

        public string Name { get; set; }
        public string CustomizationFormText { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }
        public Size TextSize { get; set; }
        public bool TextVisible { get; set; } = true;
        public bool AllowHotTrack { get; set; }
        public Utils.Padding Padding { get; set; } = new Utils.Padding(2, 2, 2, 2);
        public Utils.Padding Spacing { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }

        public string Text
        {
            get => _text;
            set
            {
                _text = value;
                Refresh();
            }
        }

        public LayoutVisibility Visibility
        {
            get => _visibility;
            set
            {
                _visibility = value;
                Refresh();
            }
        }

        /// <summary>
        /// Shown when this item and all the groups holding it are shown.
        /// </summary>
        internal bool Shown => _visibility == LayoutVisibility.Always || _visibility == LayoutVisibility.OnlyInRuntime
            ? Parent == null || Parent.Shown
            : false;

        internal virtual void Refresh()
        {
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class LayoutControlItemToolTipOptions
    {
        public string ToolTip { get; set; }
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        private Control _control;

        public ContentAlignment ControlAlignment { get; set; }
        public TextAlignModeItem TextAlignMode { get; set; }
        public int TextToControlDistance { get; set; } = 5;
        /// <summary>
        /// The tooltip is stored but never shown in this stub, unlike DevExpress, which shows it
        /// when the pointer rests on the item.
        /// </summary>
        public LayoutControlItemToolTipOptions OptionsToolTip { get; } = new LayoutControlItemToolTipOptions();
        internal bool Hidden { get; set; }

        public Control Control
        {
            get => _control;
            set
            {
                _control = value;
                Refresh();
            }
        }

        internal override void Refresh()
        {
            if (_control == null)
            {
                return;
            }
            _control.Visible = Shown && !Hidden;
            _control.Parent?.Invalidate();
        }

        internal int CaptionWidth(Font font)
        {
            return TextSize.Width > 0 ? TextSize.Width : TextRenderer.MeasureText(Text ?? "", font).Width;
        }
    }

    public class EmptySpaceItem : BaseLayoutItem
    {
    }

    public class SimpleLabelItem : BaseLayoutItem
    {
    }

    /// <summary>
    /// A separator draws nothing in this stub, unlike DevExpress, which draws a line.
    /// </summary>
    public class SimpleSeparator : BaseLayoutItem
    {
    }

    public class OptionsItemText
    {
        public TextAlignModeGroup TextAlignMode { get; set; }
        public int TextToControlDistance { get; set; }
    }

    public class LayoutControlGroup : BaseLayoutItem
    {
        public LayoutControlGroup()
        {
            Items.Added = item =>
            {
                item.Parent = this;
                item.Refresh();
            };
        }

        public DXCollection<BaseLayoutItem> Items { get; } = new DXCollection<BaseLayoutItem>();
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public bool GroupBordersVisible { get; set; } = true;
        public OptionsItemText OptionsItemText { get; } = new OptionsItemText();

        internal override void Refresh()
        {
            foreach (var item in Items)
            {
                item.Refresh();
            }
        }
    }

    public class OptionsCustomizationForm
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }

    public class LayoutControl : Panel, IStyleController, ISupportInitialize
    {
        public LayoutControl()
        {
            AutoScroll = true;
            SetStyle(ControlStyles.ResizeRedraw, true);
            HiddenItems.Added = item =>
            {
                if (item is LayoutControlItem controlItem)
                {
                    controlItem.Hidden = true;
                    controlItem.Refresh();
                }
            };
        }

        public LayoutControlGroup Root { get; set; }
        public bool AllowCustomization { get; set; }
        public DXCollection<BaseLayoutItem> HiddenItems { get; } = new DXCollection<BaseLayoutItem>();
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Root != null)
            {
                PaintGroup(e.Graphics, Root);
            }
        }

        private void PaintGroup(Graphics graphics, LayoutControlGroup group)
        {
            const TextFormatFlags flags = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis;
            // Where the group's item coordinates lie in this control, taken from an item that has a control.
            Point? origin = null;
            foreach (var item in group.Items.OfType<LayoutControlItem>().Where(x => x.Control?.Parent == this && x.Control.Visible))
            {
                var control = item.Control;
                var captioned = item.TextVisible && !string.IsNullOrEmpty(item.Text);
                var width = captioned ? item.CaptionWidth(Font) : 0;
                var left = control.Left - (captioned ? width + item.TextToControlDistance : 0);
                if (captioned)
                {
                    TextRenderer.DrawText(graphics, item.Text, Font, new Rectangle(left, control.Top, width, control.Height), ForeColor, flags);
                }
                origin = origin ?? new Point(left - item.Padding.Left - item.Location.X, control.Top - item.Padding.Top - item.Location.Y);
            }
            foreach (var item in group.Items)
            {
                // Groups never draw a border or caption here, unlike DevExpress, where
                // GroupBordersVisible shows both.
                if (item is LayoutControlGroup child)
                {
                    PaintGroup(graphics, child);
                }
                else if (item is SimpleLabelItem label && origin.HasValue && label.Shown && !string.IsNullOrEmpty(label.Text))
                {
                    var bounds = new Rectangle(origin.Value.X + label.Location.X + label.Padding.Left, origin.Value.Y + label.Location.Y + label.Padding.Top,
                        label.Size.Width - label.Padding.Left - label.Padding.Right, label.Size.Height - label.Padding.Top - label.Padding.Bottom);
                    TextRenderer.DrawText(graphics, label.Text, Font, bounds, ForeColor, flags);
                }
            }
        }
    }
}

namespace DevExpress.XtraLayout.Converter
{
    internal static class NamespacePlaceholder
    {
    }
}
