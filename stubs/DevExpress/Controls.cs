// Stand-in for the plain controls of DevExpress.XtraEditors (DevExpress WinForms): forms, labels,
// buttons, panels, split container, scrollable control and XtraMessageBox, on System.Windows.Forms.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public enum SplitFixedPanel { None, Panel1, Panel2 }

    internal static class Appearances
    {
        public static void Apply(AppearanceObject appearance, Control control)
        {
            if (appearance.Options.UseBackColor && !appearance.BackColor.IsEmpty)
            {
                control.BackColor = Color.FromArgb(255, appearance.BackColor);
            }
            if (appearance.Options.UseForeColor && !appearance.ForeColor.IsEmpty)
            {
                control.ForeColor = appearance.ForeColor;
            }
            if (appearance.Options.UseFont && appearance.Font != null)
            {
                control.Font = appearance.Font;
            }
        }
    }

    public class XtraForm : Form
    {
        public ImageLayout BackgroundImageLayoutStore { get; set; }
    }

    public class XtraUserControl : UserControl
    {
    }

    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // This stub shows the standard system message box, whereas DevExpress's XtraMessageBox
            // shows its own skinned dialog.
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }

    public class LabelControl : Label, BaseControl
    {
        private LabelAutoSizeMode _autoSizeMode;

        public LabelControl()
        {
            AutoSize = true;
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// StyleController and ToolTip are only stored in this stub: no style controller appearance
        /// is applied and no tooltip appears on hover. DevExpress controls take their appearance
        /// from their StyleController and show ToolTip text.
        /// </summary>
        public IStyleController StyleController { get; set; }
        public string ToolTip { get; set; }
        public ToolTipIconType ToolTipIconType { get; set; }

        public LabelAutoSizeMode AutoSizeMode
        {
            get => _autoSizeMode;
            set
            {
                _autoSizeMode = value;
                AutoSize = value != LabelAutoSizeMode.None;
            }
        }

        public new BorderStyles BorderStyle
        {
            get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Simple;
            set => base.BorderStyle = value == BorderStyles.NoBorder || value == BorderStyles.Default ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            Appearances.Apply(Appearance, this);
            base.OnHandleCreated(e);
        }
    }

    public class SimpleButtonImageOptions
    {
        public Image Image { get; set; }
        public int ImageIndex { get; set; } = -1;
        public ImageCollection ImageList { get; set; }
        public ImageLocation Location { get; set; }
    }

    /// <summary>
    /// A Button, so it serves as a form's AcceptButton/CancelButton and has DialogResult and PerformClick.
    /// </summary>
    public class SimpleButton : Button, BaseControl
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public SimpleButtonImageOptions ImageOptions { get; } = new SimpleButtonImageOptions();
        public BorderStyles ButtonStyle { get; set; }
        /// <summary>
        /// AllowFocus is only stored, so this button still takes focus when clicked or tabbed to.
        /// In DevExpress, setting AllowFocus to false keeps a SimpleButton from getting focus.
        /// </summary>
        public bool AllowFocus { get; set; } = true;
        public IStyleController StyleController { get; set; }
        public string ToolTip { get; set; }

        protected override void OnHandleCreated(EventArgs e)
        {
            Appearances.Apply(Appearance, this);
            var images = ImageOptions.ImageList?.Images;
            var index = ImageOptions.ImageIndex;
            Image = ImageOptions.Image ?? (images != null && index >= 0 && index < images.Count ? images[index] : null);
            base.OnHandleCreated(e);
        }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public PanelControl()
        {
            BorderStyle = BorderStyles.Default;
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public ContentAlignment ContentImageAlignment { get; set; }

        public Image ContentImage
        {
            get => BackgroundImage;
            set
            {
                BackgroundImage = value;
                BackgroundImageLayout = ImageLayout.Center;
            }
        }

        public new BorderStyles BorderStyle
        {
            get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default;
            set => base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            Appearances.Apply(Appearance, this);
            base.OnHandleCreated(e);
        }
    }

    public class GroupCaptionImageOptions
    {
        public Image Image { get; set; }
        public Padding Padding { get; set; }
    }

    /// <summary>
    /// A panel that draws its Text as a caption bar above its children.
    /// </summary>
    public class GroupControl : PanelControl
    {
        private const int CaptionHeight = 24;
        private bool _showCaption = true;

        public GroupControl()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public GroupCaptionImageOptions CaptionImageOptions { get; } = new GroupCaptionImageOptions();

        public bool ShowCaption
        {
            get => _showCaption;
            set
            {
                _showCaption = value;
                PerformLayout();
                Invalidate();
            }
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                var rectangle = base.DisplayRectangle;
                if (_showCaption)
                {
                    rectangle.Y += CaptionHeight;
                    rectangle.Height = Math.Max(0, rectangle.Height - CaptionHeight);
                }
                return rectangle;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!_showCaption)
            {
                return;
            }
            var bar = new Rectangle(0, 0, ClientSize.Width, CaptionHeight);
            e.Graphics.FillRectangle(SystemBrushes.ControlLight, bar);
            var x = 6;
            var image = CaptionImageOptions.Image;
            if (image != null)
            {
                e.Graphics.DrawImage(image, x, (CaptionHeight - 16) / 2, 16, 16);
                x += 20;
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(x, 0, bar.Width - x, CaptionHeight), ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }
    }

    /// <summary>
    /// SplitterPosition is the size of the fixed panel (Panel1 unless FixedPanel says otherwise).
    /// </summary>
    public class SplitContainerControl : SplitContainer, ISupportInitialize
    {
        private int _splitterPosition = -1;
        private SplitFixedPanel _fixedPanel = SplitFixedPanel.Panel1;

        public SplitContainerControl()
        {
            base.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
        }

        public new SplitFixedPanel FixedPanel
        {
            get => _fixedPanel;
            set
            {
                _fixedPanel = value;
                base.FixedPanel = (System.Windows.Forms.FixedPanel)(int)value;
                ApplySplitterPosition();
            }
        }

        public bool Horizontal
        {
            get => Orientation == Orientation.Vertical;
            set => Orientation = value ? Orientation.Vertical : Orientation.Horizontal;
        }

        public int SplitterPosition
        {
            get => _fixedPanel == SplitFixedPanel.Panel2 ? (Horizontal ? Panel2.Width : Panel2.Height) : SplitterDistance;
            set
            {
                _splitterPosition = value;
                ApplySplitterPosition();
            }
        }

        private void ApplySplitterPosition()
        {
            if (_splitterPosition < 0)
            {
                return;
            }
            var length = Horizontal ? Width : Height;
            var distance = _fixedPanel == SplitFixedPanel.Panel2 ? length - _splitterPosition - SplitterWidth : _splitterPosition;
            // The distance can be set only once the control is big enough for it.
            if (distance >= Panel1MinSize && distance <= length - Panel2MinSize - SplitterWidth)
            {
                SplitterDistance = distance;
                _splitterPosition = -1;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ApplySplitterPosition();
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    public class XtraScrollableControl : Panel
    {
        public XtraScrollableControl()
        {
            AutoScroll = true;
        }

        public bool AlwaysScrollActiveControlIntoView { get; set; }
        public bool FireScrollEventOnMouseWheel { get; set; }
        public int ScrollBarSmallChange { get; set; }
    }
}
