// Stand-in for the business services of the program's web-service server: the bases wsBase,
// wsMaster, wsTran, wsSales and wsReports that the real services derive from. The program creates a
// service by name in this assembly; what it saves through a transaction service is kept in the
// store's database (table ServiceData, one entry of the service's whole dsMain per record), a
// master record in the database table of its name.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using BrironexDataControls;
using SwilDataControls.DataSets;

namespace wsTrekkerWinServices
{
    /// <summary>
    /// Base of the business services: the data of the record being edited and the change rules.
    /// </summary>
    public class wsBase
    {
        public BrironexDataSet dsMain = new BrironexDataSet();

        /// <summary>
        /// Rules before a detail cell changes; "" when the change may go on. The base service has no
        /// rules of its own.
        /// </summary>
        public virtual string wsDetailColumnChanging(BrironexDataControls.DataSets.drDetail row, string column, object value, bool IsFromGrid, ref bool RemainSameCol, ref bool MoveToNext)
        {
            return "";
        }

        /// <summary>
        /// Rules after a detail cell changed; "" when nothing is to be said.
        /// </summary>
        public virtual string wsDetailColumnChanged(BrironexDataControls.DataSets.drDetail row, string column, object value, bool IsFromGrid, bool IsFromLot)
        {
            return "";
        }

        /// <summary>
        /// Rules after a header column changed.
        /// </summary>
        public virtual void wsTranColumnChanged(string column, object value)
        {
        }

        /// <summary>
        /// Reads the stored record into dsMain; false when there is none.
        /// </summary>
        protected bool LoadRecord(long FKSeriesID, long ID)
        {
            dsMain.Clear();
            foreach (DataRow dr in StoredRecord(FKSeriesID, ID))
            {
                dsMain.ReadXml(new StringReader((string)dr["Data"]));
                return true;
            }
            return false;
        }

        /// <summary>
        /// The stored record ID of the series (its DateModified and Data): one row, or none.
        /// </summary>
        protected DataRowCollection StoredRecord(long FKSeriesID, long ID)
        {
            return Store.Query("Select DateModified, Data From ServiceData Where Service = @Service And FKSeriesID = @FKSeriesID And ID = @ID", new string[] { "Service", "FKSeriesID", "ID" }, new object[] { GetType().FullName, FKSeriesID, ID }).Tables[0].Rows;
        }

        /// <summary>
        /// The next free record ID of a series.
        /// </summary>
        protected long NextID(long FKSeriesID)
        {
            return GeneralClass.SwilConvert.ToInt64(Store.Scalar("Select IfNull(Max(ID), 0) + 1 From ServiceData Where Service = @Service And FKSeriesID = @FKSeriesID", new string[] { "Service", "FKSeriesID" }, new object[] { GetType().FullName, FKSeriesID }));
        }

        /// <summary>
        /// Keeps dsMain as the record ID of the series, in place of what was stored under it.
        /// </summary>
        protected void SaveRecord(long FKSeriesID, long ID, string DateModified)
        {
            DeleteRecord(FKSeriesID, ID);
            Store.Execute("Insert Into ServiceData Values (@Service, @FKSeriesID, @ID, @DateModified, @Data)", new string[] { "Service", "FKSeriesID", "ID", "DateModified", "Data" }, new object[] { GetType().FullName, FKSeriesID, ID, DateModified, dsMain.GetXml() }, false);
        }

        /// <summary>
        /// Removes the stored record.
        /// </summary>
        protected void DeleteRecord(long FKSeriesID, long ID)
        {
            Store.Execute("Delete From ServiceData Where Service = @Service And FKSeriesID = @FKSeriesID And ID = @ID", new string[] { "Service", "FKSeriesID", "ID" }, new object[] { GetType().FullName, FKSeriesID, ID }, false);
        }

        /// <summary>
        /// The value of a column of the first row of the first table of dsMain; null when absent.
        /// </summary>
        protected object HeaderValue(string column)
        {
            if (dsMain.Tables.Count == 0 || dsMain.Tables[0].Rows.Count == 0 || !dsMain.Tables[0].Columns.Contains(column))
            {
                return null;
            }
            return dsMain.Tables[0].Rows[0][column];
        }
    }

    /// <summary>
    /// Base of the master-data services. A record is the first row of the first table of dsMain,
    /// kept in the database table of that name (its columns) and keyed by its PKID column, so the
    /// SQL of the forms and saved queries sees it.
    /// </summary>
    public class wsMaster : wsBase
    {
        /// <summary>
        /// Reads record nUID into dsMain; dsMain stays empty when there is none.
        /// </summary>
        public void wsGetUniqueData(long nUID)
        {
            dsMain.Clear();
            foreach (DataRow dr in Store.Query("Select [" + string.Join("], [", Columns()) + "] From [" + dsMain.Tables[0].TableName + "] Where PKID = @PKID", new string[] { "PKID" }, new object[] { nUID }).Tables[0].Rows)
            {
                dsMain.Tables[0].Rows.Add(dr.ItemArray);
            }
        }

