using System.Data;
using GeneralClass;

namespace SwilDataControls.DataSets
{
    /// <summary>
    /// The definition of one dynamic form: the header (DynamicFrmTrn, always Tables[0]), its
    /// fields (DynamicFrmDtl), its settings (FormDtl) and the users allowed to see each field
    /// (FormAttrUser_Rights). The constructor creates the schema; the service fills the rows.
    /// </summary>
    public class dsDynamicFrm : SwilDataSet
    {
        public dsDynamicFrm()
        {
            DataSetName = "dsDynamicFrm";
            Tables.Add(new dtDynamicFrmTrn());
            Tables.Add(new dtDynamicFrmDtl());
            Tables.Add(new dtFormDtl());
            Tables.Add(new dtFormAttrUser_Rights());
        }

        public dtDynamicFrmTrn DynamicFrmTrn
        {
            get { return (dtDynamicFrmTrn)Tables["DynamicFrmTrn"]; }
        }

        public dtDynamicFrmDtl DynamicFrmDtl
        {
            get { return (dtDynamicFrmDtl)Tables["DynamicFrmDtl"]; }
        }

        public dtFormDtl FormDtl
        {
            get { return (dtFormDtl)Tables["FormDtl"]; }
        }

        public dtFormAttrUser_Rights FormAttrUser_Rights
        {
            get { return (dtFormAttrUser_Rights)Tables["FormAttrUser_Rights"]; }
        }
    }

    /// <summary>
    /// The header of a dynamic form (one row): its queries, grid settings and layout.
    /// </summary>
    public class dtDynamicFrmTrn : SwilDataTable<drDynamicFrmTrn>
    {
        public dtDynamicFrmTrn() : base("DynamicFrmTrn")
        {
            AddColumns(typeof(string), "AttrFormName", "ValidateQuery", "AddQuery", "UpdateQuery", "DeleteQuery",
                "GetQuery", "InitQuery", "GridQuery", "GridColorExp", "Font", "BackColor", "ForeColor", "AttrIdColumn",
                "ServiceName", "ExtraGetQuery", "SaveMethod", "ExtraSaveQuery", "GetMethod");
            AddColumns(typeof(int), "GridHeight", "GridWidth", "RefreshTime", "FormColumns", "FormRows");
            AddColumns(typeof(bool), "BeginTran");
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return new drDynamicFrmTrn(builder);
        }
    }

    public class drDynamicFrmTrn : DataRow
    {
        internal drDynamicFrmTrn(DataRowBuilder builder) : base(builder)
        {
        }

        public string AttrFormName { get { return SwilConvert.ToString(this["AttrFormName"]); } }
        public string ValidateQuery { get { return SwilConvert.ToString(this["ValidateQuery"]); } }
        public string AddQuery { get { return SwilConvert.ToString(this["AddQuery"]); } }
        public string UpdateQuery { get { return SwilConvert.ToString(this["UpdateQuery"]); } }
        public string DeleteQuery { get { return SwilConvert.ToString(this["DeleteQuery"]); } }
        public string GetQuery { get { return SwilConvert.ToString(this["GetQuery"]); } }
        public string InitQuery { get { return SwilConvert.ToString(this["InitQuery"]); } }
        /// <summary>Id of the saved query that fills the form's grid (digits), or "".</summary>
        public string GridQuery { get { return SwilConvert.ToString(this["GridQuery"]); } }
        public string GridColorExp { get { return SwilConvert.ToString(this["GridColorExp"]); } }
        public string Font { get { return SwilConvert.ToString(this["Font"]); } }
        public string BackColor { get { return SwilConvert.ToString(this["BackColor"]); } }
        public string ForeColor { get { return SwilConvert.ToString(this["ForeColor"]); } }
        public string AttrIdColumn { get { return SwilConvert.ToString(this["AttrIdColumn"]); } }
        public int GridHeight { get { return SwilConvert.ToInt32(this["GridHeight"]); } }
        public int GridWidth { get { return SwilConvert.ToInt32(this["GridWidth"]); } }
        /// <summary>Seconds between automatic refreshes.</summary>
        public int RefreshTime { get { return SwilConvert.ToInt32(this["RefreshTime"]); } }
        public int FormColumns { get { return SwilConvert.ToInt32(this["FormColumns"]); } }
        public bool BeginTran { get { return SwilConvert.ToBoolean(this["BeginTran"]); } }
    }

    /// <summary>
    /// The fields of a dynamic form, one row per control.
    /// </summary>
    public class dtDynamicFrmDtl : SwilDataTable<drDynamicFrmDtl>
    {
        public dtDynamicFrmDtl() : base("DynamicFrmDtl")
        {
            AddColumns(typeof(string), "AttrLabel", "AttrControlType", "AttrColumn", "AttrDataTxtField",
                "AttrDataValField", "AttrDataType", "LabelText", "ValueSeq", "TableName", "ColumnName", "Expression",
                "IDQuery", "FillCmbQuery", "EnableQuery", "ServiceName", "Font", "ForeColor", "BackColor",
                "GridColorExp", "DataTextField", "DataValueField", "DataTableName", "WhereClause", "OrderByClause",
                "RibbonTab", "RibbonGroup", "DefaultValue");
            AddColumns(typeof(int), "AttrSeqNumber", "AttrControlWidth", "AttrControlHeight", "LabelWidth",
                "ConnectFormID", "RowNo", "ColumnNo", "ColumnSpan", "RowSpan");
            AddColumns(typeof(long), "PkAttrID");
            AddColumns(typeof(bool), "AttrAutoPostbck", "AttrChkNull", "AttrChkDisable", "AttrChkMultiLineTextbox",
                "IsVisible", "IsPassword", "IsLabelColor");
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return new drDynamicFrmDtl(builder);
        }
    }

    /// <summary>
    /// A field of a dynamic form under its Swil name; the properties are those of
    /// BrironexDataControls.DataSets.drDynamicFrmDtl.
    /// </summary>
    public class drDynamicFrmDtl : BrironexDataControls.DataSets.drDynamicFrmDtl
    {
        internal drDynamicFrmDtl(DataRowBuilder builder) : base(builder)
        {
        }
    }

    /// <summary>
    /// Settings of the form; Parameters tells whether saving returns the new record's id.
    /// </summary>
    public class dtFormDtl : SwilDataTable<drFormDtl>
    {
        public dtFormDtl() : base("FormDtl")
        {
            AddColumns(typeof(string), "Parameters");
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return new drFormDtl(builder);
        }
    }

    public class drFormDtl : DataRow
    {
        internal drFormDtl(DataRowBuilder builder) : base(builder)
        {
        }

        public string Parameters { get { return SwilConvert.ToString(this["Parameters"]); } }
    }

    /// <summary>
    /// The users allowed to see a field (FKAttrID = PkAttrID of the field). A field listed here
    /// is hidden from every user not listed with it.
    /// </summary>
    public class dtFormAttrUser_Rights : SwilDataTable<DataRow>
    {
        public dtFormAttrUser_Rights() : base("FormAttrUser_Rights")
        {
            AddColumns(typeof(long), "FKAttrID", "FKUserID");
        }
    }
}
