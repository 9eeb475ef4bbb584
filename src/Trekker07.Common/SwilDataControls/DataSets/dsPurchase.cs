using System;
using System.Data;
using GeneralClass;

namespace SwilDataControls.DataSets
{
    /// <summary>
    /// The data of a purchase document: its header (Transaction), its lines (Detail), its return
    /// lines (ReturnDtl, the lines whose SrNo is 1000000 or more) and the unique IDs of its
    /// products (ProdUniqueMas, each with the SrNo of its line). The services create it under
    /// its Brironex name, BrironexDataControls.DataSets.dsPurchase.
    /// </summary>
    public class dsPurchase : SwilDataSet
    {
        public dsPurchase()
        {
            DataSetName = "dsPurchase";
            Tables.Add(new dtTransaction());
            Tables.Add(new dtDetail());
            Tables.Add(new dtDetail("ReturnDtl"));
            SwilDataTable prodUnique = new SwilDataTable("ProdUniqueMas");
            prodUnique.Columns.Add("UniqueID", typeof(string));
            prodUnique.Columns.Add("SrNo", typeof(long));
            Tables.Add(prodUnique);
        }

        public dtTransaction Transaction
        {
            get { return (dtTransaction)Tables["Transaction"]; }
        }

        public dtDetail Detail
        {
            get { return (dtDetail)Tables["Detail"]; }
        }

        public SwilDataTable ProdUniqueMas
        {
            get { return (SwilDataTable)Tables["ProdUniqueMas"]; }
        }
    }

    /// <summary>
    /// The header of the document (one row). DATE_MODIFIED is sent with a delete, so that a
    /// document changed since it was loaded is not deleted.
    /// </summary>
    public class dtTransaction : SwilDataTable<drTransaction>
    {
        public dtTransaction() : base("Transaction")
        {
            AddColumns(typeof(long), "PKInvID", "FKSeriesID");
            AddColumns(typeof(DateTime), "EntryDate", "DATE_MODIFIED");
            AddColumns(typeof(bool), "DraftMode", "SingleUniqueID");
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return new drTransaction(builder);
        }
    }

    public class drTransaction : DataRow
    {
        internal drTransaction(DataRowBuilder builder) : base(builder)
        {
        }

        public long PKInvID { get { return SwilConvert.ToInt64(this["PKInvID"]); } }
        public long FKSeriesID { get { return SwilConvert.ToInt64(this["FKSeriesID"]); } }
        public DateTime EntryDate { get { return SwilConvert.ToDateTime(this["EntryDate"]); } }

        /// <summary>The document is saved as a draft.</summary>
        public bool DraftMode
        {
            get { return SwilConvert.ToBoolean(this["DraftMode"]); }
            set { this["DraftMode"] = value; }
        }

        /// <summary>Set when the unique-ID drop-down of a single line is opened.</summary>
        public bool SingleUniqueID
        {
            get { return SwilConvert.ToBoolean(this["SingleUniqueID"]); }
            set { this["SingleUniqueID"] = value; }
        }
    }

    /// <summary>
    /// The lines of the document (Detail) or its return lines (ReturnDtl), of the same columns.
    /// A line with no product holds product 0 and no unique IDs.
    /// Its rows are created under the Brironex name (BrironexDataControls.DataSets.drDetail) so
    /// that they can be read under both names.
    /// </summary>
    public class dtDetail : SwilDataTable<drDetail>
    {
        public dtDetail() : this("Detail")
        {
        }

        public dtDetail(string tableName) : base(tableName)
        {
            AddColumns(typeof(long), "SrNo", "FKProdID", "FKLocationID");
            AddColumns(typeof(bool), "IsUniqueIDApplied");
            Columns["FKProdID"].DefaultValue = 0L;
            Columns["IsUniqueIDApplied"].DefaultValue = false;
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return new BrironexDataControls.DataSets.drDetail(builder);
        }
    }

    /// <summary>
    /// A line of the document; its columns are read by name.
    /// </summary>
    public class drDetail : DataRow
    {
        protected drDetail(DataRowBuilder builder) : base(builder)
        {
        }
    }
}
