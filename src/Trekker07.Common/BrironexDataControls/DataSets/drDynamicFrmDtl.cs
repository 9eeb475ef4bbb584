/*
 * Wraps one row of a dynamic form's field table in typed properties. Each getter looks its cell up
 * by column name and passes it through SwilConvert, so callers get a plain string, int or bool
 * instead of object or DBNull. IsVisible is the only property with a setter, so a field can be
 * shown or hidden on the row itself. A column that the table lacks makes the DataRow indexer throw
 * ArgumentException when that property is first read, not when the row is made.
 */
using System.Data;
using GeneralClass;

namespace BrironexDataControls.DataSets
{
    /// <summary>
    /// A field (control) of a dynamic form: a row of the DynamicFrmDtl table of dsDynamicFrm.
    /// Text columns read "" and number and flag columns 0 and false when the cell is empty.
    /// The table creates the rows under the Swil name, SwilDataControls.DataSets.drDynamicFrmDtl.
    /// </summary>
    public class drDynamicFrmDtl : DataRow
    {
        /// <summary>
        /// The only constructor needs a DataRowBuilder, which only a DataTable supplies when it
        /// makes a new row; base(builder) ties the row to that table's columns.
        /// </summary>
        protected drDynamicFrmDtl(DataRowBuilder builder) : base(builder)
        {
        }

        /// <summary>
        /// The number getters read padded text such as "5   " as 5 and round decimals such as 23.6
        /// up to 24. Text that is not a number, such as "12a", reads 0, the same as an empty cell.
        /// </summary>
        public int AttrSeqNumber { get { return SwilConvert.ToInt32(this["AttrSeqNumber"]); } }
        /// <summary>
        /// The text getters hand back the cell's text unchanged, trailing spaces included, so "5  "
        /// stays "5  ".
        /// </summary>
        public string AttrLabel { get { return SwilConvert.ToString(this["AttrLabel"]); } }
        public string AttrControlType { get { return SwilConvert.ToString(this["AttrControlType"]); } }
        public string AttrColumn { get { return SwilConvert.ToString(this["AttrColumn"]); } }
        public string AttrDataTxtField { get { return SwilConvert.ToString(this["AttrDataTxtField"]); } }
        public string AttrDataValField { get { return SwilConvert.ToString(this["AttrDataValField"]); } }
        public string AttrDataType { get { return SwilConvert.ToString(this["AttrDataType"]); } }
        public string LabelText { get { return SwilConvert.ToString(this["LabelText"]); } }
        public string ValueSeq { get { return SwilConvert.ToString(this["ValueSeq"]); } }
        public string TableName { get { return SwilConvert.ToString(this["TableName"]); } }
        public string ColumnName { get { return SwilConvert.ToString(this["ColumnName"]); } }
        public string Expression { get { return SwilConvert.ToString(this["Expression"]); } }
        public string IDQuery { get { return SwilConvert.ToString(this["IDQuery"]); } }
        public string FillCmbQuery { get { return SwilConvert.ToString(this["FillCmbQuery"]); } }
        public string EnableQuery { get { return SwilConvert.ToString(this["EnableQuery"]); } }
        public string ServiceName { get { return SwilConvert.ToString(this["ServiceName"]); } }
        public string Font { get { return SwilConvert.ToString(this["Font"]); } }
        public string ForeColor { get { return SwilConvert.ToString(this["ForeColor"]); } }
        public string BackColor { get { return SwilConvert.ToString(this["BackColor"]); } }
        public string GridColorExp { get { return SwilConvert.ToString(this["GridColorExp"]); } }
        public string DataTextField { get { return SwilConvert.ToString(this["DataTextField"]); } }
        public string DataValueField { get { return SwilConvert.ToString(this["DataValueField"]); } }
        public string DataTableName { get { return SwilConvert.ToString(this["DataTableName"]); } }
        public string WhereClause { get { return SwilConvert.ToString(this["WhereClause"]); } }
        public string OrderByClause { get { return SwilConvert.ToString(this["OrderByClause"]); } }
        public string RibbonTab { get { return SwilConvert.ToString(this["RibbonTab"]); } }
        public string RibbonGroup { get { return SwilConvert.ToString(this["RibbonGroup"]); } }
        public string DefaultValue { get { return SwilConvert.ToString(this["DefaultValue"]); } }
        public int AttrControlWidth { get { return SwilConvert.ToInt32(this["AttrControlWidth"]); } }
        public int AttrControlHeight { get { return SwilConvert.ToInt32(this["AttrControlHeight"]); } }
        public int LabelWidth { get { return SwilConvert.ToInt32(this["LabelWidth"]); } }
        public int ConnectFormID { get { return SwilConvert.ToInt32(this["ConnectFormID"]); } }
        /// <summary>
        /// The flag getters read "True" or "false" in any case, " 1 " or any non-zero number as
        /// true. Other text, such as "yes", reads false.
        /// </summary>
        public bool AttrAutoPostbck { get { return SwilConvert.ToBoolean(this["AttrAutoPostbck"]); } }
        public bool AttrChkNull { get { return SwilConvert.ToBoolean(this["AttrChkNull"]); } }
        public bool AttrChkDisable { get { return SwilConvert.ToBoolean(this["AttrChkDisable"]); } }
        public bool IsPassword { get { return SwilConvert.ToBoolean(this["IsPassword"]); } }
        public bool IsLabelColor { get { return SwilConvert.ToBoolean(this["IsLabelColor"]); } }
        public bool IsVisible
        {
            get { return SwilConvert.ToBoolean(this["IsVisible"]); }
            // Writes a real bool into the cell. A later read gives that value back through
            // ToBoolean, and an unchanged row becomes Modified.
            set { this["IsVisible"] = value; }
        }
    }
}
