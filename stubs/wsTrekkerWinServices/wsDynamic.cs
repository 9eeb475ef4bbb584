// Stand-in for the dynamic-form service of the program's web-service server: form definitions and
// filter nodes come from the store; the SQL text of a definition runs on the store's database.
using System.Data;
using System.IO;
using System.Net;
using SwilDataControls.DataSets;

namespace wsTrekkerWinServices
{
    public class wsDynamic
    {
        /// <summary>
        /// The definition that wsDynamicFrmGet fills; callers hold this object before the call.
        /// </summary>
        public dsDynamicFrm dsFrmDef = new dsDynamicFrm();

        /// <summary>
        /// Fills dsFrmDef in place with the definition of the form: the rows of each of its tables
        /// that the store holds for FormID.
        /// </summary>
        public void wsDynamicFrmGet(long FormID)
        {
            dsFrmDef.Clear();
            foreach (DataTable dt in dsFrmDef.Tables)
            {
                foreach (DataRow dr in Store.Find(dt.TableName, "FormID", FormID))
                {
                    DataRow row = dt.NewRow();
                    foreach (DataColumn dc in dt.Columns)
                    {
                        row[dc] = dr[dc.ColumnName];
                    }
                    dt.Rows.Add(row);
                }
            }
            dsFrmDef.AcceptChanges();
        }

        /// <summary>
        /// Runs an SQL batch; its result sets, one table each.
        /// </summary>
        public DataSet GetDataSetByQuery(string sql)
        {
            return Store.Query(sql, null, null);
        }

        /// <summary>
        /// Runs SQL with named parameters; its result sets, one table each.
        /// </summary>
        public DataSet GetDataSetByQuery(string sql, string[] names, object[] values)
        {
            return Store.Query(sql, names, values);
        }

        /// <summary>
        /// The first cell of what the SQL returns; DBNull when it returns no row.
        /// </summary>
        public object ExecuteClientQueryReturnObject(string sql, string[] names, object[] values)
        {
            return Store.Scalar(sql, names, values);
        }

        /// <summary>
        /// Runs the add ('0') or update ('1') SQL of a form, in one transaction when BeginTran is
        /// set; false when it fails.
        /// </summary>
        public bool wsSaveData(string sql, string[] names, object[] values, char mode, long FormID, bool BeginTran, bool RetValReq)
        {
            return Store.Execute(sql, names, values, BeginTran);
        }

        /// <summary>
        /// Hands data to the server method named; the store keeps it under that name for
        /// wsGetExtraData.
        /// </summary>
        public void wsSaveExtraData(DataSet data, string methodName)
        {
            DataTable dt = Store.Data.Tables["ExtraData"];
            foreach (DataRow dr in Store.Find("ExtraData", "Method", methodName))
            {
                dt.Rows.Remove(dr);
            }
            dt.Rows.Add(methodName, data.GetXml());
        }

        /// <summary>
        /// The data of the server method named: what was last handed to it, else an empty result.
        /// </summary>
        public DataSet wsGetExtraData(string methodName)
        {
            foreach (DataRow dr in Store.Find("ExtraData", "Method", methodName))
            {
                DataSet ds = new DataSet();
                ds.ReadXml(new StringReader((string)dr["Data"]));
                return ds;
            }
            return Store.EmptyResult();
        }

        /// <summary>
        /// Validates a transaction service's data; the base services have no rules, so no messages.
        /// </summary>
        public dsMessage wsValidData(wsTran service, SystemClass.General.FormMode mode)
        {
            return new dsMessage();
        }

        /// <summary>
        /// Posts the report data (DataSet XML) to the Web API of the next step of the query
        /// (column WebAPI of step StepID + 1). A failing call throws its WebException.
        /// </summary>
        public void wsCallWebAPI(DataSet dsReport, DataSet dsQueryList, int StepID, long QueryID, bool IsSchedule)
        {
            foreach (DataRow dr in dsQueryList.Tables[1].Rows)
            {
                if (GeneralClass.SwilConvert.ToInt64(dr["FKQueryID"]) == QueryID && GeneralClass.SwilConvert.ToInt32(dr["StepID"]) == StepID + 1)
                {
                    using (WebClient client = new WebClient())
                    {
                        client.Headers[HttpRequestHeader.ContentType] = "application/xml";
                        client.UploadString(GeneralClass.SwilConvert.ToString(dr["WebAPI"]), dsReport.GetXml());
                    }
                }
            }
        }

        /// <summary>
        /// The filter nodes under parentId of a filter definition; Query holds the SQL of the
        /// child list.
        /// </summary>
        public DataSet wsQueryGetFilterNodes(string parentId, string filterDefinition)
        {
            return Store.Result("FilterNode", Store.Find("FilterNode", "ParentID", parentId, "Filter", filterDefinition));
        }
    }
}
