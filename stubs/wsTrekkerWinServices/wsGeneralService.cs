// Stand-in for the general service of the program's web-service server: lists, document series,
// print settings and the signed-in user's saved grid settings come from the store, and the settings
// the program saves are kept there. Lists given as SQL text run on the store's database.
using System;
using System.Collections.Generic;
using System.Data;
using GeneralClass;

namespace wsTrekkerWinServices
{
    public class wsGeneralService
    {
        /// <summary>
        /// An id/name list: the value column and the display column of a table of the database (an
        /// empty list when the store has no such table).
        /// </summary>
        public DataSet wsGetList(string table, string valueColumn, string displayColumn)
        {
            if (Store.Data.Tables[table] == null)
            {
                return Store.Result(table, new DataRow[0], valueColumn, displayColumn);
            }
            DataSet ds = Store.Query("Select [" + valueColumn + "], [" + displayColumn + "] From [" + table + "]", null, null);
            ds.Tables[0].TableName = table;
            return ds;
        }

        /// <summary>
        /// A list from a parameterised SQL query.
        /// </summary>
        public DataSet wsGetList(string sql, string[] names, object[] values)
        {
            return Store.Query(sql, names, values);
        }

        /// <summary>
        /// The rows of an SQL query.
        /// </summary>
        public DataSet wsExecuteQuery(string sql)
        {
            return Store.Query(sql, null, null);
        }

        /// <summary>
        /// The document series of a transaction alias (columns Series, PKSeriesID), limited to the
        /// locations of locationFilter and to restrictedSeries when these comma lists are given.
        /// </summary>
        public DataSet wsGetSeriesList(string tranAlias, string locationFilter, object filterGenerateNo, long FKCustomerID, char docType, string restrictedSeries)
        {
            List<DataRow> rows = new List<DataRow>();
            foreach (DataRow dr in Store.Find("Series", "TranAlias", tranAlias))
            {
                if (InList(locationFilter, dr["FKLocationID"]) && InList(restrictedSeries, dr["PKSeriesID"]))
                {
                    rows.Add(dr);
                }
            }
            return Store.Result("Series", rows, "Series", "PKSeriesID");
        }

        /// <summary>
        /// The saved parameters of a grid (ParameterName, ParameterValue): the signed-in user's,
        /// else the defaults.
        /// </summary>
        public DataSet GetRptParameter(string key)
        {
            List<DataRow> rows = Store.Find("RptParameter", "KeyName", key, "FKUserID", SystemClass.General.objSystemDef.UserID);
            if (rows.Count == 0)
            {
                rows = Store.Find("RptParameter", "KeyName", key, "FKUserID", 0);
            }
            return Store.Result("RptParameter", rows, "ParameterName", "ParameterValue");
        }

        /// <summary>
        /// Saves grid parameters for the signed-in user, or as the defaults.
        /// </summary>
        public void wsSetRptParameter(string[] names, object[] values, string key, bool setAsDefault)
        {
            long UserID = setAsDefault ? 0 : SystemClass.General.objSystemDef.UserID;
            DataTable dt = Store.Data.Tables["RptParameter"];
            for (int i = 0; i < names.Length; i++)
            {
                foreach (DataRow dr in Store.Find("RptParameter", "KeyName", key, "FKUserID", UserID, "ParameterName", names[i]))
                {
                    dt.Rows.Remove(dr);
                }
                dt.Rows.Add(key, UserID, names[i], SwilConvert.ToString(values[i]));
            }
        }

        public void wsDeleteRptParameter(string key, long userID)
        {
            foreach (DataRow dr in Store.Find("RptParameter", "KeyName", key, "FKUserID", userID))
            {
                Store.Data.Tables["RptParameter"].Rows.Remove(dr);
            }
        }

        /// <summary>
        /// The saved column layout of a grid (XMLFile): the signed-in user's, or the default one.
        /// </summary>
        public DataSet wsGetRecentDocFile(string key, bool IsDefault)
        {
            return Store.Result("RecentDocFile", Store.Find("RecentDocFile", "KeyName", key, "FKUserID", LayoutUser(IsDefault)));
        }

        public void wsSaveGridProperties(string layout, string key, bool IsDefault)
        {
            wsDeleteRecentDocFile(key, LayoutUser(IsDefault));
            Store.Data.Tables["RecentDocFile"].Rows.Add(key, LayoutUser(IsDefault), layout);
        }

        public void wsDeleteRecentDocFile(string key)
        {
            wsDeleteRecentDocFile(key, LayoutUser(false));
        }

        /// <summary>
        /// The print settings of a form; what the store holds no setting for stays as passed.
        /// </summary>
        public void SetParametrs(string formID, ref bool isDotMatrix, ref short noOfCopies, ref short pageLength, ref string reportPath, ref bool isThermal, ref string printerName)
        {
            foreach (DataRow dr in Store.Find("PrintSetting", "FormID", formID))
            {
                isDotMatrix = (bool)dr["IsDotMatrix"];
                noOfCopies = (short)dr["NoOfCopies"];
                pageLength = (short)dr["PageLength"];
                reportPath = (string)dr["ReportPath"];
                isThermal = (bool)dr["IsThermal"];
                printerName = (string)dr["PrinterName"];
            }
        }

        private void wsDeleteRecentDocFile(string key, long userID)
        {
            foreach (DataRow dr in Store.Find("RecentDocFile", "KeyName", key, "FKUserID", userID))
            {
                Store.Data.Tables["RecentDocFile"].Rows.Remove(dr);
            }
        }

        private static long LayoutUser(bool IsDefault)
        {
            return IsDefault ? 0 : SystemClass.General.objSystemDef.UserID;
        }

        /// <summary>
        /// True when the comma list is empty or "0" (no limit) or holds the value.
        /// </summary>
        private static bool InList(string list, object value)
        {
            string text = SwilConvert.ToString(list).Trim();
            return text == "" || text == "0" || Array.IndexOf(text.Split(','), SwilConvert.ToString(value)) >= 0;
        }
    }
}
