using System;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Trekker07.User_Controls;
using Trekker07.Utilities;

namespace Trekker07
{
    /// <summary>
    /// The program's main window (SystemClass.General.gblMainForm): the desktop (SwilDesktop) with
    /// one tile per entry of the desktop layout file, the list of the same entries (pnlMainList),
    /// the signed-in user and location (pnlLoginUserDtl) and the help (pnlHelp). A click on the
    /// desktop hides the three panels; the menu shows them again. The forms it opens host WPF and
    /// open as dialogs, as the program's own code opens them.
    /// </summary>
    public class frmMain : Form
    {
        /// <summary>Width and height of one cell of the desktop, in pixels.</summary>
        private const int TileCell = 90;

        /// <summary>
        /// The desktop layout file: one Tile per entry, with its Text, FormID, IsReport (a report,
        /// else a data-entry form), Row and Col. Row and Col both 0 let the desktop place the tile
        /// in the next free cell.
        /// </summary>
        private readonly string strLayoutFile;
        private readonly DataSet dsLayout = new DataSet("DesktopLayout");
        private readonly SwilDesktop desktop = new SwilDesktop();

        /// <summary>The form ID of each form made by GetFormInstance.</summary>
        private readonly ConditionalWeakTable<Form, object> formIDs = new ConditionalWeakTable<Form, object>();

        public frmMain()
        {
            Text = SystemClass.General.gblstrRGProductName;
            IsMdiContainer = true;
            Bounds = Screen.PrimaryScreen.WorkingArea;
            WindowState = FormWindowState.Maximized;

            ListBox lstMain = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            Panel pnlMainList = new Panel { Name = "pnlMainList", Dock = DockStyle.Left, Width = 220 };
            pnlMainList.Controls.Add(lstMain);

            Panel pnlLoginUserDtl = new Panel { Name = "pnlLoginUserDtl", Dock = DockStyle.Top, Height = 24 };
            pnlLoginUserDtl.Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleLeft,
                Text = "User: " + ConfigurationManager.AppSettings["UserName"] + "    Location: " + ConfigurationManager.AppSettings["LocationName"],
            });

            Button btnHelp = new Button { Text = "Help", Dock = DockStyle.Top };
            btnHelp.Click += btnHelp_Click;
            Panel pnlHelp = new Panel { Name = "pnlHelp", Dock = DockStyle.Right, Width = 90 };
            pnlHelp.Controls.Add(btnHelp);

            MenuStrip mnuMain = new MenuStrip();
            mnuMain.Items.Add("Menu", null, (sender, e) => pnlMainList.Visible = true);
            mnuMain.Items.Add("User", null, (sender, e) => pnlLoginUserDtl.Visible = true);
            mnuMain.Items.Add("Help", null, (sender, e) => pnlHelp.Visible = true);
            MainMenuStrip = mnuMain;

            ElementHost hostDesktop = new ElementHost { Dock = DockStyle.Fill, Child = desktop };
            // Docking takes the last added first: the menu, then the panels, the desktop the rest.
            Controls.AddRange(new Control[] { hostDesktop, pnlHelp, pnlMainList, pnlLoginUserDtl, mnuMain });

            // The desktop is a grid of cells filling the window as it opens.
            for (int row = 0; row < hostDesktop.Height / TileCell; row++)
            {
                desktop.grid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition { Height = new System.Windows.GridLength(TileCell) });
            }
            for (int col = 0; col < hostDesktop.Width / TileCell; col++)
            {
                desktop.grid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = new System.Windows.GridLength(TileCell) });
            }

            strLayoutFile = Path.Combine(SystemClass.General.gblstrExecutableDir, ConfigurationManager.AppSettings["DesktopLayout"]);
            DataTable dtTile = dsLayout.Tables.Add("Tile");
            dtTile.Columns.Add("Text", typeof(string));
            dtTile.Columns.Add("FormID", typeof(long));
            dtTile.Columns.Add("IsReport", typeof(bool));
            dtTile.Columns.Add("Row", typeof(int));
            dtTile.Columns.Add("Col", typeof(int));
            dsLayout.ReadXml(strLayoutFile);

            using (Bitmap imgBlank = new Bitmap(30, 30))
            {
                foreach (DataRow entry in dtTile.Rows)
                {
                    System.Windows.Controls.Button tile = desktop.CreateButton((string)entry["Text"], imgBlank, (int)entry["Row"], (int)entry["Col"]);
                    tile.Tag = entry;
                    tile.Click += (sender, e) => OpenEntry(entry);
                    lstMain.Items.Add(entry["Text"]);
                }
            }
            lstMain.MouseClick += (sender, e) =>
            {
                int index = lstMain.IndexFromPoint(e.Location);
                if (index != ListBox.NoMatches)
                {
                    OpenEntry(dtTile.Rows[index]);
                }
            };
        }

        /// <summary>
        /// Opens an entry of the desktop: a report through DynamicReport, a data-entry form as a
        /// dialog.
        /// </summary>
        private void OpenEntry(DataRow entry)
        {
            if ((bool)entry["IsReport"])
            {
                using (DynamicForms.DynamicReport report = new DynamicForms.DynamicReport())
                {
                    report.ShowReport(entry["FormID"]);
                }
            }
            else
            {
                using (Form form = GetFormInstance(entry["FormID"].ToString(), false))
                {
                    form.ShowDialog(this);
                }
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            DynamicForms.frmHelp help = new DynamicForms.frmHelp();
            new System.Windows.Interop.WindowInteropHelper(help).Owner = Handle;
            help.ShowDialog();
        }

        /// <summary>
        /// Saves the desktop layout: writes each tile's row and column back to the layout file.
        /// </summary>
        public void SetDesktopButtonLayout()
        {
            foreach (System.Windows.Controls.Button tile in desktop.grid.Children.OfType<System.Windows.Controls.Button>())
            {
                DataRow entry = (DataRow)tile.Tag;
                entry["Row"] = System.Windows.Controls.Grid.GetRow(tile);
                entry["Col"] = System.Windows.Controls.Grid.GetColumn(tile);
            }
            dsLayout.WriteXml(strLayoutFile);
        }

        /// <summary>
        /// Creates (does not show) the form with the given ID. The forms of this program are its
        /// dynamic forms, so it is a frmDynamic on a new record. The callers pass true from the
        /// buttons of a dynamic form and false from a grid link; the form is made alike for both.
        /// </summary>
        public Form GetFormInstance(string formID, bool IsFromButton)
        {
            return NewDynamicForm(Convert.ToInt64(formID), "");
        }

        /// <summary>
        /// Returns the form made by GetFormInstance set to open the document (tranNo, ourID). A
        /// dynamic form opens on its record key, given to it as it is made: the record's own ID
        /// (ourID), so the form is made anew on that key and the given one disposed. Both 0 means
        /// no record: the caller gives the data as DynamicXML, and the form is returned as it is.
        /// The callers pass true, "", "", 0 and 0 for the rest, which a dynamic form does not need.
        /// </summary>
        public Form ShowFormFromDynamic(object form, long tranNo, long ourID, bool IsFromDynamic, string strText1, string strText2, int nValue1, int nValue2)
        {
            if (tranNo == 0 && ourID == 0)
            {
                return (Form)form;
            }
            object formID;
            formIDs.TryGetValue((Form)form, out formID);
            ((Form)form).Dispose();
            return NewDynamicForm((long)formID, ourID.ToString());
        }

        private Form NewDynamicForm(long formID, string idValue)
        {
            frmDynamic form = new frmDynamic(formID, idValue, idValue);
            formIDs.Add(form, formID);
            return form;
        }
    }
}
