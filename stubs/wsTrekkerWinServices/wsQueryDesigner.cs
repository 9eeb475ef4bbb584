// Stand-in for the saved-query service of the program's web-service server: the saved queries and
// their steps come from the store; a step's SQL can only run on the server's SQL Server, so running
// one answers with an empty result of the shape the callers read.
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

        public DataSet wsGetQuery(string[] names, object[] values, int count, long QueryID, int StepID, DataSet dsPrev)
        {
            return StepResult();
        }

        public DataSet wsGetQuery(string[] names, object[] values, int count, long QueryID, int StepID, DataSet dsReport, DataSet dsQueryList, int QueryIndex)
        {
            return StepResult();
        }

        public DataSet wsGetQuery(string QueryName, DateTime from, DateTime to)
        {
            return StepResult();
        }

        public DataSet wsGetQuery(long QueryID, int StepID, DateTime from, DateTime to, string ID, string filterProduct, string filterCustomer, string filterVendor, string filterAccount, string filter1, string filter2, DataSet dsPrev)
        {
            return StepResult();
        }

        /// <summary>
        /// Hands over the parameters of the SQL statement that the server runs next; nothing runs
        /// SQL here.
        /// </summary>
        public void wsSetQueryStatement(string[] names, object[] values)
        {
        }

        /// <summary>
        /// The result of a query step, run on SQL Server: not possible here, so an empty table with
        /// the StepID column that every step result carries.
        /// </summary>
        private DataSet StepResult()
        {
            DataSet ds = Store.EmptyResult();
            ds.Tables[0].Columns.Add("StepID", typeof(int));
            return ds;
        }
    }
}
