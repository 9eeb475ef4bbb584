// Stand-in for the database behind the program's web-service server: one DataSet read from the
// data file that ships beside this assembly (path from the appSetting "wsTrekkerWinServicesData").
// What the program saves through the services is kept in it for the life of the process.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;

namespace wsTrekkerWinServices
{
    internal static class Store
    {
        private static DataSet data;
        private static readonly object sync = new object();

        /// <summary>
        /// The whole store, read from the data file on first use.
        /// </summary>
        internal static DataSet Data
        {
            get
            {
                lock (sync)
                {
                    if (data == null)
                    {
                        string path = ConfigurationManager.AppSettings["wsTrekkerWinServicesData"];
                        if (string.IsNullOrEmpty(path))
                        {
                            path = Path.Combine(Path.GetDirectoryName(new Uri(typeof(Store).Assembly.CodeBase).LocalPath), "wsTrekkerWinServices.xml");
                        }
                        DataSet ds = new DataSet();
                        ds.ReadXml(path, XmlReadMode.ReadSchema);
                        data = ds;
                    }
                    return data;
                }
            }
        }

        /// <summary>
        /// The rows of a stored table whose columns hold the given values (pairs of column name and
        /// value); none when the table is not in the store.
        /// </summary>
        internal static List<DataRow> Find(string table, params object[] columnValues)
        {
            List<DataRow> found = new List<DataRow>();
            DataTable dt = Data.Tables[table];
            if (dt == null)
            {
                return found;
            }
            foreach (DataRow dr in dt.Rows)
            {
                bool match = true;
                for (int i = 0; i < columnValues.Length; i += 2)
                {
                    if (!Equals(dr[(string)columnValues[i]], Convert.ChangeType(columnValues[i + 1], dt.Columns[(string)columnValues[i]].DataType)))
                    {
                        match = false;
                        break;
                    }
                }
                if (match)
                {
                    found.Add(dr);
                }
            }
            return found;
        }

        /// <summary>
        /// A DataSet with one table holding copies of the given rows, with the columns of the stored
        /// table (all of them, or only those named; text columns when the store has no such table).
        /// </summary>
        internal static DataSet Result(string table, IEnumerable<DataRow> rows, params string[] columns)
        {
            DataSet ds = new DataSet();
            DataTable source = Data.Tables[table];
            DataTable dt = columns.Length == 0 && source != null ? source.Clone() : new DataTable(table);
            foreach (string column in columns)
            {
                dt.Columns.Add(column, source == null ? typeof(string) : source.Columns[column].DataType);
            }
            foreach (DataRow dr in rows)
            {
                DataRow copy = dt.NewRow();
                foreach (DataColumn dc in dt.Columns)
                {
                    copy[dc.ColumnName] = dr[dc.ColumnName];
                }
                dt.Rows.Add(copy);
            }
            ds.Tables.Add(dt);
            return ds;
        }

        /// <summary>
        /// The answer to a call whose work is running SQL text on SQL Server, which this stand-in
        /// can't do: a DataSet with one empty table.
        /// </summary>
        internal static DataSet EmptyResult()
        {
            DataSet ds = new DataSet();
            ds.Tables.Add(new DataTable("Table"));
            return ds;
        }
    }
}
