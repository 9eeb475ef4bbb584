using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SwilDataControls
{
    /// <summary>
    /// Base class of the tables of the typed DataSets.
    /// </summary>
    public class SwilDataTable : DataTable
    {
        public SwilDataTable()
        {
        }

        public SwilDataTable(string tableName) : base(tableName)
        {
        }

        /// <summary>Number of rows.</summary>
        public int Count
        {
            get { return Rows.Count; }
        }

        /// <summary>Adds a column of the type for each name.</summary>
        protected void AddColumns(Type type, params string[] names)
        {
            foreach (string name in names)
            {
                Columns.Add(name, type);
            }
        }
    }

    /// <summary>
    /// A table whose rows are of type TRow: indexer, filtered rows and enumeration give typed
    /// rows. A table of typed rows creates them in NewRowFromBuilder.
    /// </summary>
    public class SwilDataTable<TRow> : SwilDataTable, IEnumerable<TRow> where TRow : DataRow
    {
        public SwilDataTable()
        {
        }

        public SwilDataTable(string tableName) : base(tableName)
        {
        }

        public TRow this[int index]
        {
            get { return (TRow)Rows[index]; }
        }

        /// <summary>The rows that match the filter expression (as DataTable.Select).</summary>
        public TRow[] GetSelectedRows(string filter)
        {
            return Select(filter).Cast<TRow>().ToArray();
        }

        public IEnumerator<TRow> GetEnumerator()
        {
            return Rows.Cast<TRow>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        protected override Type GetRowType()
        {
            return typeof(TRow);
        }
    }
}
