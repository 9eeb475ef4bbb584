// Stand-in for the saved-query service of the program's web-service server: the saved queries and
// their steps come from the store, and a step's SQL (column Query of its QueryStep row) runs on the
// store's database.
using System;
using System.Data;

namespace wsTrekkerWinServices
{
    public class wsQueryDesigner
    {
        /// <summary>
        /// The saved query: Tables[0] its header, Tables[1] its steps.
        /// </summary>
        public DataSet wsGetUniqueQuery(long QueryID)
        {
            DataSet ds = Store.Result("Query", Store.Find("Query", "PKID", QueryID));
            ds.Merge(Store.Result("QueryStep", Store.Find("QueryStep", "FKQueryID", QueryID)));
            return ds;
        }

        public DataSet wsUniqueGet(long QueryID)
        {
            return wsGetUniqueQuery(QueryID);
        }

        /// <summary>
        /// Runs step StepID of the query with the first count name/value pairs.
        /// </summary>
        public DataSet wsGetQuery(string[] names, object[] values, int count, long QueryID, int StepID, DataSet dsPrev)
        {
            Array.Resize(ref names, Math.Min(count, names.Length));
            return RunStep(QueryID, StepID, names, values);
        }

        public DataSet wsGetQuery(string[] names, object[] values, int count, long QueryID, int StepID, DataSet dsReport, DataSet dsQueryList, int QueryIndex)
        {
            return wsGetQuery(names, values, count, QueryID, StepID, dsReport);
        }

        /// <summary>
        /// Runs the first step of the query of that name with the two dates (@FromDate, @ToDate).
        /// </summary>
        public DataSet wsGetQuery(string QueryName, DateTime from, DateTime to)
        {
            long QueryID = 0;
            foreach (DataRow dr in Store.Find("Query", "QueryName", QueryName))
            {
                QueryID = (long)dr["PKID"];
            }
            return RunStep(QueryID, 1, new string[] { "@FromDate", "@ToDate" }, new object[] { from, to });
        }

        public DataSet wsGetQuery(long QueryID, int StepID, DateTime from, DateTime to, string ID, string filterProduct, string filterCustomer, string filterVendor, string filterAccount, string filter1, string filter2, DataSet dsPrev)
        {
            string[] names = { "@FromDate", "@ToDate", "@ID", "@FilterProduct", "@FilterCustomer", "@FilterVendor", "@FilterAccount", "@Filter1", "@Filter2" };
            return RunStep(QueryID, StepID, names, new object[] { from, to, ID, filterProduct, filterCustomer, filterVendor, filterAccount, filter1, filter2 });
        }

        /// <summary>
        /// Hands over the parameters of the SQL statement that the server runs next; the statement
        /// that follows (a validation query) is given them again, so nothing is kept.
        /// </summary>
        public void wsSetQueryStatement(string[] names, object[] values)
        {
        }

        /// <summary>
        /// The result of a step: the tables of its SQL (one empty table when the query has no such
        /// step), the first with the column StepID that every step result carries.
        /// </summary>
        private DataSet RunStep(long QueryID, int StepID, string[] names, object[] values)
        {
            DataSet ds = Store.EmptyResult();
            foreach (DataRow dr in Store.Find("QueryStep", "FKQueryID", QueryID, "StepID", StepID))
            {
                ds = Store.Query((string)dr["Query"], names, values);
            }
            if (ds.Tables.Count == 0)
            {
                ds = Store.EmptyResult();
            }
            DataTable dt = ds.Tables[0];
            if (!dt.Columns.Contains("StepID"))
            {
                dt.Columns.Add("StepID", typeof(int));
                foreach (DataRow dr in dt.Rows)
                {
                    dr["StepID"] = StepID;
                }
            }
            return ds;
        }
    }
}
