using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using GeneralClass;
using wsTrekkerWinServices;

namespace BaseForms
{
    /// <summary>
    /// A picker that lists rows with check boxes, one tab per list. Each list hands back the ids
    /// (column 0) of its ticked rows as comma-separated text; the ticks live in the bool column
    /// Selected of the table shown. A list is pre-ticked from its text when the form loads and
    /// writes its text back on OK; Cancel leaves every text as it was.
    /// </summary>
    public class frmFilter : Form
    {
        /// <summary>
        /// The ids of the ticked rows of the list given to SetList, comma-separated; "" when none
        /// is ticked (no filter). Set before showing to pre-tick those ids.
        /// </summary>
        public string strFilterParty = "";

        protected TabControl tabLists;
        protected Button btnOK;
        protected Button btnCancel;
        private readonly List<CheckList> lists = new List<CheckList>();

        public frmFilter()
        {
            Size = new System.Drawing.Size(420, 480);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;

            tabLists = new TabControl();
            tabLists.Dock = DockStyle.Fill;

            btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);

            btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;

            FlowLayoutPanel pnlButtons = UIGeneral.CreateButtonStrip(btnCancel, btnOK);

            // The list fills what the button strip, docked first, leaves.
            Controls.Add(tabLists);
            Controls.Add(pnlButtons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Shows the rows of the list (column 0 the id, column 1 the text shown) with check boxes;
        /// their ticks are read from and written to strFilterParty.
        /// </summary>
        public void SetList(string caption, DataTable list)
        {
            Text = caption;
            AddList(caption, list, () => strFilterParty, value => strFilterParty = value);
        }

        /// <summary>
        /// Adds a tab with the id/name list of a stored table (wsGetList with PKID and Name).
        /// </summary>
        protected void AddList(string table, Func<string> read, Action<string> write)
        {
            AddList(table, new wsGeneralService().wsGetList(table, "PKID", "Name").Tables[0], read, write);
        }

        /// <summary>
        /// Adds a tab with the rows of the list (column 0 the id, column 1 the text shown): ticked
        /// from read() when the form loads, its ticked ids passed to write() on OK.
        /// </summary>
        protected void AddList(string caption, DataTable list, Func<string> read, Action<string> write)
        {
            CheckList lst = new CheckList(list, read, write);
            lst.Name = "lst" + caption;
            TabPage page = new TabPage(caption);
            page.Name = caption;
            page.Controls.Add(lst);
            tabLists.TabPages.Add(page);
            lists.Add(lst);
        }

        protected override void OnLoad(EventArgs e)
        {
            foreach (CheckList lst in lists)
            {
                lst.Tick(lst.Read());
            }
            base.OnLoad(e);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            foreach (CheckList lst in lists)
            {
                lst.Write(lst.Ticked());
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The checked list of one table: a tick sets the row's Selected column.
        /// </summary>
        private class CheckList : CheckedListBox
        {
            public readonly Func<string> Read;
            public readonly Action<string> Write;
            private readonly DataTable table;

            public CheckList(DataTable list, Func<string> read, Action<string> write)
            {
                table = list;
                Read = read;
                Write = write;
                if (!table.Columns.Contains("Selected"))
                {
                    table.Columns.Add("Selected", typeof(bool)).DefaultValue = false;
                }
                Dock = DockStyle.Fill;
                CheckOnClick = true;
                DisplayMember = table.Columns[1].ColumnName;
                foreach (DataRowView drv in table.DefaultView)
                {
                    Items.Add(drv, SwilConvert.ToBoolean(drv["Selected"]));
                }
                ItemCheck += new ItemCheckEventHandler(CheckList_ItemCheck);
            }

            /// <summary>
            /// Ticks the rows whose id is in the comma-separated text, and only those.
            /// </summary>
            public void Tick(string ids)
            {
                List<string> idList = new List<string>();
                foreach (string id in SwilConvert.ToString(ids).Split(','))
                {
                    idList.Add(id.Trim());
                }
                for (int i = 0; i < Items.Count; i++)
                {
                    DataRow dr = ((DataRowView)Items[i]).Row;
                    dr["Selected"] = idList.Contains(SwilConvert.ToString(dr[0]));
                    SetItemChecked(i, (bool)dr["Selected"]);
                }
            }

            /// <summary>
            /// The ids of the rows whose Selected column is set, comma-separated; "" for none.
            /// </summary>
            public string Ticked()
            {
                List<string> ids = new List<string>();
                foreach (DataRow dr in table.Rows)
                {
                    if (dr.RowState != DataRowState.Deleted && SwilConvert.ToBoolean(dr["Selected"]))
                    {
                        ids.Add(SwilConvert.ToString(dr[0]));
                    }
                }
                return string.Join(",", ids);
            }

            private void CheckList_ItemCheck(object sender, ItemCheckEventArgs e)
            {
                ((DataRowView)Items[e.Index]).Row["Selected"] = e.NewValue == CheckState.Checked;
            }
        }
    }
}