        /// <summary>
        /// Validates dsMain; the base service has no rules, so the messages are empty.
        /// </summary>
        public dsMessage wsValidData()
        {
            return new dsMessage();
        }

        /// <summary>
        /// Saves dsMain and returns the record ID, 0 when the database refuses it (a new record
        /// gets the next free PKID, written into dsMain).
        /// </summary>
        public long wsSaveData(ref string projectname)
        {
            string[] columns = Columns();
            string table = "[" + dsMain.Tables[0].TableName + "]";
            long ID = GeneralClass.SwilConvert.ToInt64(HeaderValue("PKID"));
            string sql = "Update " + table + " Set " + string.Join(", ", Array.ConvertAll(columns, c => "[" + c + "] = @" + c)) + " Where PKID = @PKID";
            if (ID <= 0)
            {
                ID = GeneralClass.SwilConvert.ToInt64(Store.Scalar("Select IfNull(Max(PKID), 0) + 1 From " + table, null, null));
                dsMain.Tables[0].Rows[0]["PKID"] = ID;
                sql = "Insert Into " + table + " ([" + string.Join("], [", columns) + "]) Values (@" + string.Join(", @", columns) + ")";
            }
            return Store.Execute(sql, columns, dsMain.Tables[0].Rows[0].ItemArray, false) ? ID : 0;
        }

        /// <summary>
        /// "" when the record may be deleted, else the tables whose column FK&lt;table&gt;ID holds
        /// its PKID, with the number of their rows that do.
        /// </summary>
        public string wsCheckReferences()
        {
            string column = "FK" + dsMain.Tables[0].TableName + "ID";
            List<string> references = new List<string>();
            foreach (DataRow dr in Store.Query("Select m.name From sqlite_master m, pragma_table_info(m.name) c Where m.type = 'table' And c.name = @Column", new string[] { "Column" }, new object[] { column }).Tables[0].Rows)
            {
                long count = GeneralClass.SwilConvert.ToInt64(Store.Scalar("Select Count(*) From [" + dr[0] + "] Where [" + column + "] = @PKID", new string[] { "PKID" }, new object[] { HeaderValue("PKID") }));
                if (count > 0)
                {
                    references.Add(dr[0] + " (" + count + ")");
                }
            }
            return string.Join(", ", references);
        }

        /// <summary>
        /// Deletes the record of dsMain (its PKID) from its table and empties dsMain.
        /// </summary>
        public void wsDeleteData()
        {
            Store.Execute("Delete From [" + dsMain.Tables[0].TableName + "] Where PKID = @PKID", new string[] { "PKID" }, new object[] { HeaderValue("PKID") }, false);
            dsMain.Clear();
        }

        /// <summary>
        /// The column names of the first table of dsMain.
        /// </summary>
        private string[] Columns()
        {
            string[] columns = new string[dsMain.Tables[0].Columns.Count];
            for (int i = 0; i < columns.Length; i++)
            {
                columns[i] = dsMain.Tables[0].Columns[i].ColumnName;
            }
            return columns;
        }
    }

    /// <summary>
    /// Base of the transaction services; dsMain is a purchase-type transaction, keyed by series
    /// and PKInvID.
    /// </summary>
    public class wsTran : wsBase
    {
        public wsTran()
        {
            dsMain = new BrironexDataControls.DataSets.dsPurchase();
        }

        /// <summary>
        /// Reads the stored document into dsMain; a document that is not stored gets its header
        /// row: the series given, today's date, ID 0.
        /// </summary>
        public void wsGetData(long FKSeriesID, long nUID)
        {
            if (!LoadRecord(FKSeriesID, nUID))
            {
                ((dsPurchase)dsMain).Transaction.Rows.Add(0, FKSeriesID, DateTime.Today);
            }
        }

        /// <summary>
        /// Saves dsMain; returns the document's PKInvID (0 when there is no transaction row).
        /// </summary>
        public long wsSaveData(bool IsCheckStock, ref string projectname)
        {
            dsPurchase ds = (dsPurchase)dsMain;
            if (ds.Transaction.Count == 0)
            {
                return 0;
            }
            drTransaction drTran = ds.Transaction[0];
            drTran["DATE_MODIFIED"] = DateTime.Now;
            if (drTran.PKInvID <= 0)
            {
                drTran["PKInvID"] = NextID(drTran.FKSeriesID);
            }
            SaveRecord(drTran.FKSeriesID, drTran.PKInvID, drTran["DATE_MODIFIED"].ToString());
            return drTran.PKInvID;
        }

