// Stand-in for the auto-complete service of the program's web-service server: the query a spec
// describes runs on the store's database.
using System.Data;

namespace wsTrekkerWinServices
{
    public class wsGlobalServices
    {
        /// <summary>
        /// Up to maxRows rows (display, value) of a table whose display text starts with the
        /// prefix, within the where clause, ordered by the order-by (else by the display text);
        /// spec is "Display`Value`Table`Where`OrderBy".
        /// </summary>
        public DataSet wsGetAutoCompleteData(string prefix, int maxRows, string spec)
        {
            string[] parts = spec.Split('`');
            string where = parts.Length > 3 && parts[3].Trim() != "" ? "(" + parts[3] + ") And " : "";
            string order = parts.Length > 4 && parts[4].Trim() != "" ? parts[4] : parts[0];
            string sql = "Select " + parts[0] + ", " + parts[1] + " From " + parts[2] + " Where " + where + parts[0] + " Like @Prefix || '%' Order By " + order + " Limit @MaxRows";
            return Store.Query(sql, new string[] { "Prefix", "MaxRows" }, new object[] { prefix, maxRows });
        }
    }
}
