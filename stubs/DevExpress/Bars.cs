// Stand-in for DevExpress.XtraBars, .Ribbon, .Alerter and .ToastNotifications (DevExpress WinForms).
// The ribbon is a tab strip with one tool strip per page: each group shows its caption and its items
// as buttons, and the application menu is a drop-down button at the start of every page. Popup menus
// are context menus, the status bar is a StatusStrip. Clicking an item, or pressing its ItemShortcut
// on a RibbonForm, raises ItemClick with the item as sender.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }

    public enum BarButtonStyle { Default, DropDown, Check }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
    }

    public class BarShortcut
    {
        public BarShortcut(Keys key)
        {
            Key = key;
        }

        public Keys Key { get; }
    }

    public class BarItem : Component
    {
        private string _caption;
        private bool _enabled = true;
        private BarItemVisibility _visibility;

        internal List<ToolStripItem> Links { get; } = new List<ToolStripItem>();

        public string Name { get; set; }
        public object Tag { get; set; }
        public BarShortcut ItemShortcut { get; set; }

        public event ItemClickEventHandler ItemClick;

        public string Caption
        {
            get => _caption;
            set
            {
                _caption = value;
                Refresh();
            }
        }

        public bool Enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                Refresh();
            }
        }

        public BarItemVisibility Visibility
        {
            get => _visibility;
            set
            {
                _visibility = value;
                Refresh();
            }
        }

        internal bool Shown => _visibility == BarItemVisibility.Always || _visibility == BarItemVisibility.OnlyInRuntime;

        public void PerformClick()
        {
            if (_enabled)
            {
                ItemClick?.Invoke(this, new ItemClickEventArgs(this));
            }
        }

        /// <summary>
        /// A new strip item showing this item, for a menu or for a tool/status strip; null when the
        /// item has nothing to show.
        /// </summary>
        internal ToolStripItem CreateLink(bool inMenu)
        {
            var link = NewLink(inMenu);
            if (link != null)
            {
                Links.Add(link);
                Refresh();
            }
            return link;
        }

        internal virtual ToolStripItem NewLink(bool inMenu)
        {
            var link = inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
            if (link is ToolStripMenuItem menuItem && ItemShortcut != null)
            {
                menuItem.ShortcutKeyDisplayString = new KeysConverter().ConvertToString(ItemShortcut.Key);
            }
            link.Click += (sender, e) => PerformClick();
            return link;
        }

        /// <summary>
        /// The text each link shows.
        /// </summary>
        internal virtual string LinkText => _caption;

        internal void Refresh()
        {
            foreach (var link in Links)
            {
                link.Text = LinkText;
                link.Enabled = _enabled;
                link.Visible = Shown;
            }
        }
    }

    public class BarButtonItem : BarItem
    {
        /// <summary>
        /// ButtonStyle is only stored, so a Check-style item in this stub never stays pressed. In
        /// DevExpress, a BarButtonStyle.Check button toggles a pressed (Down) state on each click.
        /// </summary>
        public BarButtonStyle ButtonStyle { get; set; }
        public PopupMenu DropDownControl { get; set; }

        internal override ToolStripItem NewLink(bool inMenu)
        {
            if (DropDownControl == null || inMenu)
            {
                return base.NewLink(inMenu);
            }
            // The button part raises ItemClick, the arrow opens the drop-down menu.
            var link = new ToolStripSplitButton();
            link.DropDownItems.AddRange(DropDownControl.CreateMenuItems());
            link.ButtonClick += (sender, e) => PerformClick();
            return link;
        }
    }

    public class BarStaticItem : BarItem
    {
        internal override ToolStripItem NewLink(bool inMenu)
        {
            return inMenu ? base.NewLink(true) : new ToolStripLabel();
        }
    }

    public class BarEditItem : BarItem
    {
        private object _editValue;

        public RepositoryItem Edit { get; set; }
        public int EditWidth { get; set; } = 100;

        public object EditValue
        {
            get => _editValue;
            set
            {
                _editValue = value;
                Refresh();
            }
        }

        internal override ToolStripItem NewLink(bool inMenu)
        {
            // Whatever RepositoryItem Edit holds, every link in this stub is a plain text box,
            // menus included, and typing stores EditValue as the text string. DevExpress's
            // BarEditItem hosts an editor of the Edit's kind, such as a combo box or spin editor.
            var link = new ToolStripTextBox();
            // Mono's tool strip gives a text box its control's minimum width only.
            link.TextBox.MinimumSize = new Size(EditWidth, 0);
            link.TextChanged += (sender, e) => _editValue = link.Text;
            return link;
        }

        /// <summary>
        /// The edit's box shows its value only.
        /// </summary>
        internal override string LinkText => _editValue?.ToString() ?? "";
    }

    /// <summary>
    /// A skin chooser; the stand-in has no skins, so it shows nothing.
    /// </summary>
    public class SkinDropDownButtonItem : BarItem
    {
        internal override ToolStripItem NewLink(bool inMenu)
        {
            return null;
        }
    }

    public class SkinPaletteDropDownButtonItem : SkinDropDownButtonItem
    {
    }

    public class BarItemLinkCollection : IEnumerable<BarItem>
    {
        private readonly List<KeyValuePair<BarItem, bool>> _links = new List<KeyValuePair<BarItem, bool>>();

        public void Add(BarItem item)
        {
            Add(item, false);
        }

        /// <summary>
        /// beginGroup puts a separator before the item.
        /// </summary>
        public void Add(BarItem item, bool beginGroup)
        {
            _links.Add(new KeyValuePair<BarItem, bool>(item, beginGroup));
        }

        internal ToolStripItem[] CreateLinks(bool inMenu)
        {
            var result = new List<ToolStripItem>();
            foreach (var link in _links)
            {
                var item = link.Key.CreateLink(inMenu);
                if (item == null)
                {
                    continue;
                }
                if (link.Value && result.Count > 0)
                {
                    result.Add(new ToolStripSeparator());
                }
                result.Add(item);
            }
            return result.ToArray();
        }

        public IEnumerator<BarItem> GetEnumerator()
        {
            return _links.Select(x => x.Key).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class PopupMenu : Component
    {
        public PopupMenu()
        {
        }

        public PopupMenu(IContainer container)
        {
            container?.Add(this);
        }

        public string Name { get; set; }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        internal ToolStripItem[] CreateMenuItems()
        {
            return ItemLinks.CreateLinks(true);
        }

        /// <summary>
        /// Shows the menu at a screen position.
        /// </summary>
        public void ShowPopup(Point position)
        {
            var menu = new ContextMenuStrip();
            menu.Items.AddRange(CreateMenuItems());
            menu.Closed += (sender, e) => menu.BeginInvoke(new Action(menu.Dispose));
            menu.Show(position);
        }
    }
}

namespace DevExpress.XtraBars.Ribbon
{
    public class ApplicationMenu : PopupMenu
    {
        public ApplicationMenu()
        {
        }

        public ApplicationMenu(IContainer container)
            : base(container)
        {
        }
    }

    public class RibbonPageGroup : Component
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }

    public class RibbonPage : Component
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
        public DXCollection<RibbonPageGroup> Groups { get; } = new DXCollection<RibbonPageGroup>();
    }

    /// <summary>
    /// The pages are built when the control is first shown, after the designer has filled them.
    /// </summary>
    public class RibbonControl : TabControl, ISupportInitialize
    {
        private bool _built;

        public RibbonControl()
        {
            Dock = DockStyle.Top;
            Height = 96;
        }

        public DXCollection<BarItem> Items { get; } = new DXCollection<BarItem>();
        public DXCollection<RibbonPage> Pages { get; } = new DXCollection<RibbonPage>();
        public PopupMenu ApplicationButtonDropDownControl { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (_built)
            {
                return;
            }
            // Pages become tabs only once, so pages, groups or items added or hidden after the
            // control is shown never appear in this stub. The DevExpress ribbon follows such
            // changes at runtime.
            _built = true;
            foreach (var page in Pages.Where(x => x.Visible))
            {
                var strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden };
                if (ApplicationButtonDropDownControl != null)
                {
                    var menuButton = new ToolStripDropDownButton("文件");
                    menuButton.DropDownItems.AddRange(ApplicationButtonDropDownControl.CreateMenuItems());
                    strip.Items.Add(menuButton);
                }
                foreach (var group in page.Groups)
                {
                    if (strip.Items.Count > 0)
                    {
                        strip.Items.Add(new ToolStripSeparator());
                    }
                    if (!string.IsNullOrEmpty(group.Text))
                    {
                        strip.Items.Add(new ToolStripLabel(group.Text) { ForeColor = SystemColors.GrayText });
                    }
                    strip.Items.AddRange(group.ItemLinks.CreateLinks(false));
                }
                var tabPage = new TabPage(page.Text);
                tabPage.Controls.Add(strip);
                TabPages.Add(tabPage);
            }
        }

        /// <summary>
        /// Clicks the item whose shortcut is the key.
        /// </summary>
        internal bool ProcessShortcut(Keys keyData)
        {
            var item = Items.FirstOrDefault(x => x.ItemShortcut != null && x.ItemShortcut.Key == keyData && x.Enabled && x.Shown);
            item?.PerformClick();
            return item != null;
        }
    }

    public class RibbonStatusBar : StatusStrip
    {
        private bool _built;

        public RibbonControl Ribbon { get; set; }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (!_built)
            {
                _built = true;
                Items.AddRange(ItemLinks.CreateLinks(false));
            }
        }
    }

    public class RibbonForm : XtraForm
    {
        public RibbonControl Ribbon { get; set; }
        public RibbonStatusBar StatusBar { get; set; }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var ribbon = Ribbon ?? Controls.OfType<RibbonControl>().FirstOrDefault();
            if (ribbon != null && ribbon.ProcessShortcut(keyData))
            {
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}

namespace DevExpress.XtraBars.Alerter
{
    /// <summary>
    /// This stub only joins the container and has no Show method, so it displays nothing, whereas
    /// the DevExpress AlertControl shows pop-up alert windows.
    /// </summary>
    public class AlertControl : Component
    {
        public AlertControl(IContainer container)
        {
            container?.Add(this);
        }
    }
}

namespace DevExpress.XtraBars.ToastNotifications
{
    /// <summary>
    /// This stub only joins the container and shows no notifications, whereas the DevExpress
    /// ToastNotificationsManager shows Windows toast notifications.
    /// </summary>
    public class ToastNotificationsManager : Component
    {
        public ToastNotificationsManager(IContainer container)
        {
            container?.Add(this);
        }
    }
}
