// Stand-in for the ComponentOne WinForms grid (namespace C1.Win.C1FlexGrid), which no package
// registry here serves. Called members only. C1FlexGrid is a read-only, full-row-select
// DataGridView that generates its columns from the bound data. Grid indexes count one fixed row
// (the header row) and one fixed column (the row headers) first: grid row r is DataGridView row
// r - Rows.Fixed, and Cols[i] for i >= 1 is DataGridView column i - 1.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    /// <summary>The grid. A double click on a data row raises its DoubleClick event.</summary>
    public class C1FlexGrid : UserControl
    {
        private readonly DataGridView grid = new DataGridView();

        public C1FlexGrid()
        {
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.MultiSelect = false;
            grid.AutoGenerateColumns = true;
            // With its own binding context the grid binds (and Cols and Rows can be read) before
            // it is on a form.
            grid.BindingContext = new BindingContext();
            grid.CellDoubleClick += (sender, e) =>
            {
                if (e.RowIndex >= 0)
                {
                    OnDoubleClick(EventArgs.Empty);
                }
            };
            Controls.Add(grid);
            Cols = new ColumnCollection(grid);
            Rows = new RowCollection(grid);
        }

        public ColumnCollection Cols { get; }

        public RowCollection Rows { get; }

        /// <summary>
        /// The current row, counting the fixed row (the first data row is Rows.Fixed); -1 when
        /// there is none.
        /// </summary>
        public int Row
        {
            get { return grid.CurrentRow == null ? -1 : grid.CurrentRow.Index + Rows.Fixed; }
            set
            {
                // The current cell goes to the first visible column of the row.
                DataGridViewColumn column = null;
                foreach (DataGridViewColumn each in grid.Columns)
                {
                    if (each.Visible && (column == null || each.DisplayIndex < column.DisplayIndex))
                    {
                        column = each;
                    }
                }
                if (value < Rows.Fixed || column == null)
                {
                    grid.CurrentCell = null;
                }
                else
                {
                    grid.CurrentCell = grid.Rows[value - Rows.Fixed].Cells[column.Index];
                }
            }
        }

        /// <summary>The bound DataTable or DataView; null when unbound.</summary>
        public object DataSource
        {
            get { return grid.DataSource; }
            set { grid.DataSource = value; }
        }
    }

    /// <summary>
    /// The columns: the fixed column (index 0, Name "") followed by the columns of the bound data.
    /// </summary>
    public class ColumnCollection : IEnumerable<Column>
    {
        private readonly DataGridView grid;

        internal ColumnCollection(DataGridView grid)
        {
            this.grid = grid;
        }

        public Column this[int index]
        {
            get { return new Column(grid, index == 0 ? null : grid.Columns[index - 1]); }
        }

        /// <summary>The column of this data column name; null when there is none.</summary>
        public Column this[string name]
        {
            get
            {
                DataGridViewColumn column = Find(grid, name);
                return column == null ? null : new Column(grid, column);
            }
        }

        public bool Contains(string name)
        {
            return Find(grid, name) != null;
        }

        public IEnumerator<Column> GetEnumerator()
        {
            for (int i = 0; i <= grid.Columns.Count; i++)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal static DataGridViewColumn Find(DataGridView grid, string name)
        {
            foreach (DataGridViewColumn column in grid.Columns)
            {
                if (Column.NameOf(column) == name)
                {
                    return column;
                }
            }
            return null;
        }
    }

    /// <summary>A grid column: a DataGridView column, or the row headers for the fixed column.</summary>
    public class Column
    {
        private readonly DataGridView grid;
        private readonly DataGridViewColumn column;

        internal Column(DataGridView grid, DataGridViewColumn column)
        {
            this.grid = grid;
            this.column = column;
        }

        /// <summary>The data column name; "" for the fixed column.</summary>
        public string Name
        {
            get { return column == null ? "" : NameOf(column); }
        }

        /// <summary>The header text.</summary>
        public string Caption
        {
            get { return column == null ? "" : column.HeaderText; }
            set { column.HeaderText = value; }
        }

        /// <summary>The width of a data column in pixels.</summary>
        public int Width
        {
            get { return column.Width; }
            set { column.Width = value; }
        }

        /// <summary>
        /// The place of a data column among the data columns as shown (0 the first); setting it
        /// moves the column there.
        /// </summary>
        public int DisplayIndex
        {
            get { return column.DisplayIndex; }
            set { column.DisplayIndex = value; }
        }

        public bool Visible
        {
            get { return column == null ? grid.RowHeadersVisible : column.Visible; }
            set
            {
                if (column == null)
                {
                    grid.RowHeadersVisible = value;
                }
                else
                {
                    column.Visible = value;
                }
            }
        }

        internal static string NameOf(DataGridViewColumn column)
        {
            return string.IsNullOrEmpty(column.DataPropertyName) ? column.Name : column.DataPropertyName;
        }
    }

    /// <summary>The rows: the fixed (header) row followed by the data rows.</summary>
    public class RowCollection
    {
        private readonly DataGridView grid;

        internal RowCollection(DataGridView grid)
        {
            this.grid = grid;
        }

        /// <summary>All rows, the fixed row included.</summary>
        public int Count
        {
            get { return grid.Rows.Count + Fixed; }
        }

        /// <summary>The number of fixed rows: the header row.</summary>
        public int Fixed
        {
            get { return 1; }
        }

        public Row this[int index]
        {
            get { return new Row(grid, index < Fixed ? null : grid.Rows[index - Fixed]); }
        }
    }

    /// <summary>A grid row: a DataGridView row, or the header row for the fixed row.</summary>
    public class Row
    {
        private readonly DataGridView grid;
        private readonly DataGridViewRow row;

        internal Row(DataGridView grid, DataGridViewRow row)
        {
            this.grid = grid;
            this.row = row;
        }

        /// <summary>The bound item of the row (a DataRowView); null for the fixed row.</summary>
        public object DataSource
        {
            get { return row == null ? null : row.DataBoundItem; }
        }

        /// <summary>
        /// The cell value in the column of this data column name (the caption in the fixed row);
        /// null when there is no such column.
        /// </summary>
        public object this[string columnName]
        {
            get
            {
                DataGridViewColumn column = ColumnCollection.Find(grid, columnName);
                if (column == null)
                {
                    return null;
                }
                return row == null ? column.HeaderText : row.Cells[column.Index].Value;
            }
        }
    }
}
