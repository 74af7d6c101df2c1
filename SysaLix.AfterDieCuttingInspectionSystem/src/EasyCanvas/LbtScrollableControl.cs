/*
 * DevExpress scrollable container that adds a top toolbar and a context menu with the same three
 * actions. AddAction creates each action as a button and a menu item sharing one click handler.
 * Every child added later gets a left double-click that opens the image dialog; the chosen files
 * are loaded, wrapped as IImage and raised through LoadLocalImageHandler. The context menu appears
 * only when the owner calls ShowPopMenu, and only if the release point is within ClickTolerance of
 * MouseDownPoint, which the owner has to set on press.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SysaLix.EVSCore.Camera;
using SysaLix.EVSCore.Common;

namespace SysaLix.EasyCanvas
{
    /// <summary>
    /// 画布容器：顶部工具条和右键菜单提供适应图像、加载本地图片、重绘，双击画布加载本地图片
    /// </summary>
    public class LbtScrollableControl : XtraScrollableControl
    {
        /// <summary>
        /// 鼠标按下与抬起的距离在此范围内视为单击
        /// </summary>
        private const int ClickTolerance = 3;

        private readonly ToolStrip _bar;
        private readonly ContextMenuStrip _popMenu;
        private readonly ToolStripItem[] _loadImageItems;
        private readonly ToolStripItem[] _redrawItems;
        private bool _barLoadImageButtonVisible = true;
        private bool _barRedrawButtonVisible = true;

        public LbtScrollableControl()
        {
            _bar = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
            _popMenu = new ContextMenuStrip();
            // Fit only raises ZoomFitImageHandler; the owner does the zooming.
            AddAction("适应图像", (sender, e) => ZoomFitImageHandler?.Invoke(this, EventArgs.Empty));
            _loadImageItems = AddAction("加载本地图片", (sender, e) => LoadLocalImage());
            // Invalidate(true) repaints this control and all of its children.
            _redrawItems = AddAction("重绘", (sender, e) => Invalidate(true));
            // Adding the bar runs OnControlAdded, which returns early for it, so the bar gets no
            // double-click handler.
            Controls.Add(_bar);
        }

        /// <summary>
        /// 点击“适应图像”时触发
        /// </summary>
        public event EventHandler ZoomFitImageHandler;

        /// <summary>
        /// 选择本地图片并加载后触发
        /// </summary>
        public event EventHandler<LoadLocalImageEventArgs> LoadLocalImageHandler;

        /// <summary>
        /// 画布上鼠标按下的位置，ShowPopMenu 据此判断是否为单击
        /// </summary>
        public Point MouseDownPoint { get; set; }

        public bool BarLoadImageButtonVisible
        {
            get => _barLoadImageButtonVisible;
            set
            {
                _barLoadImageButtonVisible = value;
                // Both the toolbar button and the matching context menu item follow this flag.
                foreach (var item in _loadImageItems) item.Visible = value;
            }
        }

        public bool BarRedrawButtonVisible
        {
            get => _barRedrawButtonVisible;
            set
            {
                _barRedrawButtonVisible = value;
                foreach (var item in _redrawItems) item.Visible = value;
            }
        }

        /// <summary>
        /// 在鼠标位置弹出右键菜单；按下后拖动过（平移）则不弹出
        /// </summary>
        public void ShowPopMenu(MouseEventArgs e)
        {
            // Example: pressed at (100,100) and released at (103,98) is within 3, so the menu
            // shows; released at (104,100) is 4 > 3, so it counts as a drag and nothing opens. The
            // menu opens at the screen cursor position, not at e's control coordinates.
            if (Math.Abs(e.X - MouseDownPoint.X) > ClickTolerance || Math.Abs(e.Y - MouseDownPoint.Y) > ClickTolerance) return;
            _popMenu.Show(MousePosition);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // The bar itself is skipped, so it is neither reordered against itself nor given a
            // double-click handler.
            if (e.Control == _bar) return;
            // Docking runs from the back of the z-order, so the bar goes to the back to take the
            // top edge before a filling child.
            _bar.SendToBack();
            // Only direct children get the handler; controls nested inside them do not.
            e.Control.MouseDoubleClick += Child_MouseDoubleClick;
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            // Unhooked on removal so that a removed child no longer opens the dialog.
            e.Control.MouseDoubleClick -= Child_MouseDoubleClick;
            base.OnControlRemoved(e);
        }

        private ToolStripItem[] AddAction(string text, EventHandler onClick)
        {
            var button = new ToolStripButton(text, null, onClick) { DisplayStyle = ToolStripItemDisplayStyle.Text };
            var menuItem = new ToolStripMenuItem(text, null, onClick);
            _bar.Items.Add(button);
            _popMenu.Items.Add(menuItem);
            // The returned pair lets the visibility properties toggle the button and the menu item
            // together.
            return new ToolStripItem[] { button, menuItem };
        }

        private void Child_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                LoadLocalImage();
            }
        }

        private void LoadLocalImage()
        {
            using (var dialog = new OpenFileDialog
            {
                Title = "加载本地图片",
                Filter = "图像文件|*.bmp;*.jpg;*.jpeg;*.png",
                Multiselect = true,
            })
            {
                // Cancelling the dialog returns without raising the event.
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                // Files that fail to load are skipped; LoadBitmapFromFile logs them.
                var images = dialog.FileNames.Select(ImageUtility.LoadBitmapFromFile)
                    .Where(x => x != null)
                    .Select((bitmap, i) => (IImage)new BaseImage(string.Empty, 0, 0, i, bitmap))
                    .ToArray();
                // Indexes are assigned after filtering, so with three files where the second fails
                // the images get 0 and 1. The event is raised even when the array is empty.
                LoadLocalImageHandler?.Invoke(this, new LoadLocalImageEventArgs(images));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The context menu is not in Controls, so it is disposed here; the toolbar, being
                // a child, is disposed by base.Dispose.
                _popMenu.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
