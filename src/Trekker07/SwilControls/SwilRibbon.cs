using System;
using System.Windows.Forms;
using C1.Win.C1Ribbon;

namespace SwilControls
{
    /// <summary>A ribbon tab found in the ribbon's Tabs by its name.</summary>
    public class SwilRibbonTab : RibbonTab
    {
        public SwilRibbonTab(string name, string text)
        {
            Name = name;
            Text = text;
        }
    }

    /// <summary>A ribbon group found in its tab's Groups by its name.</summary>
    public class SwilRibbonGroup : RibbonGroup
    {
        public SwilRibbonGroup(string name, string text, bool visible)
        {
            Name = name;
            Text = text;
            Visible = visible;
        }

        public SwilRibbonGroup(string name, string text) : this(name, text, true)
        {
        }
    }

    /// <summary>A ribbon command button.</summary>
    public class SwilRibbonButton : RibbonButton
    {
    }

    /// <summary>A button on the ribbon; Click is raised with the item as sender.</summary>
    public class SwilButtonHost : RibbonControlHost
    {
        public SwilButtonHost(string name, string text, bool visible) : base(new Button { Text = text, AutoSize = true })
        {
            Name = name;
            Visible = visible;
            Control.Click += (sender, e) => Click?.Invoke(this, e);
        }

        public int Width
        {
            get { return Control.Width; }
            set
            {
                Control.AutoSize = false;
                Control.Width = value;
            }
        }

        public event EventHandler Click;
    }

    /// <summary>The timer of a window (e.g. its auto refresh).</summary>
    public class SwilTimer : Timer
    {
    }

    /// <summary>A window of the program.</summary>
    public class SwilForm : Form
    {
    }
}