        /// <summary>
        /// False: the store keeps no references between documents.
        /// </summary>
        public bool wsCheckReferences(long FKSeriesID, long nUID, ref string message)
        {
            message = "";
            return false;
        }

        /// <summary>
        /// Deletes the document: 0 when it is not stored, -1 when it was saved again since it was
        /// loaded (DateModified, the text of its DATE_MODIFIED, differs), else its ID.
        /// </summary>
        public long wsDeleteData(long FKSeriesID, long nUID, string DateModified)
        {
            foreach (DataRow dr in StoredRecord(FKSeriesID, nUID))
            {
                if ((string)dr["DateModified"] != DateModified)
                {
                    return -1;
                }
                DeleteRecord(FKSeriesID, nUID);
                return nUID;
            }
            return 0;
        }

        /// <summary>
        /// After the product of a line changed: whether the product carries unique IDs (column
        /// IsUniqueIDApplied of the stored product), its name where the lines have a Product
        /// column and, for a line of no location, the signed-in user's location.
        /// </summary>
        public override string wsDetailColumnChanged(BrironexDataControls.DataSets.drDetail row, string column, object value, bool IsFromGrid, bool IsFromLot)
        {
            if (column == "FKProdID")
            {
                row["IsUniqueIDApplied"] = false;
                foreach (DataRow dr in Store.Query("Select IsUniqueIDApplied, Name From Product Where PKID = @PKID", new string[] { "PKID" }, new object[] { GeneralClass.SwilConvert.ToInt64(row["FKProdID"]) }).Tables[0].Rows)
                {
                    row["IsUniqueIDApplied"] = GeneralClass.SwilConvert.ToBoolean(dr["IsUniqueIDApplied"]);
                    if (row.Table.Columns.Contains("Product"))
                    {
                        row["Product"] = dr["Name"];
                    }
                }
                if (row.IsNull("FKLocationID"))
                {
                    row["FKLocationID"] = SystemClass.General.objSystemDef.UserDefLocationID;
                }
            }
            return "";
        }

        /// <summary>
        /// Fills ds.ProdUniqueMas with the unique IDs (serials) of the product held at the location:
        /// those of ProdUnique that no other stored document holds, whichever service asks
        /// (document nUID of the series, the one being edited, still sees its own).
        /// </summary>
        public void wsGetUniqueID(dsProdUnique ds, long FKSeriesID, long FKProdID, long FKLocationID, long nUID, long SrNo, DateTime EntryDate)
        {
            List<string> held = new List<string>();
            foreach (DataRow dr in Store.Query("Select Data From ServiceData Where Not (FKSeriesID = @FKSeriesID And ID = @ID)", new string[] { "FKSeriesID", "ID" }, new object[] { FKSeriesID, nUID }).Tables[0].Rows)
            {
                DataSet stored = new DataSet();
                stored.ReadXml(new StringReader((string)dr["Data"]));
                foreach (DataRow drHeld in stored.Tables.Contains("ProdUniqueMas") ? stored.Tables["ProdUniqueMas"].Select() : new DataRow[0])
                {
                    held.Add(drHeld["UniqueID"].ToString());
                }
            }
            ds.ProdUniqueMas.Clear();
            foreach (DataRow dr in Store.Query("Select UniqueID From ProdUnique Where FKProdID = @FKProdID And FKLocationID = @FKLocationID", new string[] { "FKProdID", "FKLocationID" }, new object[] { FKProdID, FKLocationID }).Tables[0].Rows)
            {
                if (held.Contains(dr["UniqueID"].ToString()))
                {
                    continue;
                }
                DataRow row = ds.ProdUniqueMas.NewRow();
                row["UniqueID"] = dr["UniqueID"];
                ds.ProdUniqueMas.Rows.Add(row);
            }
        }
    }

    /// <summary>
    /// The sales service: documents of the alias SI, whose header holds the customer
    /// (FKCustomerID) and whose lines hold the product's name, quantity and rate (Product, Qty,
    /// Rate).
    /// </summary>
    public class wsSales : wsTran
    {
        public wsSales()
        {
            dsPurchase ds = (dsPurchase)dsMain;
            ds.ExtendedProperties["TranAlias"] = "SI";
            ds.Transaction.Columns.Add("FKCustomerID", typeof(long));
            ds.Detail.Columns.Add("Product", typeof(string));
            ds.Detail.Columns.Add("Qty", typeof(decimal));
            ds.Detail.Columns.Add("Rate", typeof(decimal));
        }

        /// <summary>
        /// Sets the lot quantities and rates of the detail lines; the base service keeps the lines
        /// as entered.
        /// </summary>
        public void wsSetLotQtyRates(bool IsAfterStockMessage)
        {
        }
    }

    /// <summary>
    /// Base of the report services, whose one method wsViewData the report window calls.
    /// </summary>
    public class wsReports : wsBase
    {
    }
}
