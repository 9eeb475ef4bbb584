using System.Windows.Controls;
using C1.WPF.DataGrid;

namespace BrironexControlsWPF
{
    /// <summary>
    /// The program's data grid: a C1DataGrid that shows the rows of a DataView, with the name of
    /// the rows' key column.
    /// </summary>
    public class BrironexTrueDbGrid : C1DataGrid
    {
        private bool isExtraFeature;

        /// <summary>The name of the rows' key column; "" when none.</summary>
        public string DataKeyField { get; set; } = "";

        /// <summary>
        /// The extra features of a report view: rows copied (Ctrl+C) take the column headers
        /// along, ready to paste into a spreadsheet.
        /// </summary>
        public bool IsExtraFeature
        {
            get { return isExtraFeature; }
            set
            {
                isExtraFeature = value;
                ClipboardCopyMode = value ? DataGridClipboardCopyMode.IncludeHeader : DataGridClipboardCopyMode.ExcludeHeader;
            }
        }

        /// <summary>True when a column of that name is in Columns.</summary>
        public bool ContainsColumn(string name)
        {
            return Columns.Contains(name);
        }
    }
}
