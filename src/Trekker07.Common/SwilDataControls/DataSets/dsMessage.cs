using System.Data;
using GeneralClass;

namespace SwilDataControls.DataSets
{
    /// <summary>
    /// Results of a validation: Messages (any row stops the save), StockMessage (stock problems,
    /// shown; the save goes on) and Warnings (asked before saving).
    /// </summary>
    public class dsMessage : SwilDataSet
    {
        public dsMessage()
        {
            DataSetName = "dsMessage";
            Tables.Add(new dtMessage("Messages"));
            Tables.Add(new dtMessage("StockMessage"));
            Tables.Add(new dtMessage("Warnings"));
        }

        public dtMessage Messages
        {
            get { return (dtMessage)Tables["Messages"]; }
        }

        public dtMessage StockMessage
        {
            get { return (dtMessage)Tables["StockMessage"]; }
        }

        public dtMessage Warnings
        {
            get { return (dtMessage)Tables["Warnings"]; }
        }
    }

    /// <summary>
    /// A list of messages, each with the part of the program it concerns.
    /// </summary>
    public class dtMessage : SwilDataTable<drMessage>
    {
        public dtMessage(string tableName) : base(tableName)
        {
            AddColumns(typeof(string), "MessageCenter", "Message");
        }

        /// <summary>A new row of this table, not yet added.</summary>
        public drMessage GetNewRow()
        {
            return (drMessage)NewRow();
        }

        public void AddRow(drMessage row)
        {
            Rows.Add(row);
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return new drMessage(builder);
        }
    }

    public class drMessage : DataRow
    {
        internal drMessage(DataRowBuilder builder) : base(builder)
        {
        }

        /// <summary>The part of the program (form, field) the message concerns.</summary>
        public string MessageCenter
        {
            get { return SwilConvert.ToString(this["MessageCenter"]); }
            set { this["MessageCenter"] = value; }
        }

        public string Message
        {
            get { return SwilConvert.ToString(this["Message"]); }
            set { this["Message"] = value; }
        }
    }
}
