// Stand-in for the auto-complete service of the program's web-service server: it answers from the
// store's tables. The where clause of the spec is SQL text for the server's SQL Server and is not
// run here.
using System;
using System.Collections.Generic;
using System.Data;
using GeneralClass;

namespace wsTrekkerWinServices
{
    public class wsGlobalServices
    {
        /// <summary>
        /// Up to maxRows rows (display, value) of a stored table whose display text starts with the
        /// prefix, ordered by the order-by column (else by the display text); spec is
        /// "Display`Value`Table`Where`OrderBy".
        /// </summary>
        public DataSet wsGetAutoCompleteData(string prefix, int maxRows, string spec)
        {
            string[] parts = spec.Split('`');
            string display = parts[0], value = parts[1], table = parts[2];
            string order = parts.Length > 4 && Store.Data.Tables[table] != null && Store.Data.Tables[table].Columns.Contains(parts[4].Trim()) ? parts[4].Trim() : display;
            List<DataRow> rows = new List<DataRow>();
            foreach (DataRow dr in Store.Find(table))
            {
                if (SwilConvert.ToString(dr[display]).StartsWith(SwilConvert.ToString(prefix), StringComparison.OrdinalIgnoreCase))
                {
                    rows.Add(dr);
                }
            }
            rows.Sort((a, b) => Comparer<object>.Default.Compare(a[order], b[order]));
            return Store.Result(table, rows.GetRange(0, Math.Min(maxRows, rows.Count)), display, value);
        }
    }
}
