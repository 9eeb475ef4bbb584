using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using GeneralClass;
using SystemClass;

namespace ReportBase
{
    /// <summary>
    /// The report grid: shows a table of the report's DataSet as its column list says (captions,
    /// which columns show) in the saved column layout, with a footer line holding the grand totals
    /// of the columns that ask for one.
    /// </summary>
    public class SwilFlexGrid : C1FlexGrid
    {
        private readonly Label lblGrandTotal = new Label { Name = "lblGrandTotal", Dock = DockStyle.Bottom, Height = 20, Visible = false };

        public SwilFlexGrid()
        {
            Controls.Add(lblGrandTotal);
        }

        /// <summary>
        /// The saved column layout the next BindData applies ("Name:DisplayIndex:Width,...",
        /// optionally "~RowHeight" after it); "" for none.
        /// </summary>
        internal string ColumnLayout = "";

        /// <summary>
        /// Binds the table: the columns of the list show with their captions (the column name when
        /// the caption is empty), the others are hidden; the saved layout is applied, and the
        /// footer shows the grand total of each listed column whose ShowGrandTotal is set.
        /// </summary>
        public void BindData(List<General.ColumnStr> columns, DataSet data, string tableName)
        {
            DataTable table = data.Tables[tableName];
            DataView view = new DataView(table);
            DataSource = view;
            foreach (Column col in Cols)
            {
                if (col.Name != "")
                {
                    General.ColumnStr str = columns.Find(each => each.ColumnName == col.Name);
                    col.Visible = str != null;
                    if (str != null)
                    {
                        col.Caption = CaptionOf(str);
                    }
                }
            }
            ApplyLayout(table.Columns.Count);
            List<string> totals = new List<string>();
            foreach (General.ColumnStr str in columns)
            {
                if (str.ShowGrandTotal && table.Columns.Contains(str.ColumnName))
                {
                    decimal total = 0;
                    foreach (DataRowView drv in view)
                    {
                        total += SwilConvert.ToDecimal(drv[str.ColumnName]);
                    }
                    totals.Add(CaptionOf(str) + ": " + total.ToString("N2"));
                }
            }
            lblGrandTotal.Text = totals.Count == 0 ? "" : "Grand Total   " + string.Join("   ", totals);
            lblGrandTotal.Visible = totals.Count > 0;
        }

        private static string CaptionOf(General.ColumnStr column)
        {
            return column.Caption == "" ? column.ColumnName : column.Caption;
        }

        /// <summary>
        /// Moves and sizes the columns named in the saved layout: each goes to its saved place
        /// (applied from the first place on, so every named column ends where it was saved), and
        /// takes its saved width when that is above 0. Unknown names and places are skipped.
        /// </summary>
        private void ApplyLayout(int columnCount)
        {
            List<string[]> entries = new List<string[]>();
            foreach (string entry in ColumnLayout.Split('~')[0].Split(','))
            {
                string[] parts = entry.Split(':');
                if (parts.Length >= 3 && Cols.Contains(parts[0]))
                {
                    entries.Add(parts);
                }
            }
            entries.Sort((a, b) => SwilConvert.ToInt32(a[1]).CompareTo(SwilConvert.ToInt32(b[1])));
            foreach (string[] parts in entries)
            {
                Column col = Cols[parts[0]];
                int place = SwilConvert.ToInt32(parts[1]);
                if (place >= 0 && place < columnCount)
                {
                    col.DisplayIndex = place;
                }
                if (SwilConvert.ToInt32(parts[2]) > 0)
                {
                    col.Width = SwilConvert.ToInt32(parts[2]);
                }
            }
        }
    }
}
