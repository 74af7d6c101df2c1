// Stand-in for DevExpress.XtraTab (DevExpress WinForms): XtraTabControl on TabControl, XtraTabPage on
// TabPage. TabPages holds every page; pages with PageVisible false are left out of the tab strip.
// Custom header buttons are shown as extra tabs at the end of the strip: clicking one raises
// CustomHeaderButtonClick (after the click, through the message queue) and keeps the current page.
// Nothing is added inside the pages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab.Buttons;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab.Buttons
{
    /// <summary>
    /// Header-button and page-change event types for the tab control below.
    /// </summary>
    public class CustomHeaderButton : EditorButton
    {
        /// <summary>
        /// Only kind, caption, tooltip and tag are kept; width, enabled, visible, image, appearance
        /// and the other arguments are dropped, unlike DevExpress, where this constructor sets the
        /// matching button properties.
        /// </summary>
        public CustomHeaderButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible,
            ImageLocation imageLocation, Image image, AppearanceObject appearance, string toolTip, object tag,
            object superTip, bool enableImageTransparency)
            : base(kind)
        {
            Caption = caption;
            ToolTip = toolTip;
            Tag = tag;
        }

        public string ToolTip { get; set; }
    }
}

namespace DevExpress.XtraTab.ViewInfo
{
    public delegate void CustomHeaderButtonEventHandler(object sender, CustomHeaderButtonEventArgs e);

    public class CustomHeaderButtonEventArgs : EventArgs
    {
        public CustomHeaderButtonEventArgs(CustomHeaderButton button)
        {
            Button = button;
        }

        public CustomHeaderButton Button { get; }
    }
}

namespace DevExpress.XtraTab
{
    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page)
        {
            PrevPage = prevPage;
            Page = page;
        }

        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }

    public class TabPageChangingEventArgs : TabPageChangedEventArgs
    {
        public TabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page)
            : base(prevPage, page)
        {
        }

        public bool Cancel { get; set; }
    }

    public class XtraTabPage : TabPage
    {
        private bool _pageVisible = true;

        internal XtraTabControl Owner { get; set; }

        public bool PageVisible
        {
            get => _pageVisible;
            set
            {
                _pageVisible = value;
                Owner?.ShowPage(this);
            }
        }
    }

    public class XtraTabPageCollection : IEnumerable<XtraTabPage>
    {
        private readonly XtraTabControl _owner;
        private readonly List<XtraTabPage> _pages = new List<XtraTabPage>();

        internal XtraTabPageCollection(XtraTabControl owner)
        {
            _owner = owner;
        }

        public int Count => _pages.Count;

        public XtraTabPage this[int index] => _pages[index];

        public void Add(XtraTabPage page)
        {
            _pages.Add(page);
            page.Owner = _owner;
            _owner.ShowPage(page);
        }

        public void AddRange(XtraTabPage[] pages)
        {
            foreach (var page in pages)
            {
                Add(page);
            }
        }

        public void Remove(XtraTabPage page)
        {
            if (page != null && _pages.Remove(page))
            {
                page.Owner = null;
                _owner.HidePage(page);
            }
        }

        public void Clear()
        {
            foreach (var page in _pages.ToArray())
            {
                Remove(page);
            }
        }

        public int IndexOf(XtraTabPage page)
        {
            return _pages.IndexOf(page);
        }

        public IEnumerator<XtraTabPage> GetEnumerator()
        {
            return _pages.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private XtraTabPage _shownPage;

        public XtraTabControl()
        {
            TabPages = new XtraTabPageCollection(this);
            // Only additions reach the tab strip: removing or clearing CustomHeaderButtons, or
            // changing a button's caption later, leaves its tab as it was, unlike DevExpress,
            // where the header follows the collection and the button.
            CustomHeaderButtons.Added = AddHeaderButton;
        }

        public new XtraTabPageCollection TabPages { get; }
        public DXCollection<CustomHeaderButton> CustomHeaderButtons { get; } = new DXCollection<CustomHeaderButton>();
        public new Padding Padding { get; set; }

        public event TabPageChangedEventHandler SelectedPageChanged;
        public event TabPageChangingEventHandler SelectedPageChanging;
        public event CustomHeaderButtonEventHandler CustomHeaderButtonClick;

        public XtraTabPage SelectedTabPage
        {
            get => SelectedTab as XtraTabPage;
            set
            {
                if (value != null && base.TabPages.Contains(value))
                {
                    SelectedTab = value;
                }
            }
        }

        /// <summary>
        /// The position in TabPages; an index outside it is ignored.
        /// </summary>
        public int SelectedTabPageIndex
        {
            get => TabPages.IndexOf(SelectedTabPage);
            set
            {
                if (value >= 0 && value < TabPages.Count)
                {
                    SelectedTabPage = TabPages[value];
                }
            }
        }

        public void BeginUpdate()
        {
            SuspendLayout();
        }

        public void EndUpdate()
        {
            ResumeLayout(true);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        internal void ShowPage(XtraTabPage page)
        {
            if (!page.PageVisible)
            {
                HidePage(page);
                return;
            }
            if (base.TabPages.Contains(page))
            {
                return;
            }
            // Shown pages keep the order of TabPages, ahead of the header-button tabs.
            var position = TabPages.TakeWhile(x => x != page).Count(x => base.TabPages.Contains(x));
            var selected = SelectedTab;
            base.TabPages.Insert(position, page);
            KeepSelected(selected);
        }

        internal void HidePage(XtraTabPage page)
        {
            if (base.TabPages.Contains(page))
            {
                var selected = SelectedTab;
                base.TabPages.Remove(page);
                KeepSelected(selected);
            }
        }

        /// <summary>
        /// Inserting or removing a tab may move the selection by position; this puts it back.
        /// </summary>
        private void KeepSelected(TabPage selected)
        {
            if (selected is XtraTabPage && SelectedTab != selected && base.TabPages.Contains(selected))
            {
                SelectedTab = selected;
            }
        }

        private void AddHeaderButton(CustomHeaderButton button)
        {
            base.TabPages.Add(new TabPage(button.Caption) { Tag = button, ToolTipText = button.ToolTip });
            ShowToolTips = true;
        }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            if (e.TabPage?.Tag is CustomHeaderButton button && !(e.TabPage is XtraTabPage))
            {
                e.Cancel = true;
                // Raised once the cancelled selection is over, so a handler may add, remove and
                // select pages.
                var clickArgs = new CustomHeaderButtonEventArgs(button);
                if (IsHandleCreated)
                {
                    BeginInvoke(new Action(() => CustomHeaderButtonClick?.Invoke(this, clickArgs)));
                }
                else
                {
                    CustomHeaderButtonClick?.Invoke(this, clickArgs);
                }
                return;
            }
            var args = new TabPageChangingEventArgs(_shownPage, e.TabPage as XtraTabPage);
            SelectedPageChanging?.Invoke(this, args);
            e.Cancel = args.Cancel;
            base.OnSelecting(e);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            var page = SelectedTabPage;
            if (page == null && SelectedTab != null)
            {
                // A header-button tab got selected by the strip itself: go back to a page.
                SelectedTab = base.TabPages.OfType<XtraTabPage>().FirstOrDefault() ?? SelectedTab;
                return;
            }
            var prevPage = _shownPage;
            _shownPage = page;
            base.OnSelectedIndexChanged(e);
            if (prevPage != page)
            {
                SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(prevPage, page));
            }
        }
    }
}
