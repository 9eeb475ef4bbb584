// Stand-in for the ComponentOne WinForms ribbon (namespace C1.Win.C1Ribbon), which no package
// registry here serves. Called members only. The ribbon is built from plain WinForms controls: a
// TabControl with one page per visible RibbonTab, on each page the captioned GroupBoxes of its
// RibbonGroups laid out left to right, and in each group the WinForms controls of its RibbonItems.
// Every Visible keeps its own value (a control that is not shown yet reads back false on Mono).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// The ribbon: a control docked at the top of its form, with the quick access toolbar above
    /// the tab pages.
    /// </summary>
    public class C1Ribbon : Control
    {
        private readonly TabControl tabControl = new TabControl();

        public C1Ribbon()
        {
            Dock = DockStyle.Top;
            Height = 130;
            tabControl.Dock = DockStyle.Fill;
            Qat = new RibbonQat();
            // Docking takes the last added control first: the toolbar goes on top, the pages fill
            // the rest.
            Controls.Add(tabControl);
            Controls.Add(Qat.Strip);
            Tabs = new RibbonTabCollection(this);
        }

        /// <summary>The quick access toolbar.</summary>
        public RibbonQat Qat { get; }

        public RibbonTabCollection Tabs { get; }

        /// <summary>The tab whose page is selected; null when no tab is shown.</summary>
        public RibbonTab SelectedTab
        {
            get
            {
                foreach (RibbonTab tab in Tabs.List)
                {
                    if (tab.Page == tabControl.SelectedTab)
                    {
                        return tab;
                    }
                }
                return null;
            }
            set { tabControl.SelectedTab = value.Page; }
        }

        /// <summary>
        /// Puts the pages of the visible tabs on the TabControl in the order of Tabs, keeping the
        /// selected page when it stays.
        /// </summary>
        internal void ShowPages()
        {
            List<TabPage> pages = new List<TabPage>();
            foreach (RibbonTab tab in Tabs.List)
            {
                if (tab.Visible)
                {
                    pages.Add(tab.Page);
                }
            }
            bool same = pages.Count == tabControl.TabPages.Count;
            for (int i = 0; same && i < pages.Count; i++)
            {
                same = tabControl.TabPages[i] == pages[i];
            }
            if (same)
            {
                return;
            }
            TabPage selected = tabControl.SelectedTab;
            tabControl.TabPages.Clear();
            tabControl.TabPages.AddRange(pages.ToArray());
            if (selected != null && pages.Contains(selected))
            {
                tabControl.SelectedTab = selected;
            }
        }
    }

    /// <summary>The quick access toolbar: a tool strip above the tab pages.</summary>
    public class RibbonQat
    {
        private bool visible = true;

        internal ToolStrip Strip { get; } = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                Strip.Visible = value;
            }
        }
    }

    /// <summary>The tabs of a ribbon, each found by its Name.</summary>
    public class RibbonTabCollection : IEnumerable<RibbonTab>
    {
        private readonly C1Ribbon ribbon;

        internal RibbonTabCollection(C1Ribbon ribbon)
        {
            this.ribbon = ribbon;
        }

        internal List<RibbonTab> List { get; } = new List<RibbonTab>();

        /// <summary>The tab with this Name; null when there is none.</summary>
        public RibbonTab this[string name]
        {
            get { return List.Find(tab => tab.Name == name); }
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }

        public void Add(RibbonTab tab)
        {
            List.Add(tab);
            tab.Ribbon = ribbon;
            ribbon.ShowPages();
        }

        public IEnumerator<RibbonTab> GetEnumerator()
        {
            return List.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A ribbon tab: a tab page whose groups stand left to right.</summary>
    public class RibbonTab
    {
        private readonly FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };
        private bool visible = true;

        public RibbonTab()
        {
            Page.Controls.Add(panel);
            Groups = new RibbonGroupCollection(panel);
        }

        internal TabPage Page { get; } = new TabPage();

        internal C1Ribbon Ribbon { get; set; }

        public string Name { get; set; }

        /// <summary>The text on the tab.</summary>
        public string Text
        {
            get { return Page.Text; }
            set { Page.Text = value; }
        }

        /// <summary>A hidden tab has no page on the ribbon.</summary>
        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (Ribbon != null)
                {
                    Ribbon.ShowPages();
                }
            }
        }

        public RibbonGroupCollection Groups { get; }
    }

    /// <summary>The groups of a tab, in the order they are shown, each found by its Name.</summary>
    public class RibbonGroupCollection : IEnumerable<RibbonGroup>
    {
        private readonly FlowLayoutPanel panel;
        private readonly List<RibbonGroup> groups = new List<RibbonGroup>();

        internal RibbonGroupCollection(FlowLayoutPanel panel)
        {
            this.panel = panel;
        }

        /// <summary>The group with this Name; null when there is none.</summary>
        public RibbonGroup this[string name]
        {
            get { return groups.Find(group => group.Name == name); }
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }

        public int IndexOf(RibbonGroup group)
        {
            return groups.IndexOf(group);
        }

        /// <summary>Puts the group before the group now at <paramref name="index"/>.</summary>
        public void Insert(int index, RibbonGroup group)
        {
            groups.Insert(index, group);
            panel.Controls.Add(group.Box);
            panel.Controls.SetChildIndex(group.Box, index);
        }

        public void Add(RibbonGroup group)
        {
            groups.Add(group);
            panel.Controls.Add(group.Box);
        }

        public void Remove(RibbonGroup group)
        {
            groups.Remove(group);
            panel.Controls.Remove(group.Box);
        }

        public IEnumerator<RibbonGroup> GetEnumerator()
        {
            return groups.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A ribbon group: a captioned box whose items stand left to right.</summary>
    public class RibbonGroup
    {
        private readonly FlowLayoutPanel panel = new FlowLayoutPanel { Location = new Point(3, 16), AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false };
        private bool visible = true;

        public RibbonGroup()
        {
            Box.Controls.Add(panel);
            Items = new RibbonItemCollection(panel);
        }

        internal GroupBox Box { get; } = new GroupBox { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };

        public string Name { get; set; }

        /// <summary>The caption of the group.</summary>
        public string Text
        {
            get { return Box.Text; }
            set { Box.Text = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                Box.Visible = value;
            }
        }

        public RibbonItemCollection Items { get; }
    }

    /// <summary>The items of a group, in the order they are shown, each found by its Name.</summary>
    public class RibbonItemCollection
    {
        private readonly FlowLayoutPanel panel;
        private readonly List<RibbonItem> items = new List<RibbonItem>();

        internal RibbonItemCollection(FlowLayoutPanel panel)
        {
            this.panel = panel;
        }

        /// <summary>The item with this Name; null when there is none.</summary>
        public RibbonItem this[string name]
        {
            get { return items.Find(item => item.Name == name); }
        }

        public void Add(RibbonItem item)
        {
            items.Add(item);
            panel.Controls.Add(item.ItemControl);
        }
    }

    /// <summary>
    /// An item of a ribbon group, shown by a WinForms control. Items derive from
    /// <see cref="RibbonControlHost"/> (any control) or <see cref="RibbonButton"/>.
    /// </summary>
    public abstract class RibbonItem
    {
        private bool visible = true;

        internal RibbonItem(Control control)
        {
            ItemControl = control;
        }

        internal Control ItemControl { get; }

        /// <summary>The key of the item in its group's Items.</summary>
        public string Name { get; set; }

        /// <summary>Shows or hides the item's control.</summary>
        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                ItemControl.Visible = value;
            }
        }
    }

    /// <summary>A ribbon item that shows the WinForms control it is given.</summary>
    public class RibbonControlHost : RibbonItem
    {
        public RibbonControlHost(Control control) : base(control)
        {
        }

        /// <summary>The hosted control.</summary>
        public Control Control
        {
            get { return ItemControl; }
        }
    }

    /// <summary>A ribbon button: a WinForms button whose click is the item's Click.</summary>
    public class RibbonButton : RibbonItem
    {
        public RibbonButton() : base(new Button { AutoSize = true })
        {
            ItemControl.Click += (sender, e) => Click?.Invoke(this, e);
        }

        public string Text
        {
            get { return ItemControl.Text; }
            set { ItemControl.Text = value; }
        }

        public event EventHandler Click;
    }
}
