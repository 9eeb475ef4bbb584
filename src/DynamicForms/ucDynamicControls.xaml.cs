/*
 * A WPF user control that builds a data-entry form from the definition held in dsFormDetails and
 * loads one record's values into it for viewing or editing. Every constructor ends in SetLoad,
 * which resets the per-record state, creates the service objects, takes the form definition from
 * wsObjfrm and, for a positive form ID, creates the base controls and then the generated controls.
 * SetControlValues is meant to run after construction. It refreshes the grid, then either reloads
 * an existing record through FillParentGrid or picks a data source for a new one. GetControlValues
 * fills dsGetData from XML, a get query, an init query or a supplied dataset, lets a master or
 * transaction service load its own dsMain, and hands both to the filling methods.
 */
using C1.WPF.DataGrid;
using System;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using wsTrekkerWinServices;

namespace DynamicForms
{
    /// <summary>
    /// Interaction logic for ucDynamicControls.xaml
    /// </summary>
    public partial class ucDynamicControls : System.Windows.Controls.UserControl
    {
        #region  ========== Variables ( Global ) ==========

        wsQueryDesigner objQueryDesigner = new wsQueryDesigner();
        wsSendSms objSendSMS = new wsSendSms();

        string TimerValueSeq = "";
        int tblRowHeight = 30;
        string[] PtNewVal;
        string[] PtPVal;
        string[] PtControlSeq;
        string[] PPvalue;

        public string strFilterProduct = "";
        public string strFilterReferBy = "";
        public string RegionTree = "";
        public string AreaTree = "";
        public string StationTree = "";
        public string LocalityTree = "";
        public string AcGroupTree = "";

        public string ReferByTree = "";
        public string strFilterAcc = "";
        public string strFilterParty = "";
        private int SpaceBetweenControl = 4;
        private DataSet dsDetail = new DataSet();
        private bool BeginTran;
        public string CategoryTree = "";
        public string MarketingTree = "";
        public string BrandTree = "";
        public string AttributeTree = "";
        public string ProductTree = "";
        public string StrengthTree = "";


        /// <summary>
        /// Evaluated once, when the control is constructed: empty for an admin user, otherwise the
        /// user's location ID.
        /// </summary>
        public string strFilterLocation = SystemClass.General.objSystemDef.IsAdmin ? "" : SystemClass.General.objSystemDef.UserLocationID;

        /// <summary>
        /// Set in SetLoad from wsObjfrm.dsFrmDef. Its DynamicFrmTrn table drives the record
        /// queries, and its DynamicFrmDtl table sizes the per-control arrays.
        /// </summary>
        public SwilDataControls.DataSets.dsDynamicFrm dsFormDetails;

        long FormID;
        private DataTable dtColList;
        int rbnBaseHeight;
        wsDynamic wsObjfrm;
        System.Windows.Forms.Form ParentForm;

        internal wsBase objwsBase;
        internal wsGeneralService objwsService;
        DataSet dsRptDefParameter;

        public DataSet dsReport = new DataSet();

        DataSet dsFilterData = new DataSet();
        public System.Windows.Controls.Control FirstEditableControl;
        public SwilControlsWPF.SwilTrueDbGrid gvParentgrid;
        public SwilControls.SwilForm ParentTran;
        public string CurrTableName;
        public string CallingTableName;
        bool RemainSameCol;
        bool MoveToNext;
        string PrevTableName;
        public DataSet dsMain;
        private SwilDataControls.DataSets.dsProdUnique dsUniqueID;
        private SwilDataControls.DataSets.dsMessage dsMessages;
        private SwilControlsWPF.SwilButton btnView;
        private SwilControlsWPF.SwilButton btnBack;
        int nullCount;
        /// <summary>
        /// Set to "0" by SetLoad and to "1" once an existing record is loaded, either through
        /// FillParentGrid or when a service lookup finds a positive nUID.
        /// </summary>
        public string ID;
        public string recid;
        string ServiceName;
        string ControlVal;

        /// <summary>
        /// Never null after SetLoad, which replaces a null value with "0".
        /// </summary>
        public string getIDValue;
        public string getIDText;
        long nUID;
        long FKSeriesID;
        public string FormName;
        DataRow[] drTableCollection;
        protected SystemClass.General.FormMode nDevMode = SystemClass.General.FormMode.A;
        bool IsFromRpt;
        public bool IsFrmTranSaction;
        public string SrNo;
        /// <summary>
        /// When non-blank, GetControlValues reads the record from this XML instead of running the
        /// form's get query.
        /// </summary>
        string XML;
        /// <summary>
        /// Replaced with a new DataSet on every GetControlValues call. dsSupplied keeps the dataset
        /// passed to the constructor, so it stays available as the init source.
        /// </summary>
        public DataSet dsGetData;
        DataSet dsSupplied;
        int TotalOccupiedHeight;
        bool IsFrmMaster;
        public ucDynamicControls ucfordataGridView;
        public int StepID;
        DataSet dsQueryList;
        long QueryID;
        long ParamID;
        public bool btnAccFltr;
        public bool RetValReq;
        int NoOfRec;
        DataRow drQuery;
        public frmDynamicpopUp objDynamicDetail;
        string AttachmentFile = "";
        private SwilControlsWPF.SwilButton btnAddDetail;
        public bool SetProdFilter;

        private SwilControlsWPF.SwilDatePicker dtpFromDate;
        private SwilControlsWPF.SwilDatePicker dtpToDate;
        private DataSet dsScheduleTran;
        private bool IsSchedule;
        public BaseForms.Report objReport;

        public short NoOfCopies = 1;
        /// <summary>
        /// Both printer flags are copied from the system defaults when the control is created, and
        /// a caller can change them later.
        /// </summary>
        public bool IsDotMatrix = SystemClass.General.objSystemDef.DotMatrixPrinter;
        public bool IsThermal = SystemClass.General.objSystemDef.ThermalPrinter;
        public string PrinterName = "";
        public string strFilter1 = "";
        public string strFilter2 = "";
        string Tranalias = "";

        public short PageLength;
        public string FormHeading;
        private DataSet dsValue;
        private bool AutoUpdate;
        public SwilControlsWPF.SwilTextBox BarcodeCtrl;
        private C1.WPF.DataGrid.DataGridTextColumn EditableCol;
        #endregion

        #region ======== Constructor =========
        public ucDynamicControls()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the form without a parent window or a service object, so GetControlValues skips
        /// the service-loading branch.
        /// </summary>
        public ucDynamicControls(object FormID, int rbnBaseHeight, bool IsFromRpt, string getIDValue, string getIDText)
        {
            InitializeComponent();
            SetLoad(FormID, rbnBaseHeight, IsFromRpt, getIDValue, getIDText);
        }

        public ucDynamicControls(object FormID, int rbnBaseHeight, bool IsFromRpt, string getIDValue, string getIDText, System.Windows.Forms.Form ParentForm)
        {
            InitializeComponent();
            this.ParentForm = ParentForm;
            SetLoad(FormID, rbnBaseHeight, IsFromRpt, getIDValue, getIDText);
        }

        /// <summary>
        /// Marks the control as a master form. This lets GetControlValues use the service data once
        /// a service object is present.
        /// </summary>
        public ucDynamicControls(object FormID, int rbnBaseHeight, string getIDValue, string getIDText, System.Windows.Forms.Form ParentForm)
        {
            InitializeComponent();
            this.ParentForm = ParentForm;
            IsFrmMaster = true;
            SetLoad(FormID, rbnBaseHeight, false, getIDValue, getIDText);
        }

        /// <summary>
        /// Transaction constructor. For an ID longer than 35 characters, everything from index 24
        /// onward becomes SrNo. For example, a 40-character ID yields its last 16 characters,
        /// trimmed.
        /// </summary>
        internal ucDynamicControls(object FormID, int rbnBaseHeight, bool IsFromRpt, string getIDValue, string getIDText, wsTrekkerWinServices.wsBase objwsBase, System.Windows.Forms.Form ParentForm)
        {
            InitializeComponent();
            this.ParentForm = ParentForm;
            if (getIDValue.Length > 35)
            {
                SrNo = getIDValue.Substring(24).Trim();
            }
            this.objwsBase = objwsBase;
            IsFrmTranSaction = true;
            SetLoad(FormID, rbnBaseHeight, IsFromRpt, getIDValue, getIDText);
        }

        /// <summary>
        /// Master-form variant that receives the service object. It extracts SrNo the same way as
        /// the transaction constructor.
        /// </summary>
        internal ucDynamicControls(object FormID, int rbnBaseHeight, string getIDValue, string getIDText, wsTrekkerWinServices.wsBase objwsBase, System.Windows.Forms.Form ParentForm)
        {
            InitializeComponent();
            this.ParentForm = ParentForm;
            if (getIDValue.Length > 35)
            {
                SrNo = getIDValue.Substring(24).Trim();
            }
            this.objwsBase = objwsBase;
            IsFrmMaster = true;
            SetLoad(FormID, rbnBaseHeight, false, getIDValue, getIDText);
        }

        /// <summary>
        /// The SrNo argument is used only when getIDValue has 35 characters or fewer; a longer ID
        /// overrides it with its own suffix.
        /// </summary>
        internal ucDynamicControls(object FormID, int rbnBaseHeight, bool IsFromRpt, string getIDValue, string getIDText, wsTrekkerWinServices.wsBase objwsBase, string SrNo, string Xml, System.Windows.Forms.Form ParentForm, bool AutoUpdate)
        {
            InitializeComponent();
            this.ParentForm = ParentForm;
            this.XML = Xml;
            this.AutoUpdate = AutoUpdate;

            this.SrNo = SrNo;
            if (getIDValue.Length > 35)
            {
                this.SrNo = getIDValue.Substring(24).Trim();
            }
            this.objwsBase = objwsBase;
            IsFrmTranSaction = true;
            SetLoad(FormID, rbnBaseHeight, IsFromRpt, getIDValue, getIDText);
        }

        /// <summary>
        /// Shared tail of the constructor that takes a dataset. It applies the same SrNo rule,
        /// marks the control as a transaction form and then loads it.
        /// </summary>
        private void SetucDynamicControl(object FormID, int rbnBaseHeight, bool IsFromRpt, string getIDValue, string getIDText, wsTrekkerWinServices.wsBase objwsBase, string SrNo)
        {
            this.SrNo = SrNo;
            if (getIDValue.Length > 35)
            {
                this.SrNo = getIDValue.Substring(24).Trim();
            }
            this.objwsBase = objwsBase;
            IsFrmTranSaction = true;
            SetLoad(FormID, rbnBaseHeight, IsFromRpt, getIDValue, getIDText);
        }
        /// <summary>
        /// The supplied dataset is stored in both fields before loading. A later GetControlValues
        /// call can then reuse it through dsSupplied after dsGetData has been replaced.
        /// </summary>
        internal ucDynamicControls(object FormID, int rbnBaseHeight, bool IsFromRpt, string getIDValue, string getIDText, wsTrekkerWinServices.wsBase objwsBase, string SrNo, System.Data.DataSet dsGetData, System.Windows.Forms.Form ParentForm)
        {
            InitializeComponent();
            this.ParentForm = ParentForm;
            this.dsGetData = this.dsSupplied = dsGetData;
            SetucDynamicControl(FormID, rbnBaseHeight, IsFromRpt, getIDValue, getIDText, objwsBase, SrNo);
        }

        /// <summary>
        /// Resets every per-record field to its empty state before the controls are built. Control
        /// creation happens only for a positive form ID, so an ID of zero or below leaves the
        /// control empty.
        /// </summary>
        private void SetLoad(object FormID, int rbnBaseHeight, bool IsFromRpt, string getIDValue, string getIDText)
        {
            this.IsFromRpt = IsFromRpt;
            this.getIDValue = getIDValue == null ? "0" : getIDValue;
            this.getIDText = getIDText;
            this.FormID = GeneralClass.SwilConvert.ToInt64(FormID);
            this.rbnBaseHeight = rbnBaseHeight;
            CurrTableName = "";
            RemainSameCol = false;
            MoveToNext = false;
            PrevTableName = "";
            dsUniqueID = new SwilDataControls.DataSets.dsProdUnique();
            nullCount = 0;
            ID = "0";
            recid = "0";
            ServiceName = "";
            ControlVal = "0";
            nUID = 0;
            FKSeriesID = 0;
            FormName = "";
            objwsService = new wsGeneralService();
            wsObjfrm = new wsDynamic();
            dsFormDetails = wsObjfrm.dsFrmDef;
            // The base controls are created before the generated ones.
            if (GeneralClass.SwilConvert.ToInt64(FormID) > 0)
            {
                CreateBaseControls();
                GenerateControls();
            }
        }

        /// <summary>
        /// Does nothing unless the form ID is positive. The grid is refreshed first, and the record
        /// values are loaded afterwards.
        /// </summary>
        public void SetControlValues(object FormID, string getIDValue, string getIDText)
        {
            if (GeneralClass.SwilConvert.ToInt64(FormID) > 0)
            {
                GridView(getIDValue, getIDText);
                // Blank, "0" and the two- and three-part all-zero IDs count as a new record. Any
                // other ID is an existing record, reloaded through FillParentGrid.
                if (getIDValue.Trim() != "" && getIDValue.Trim() != "0" && getIDValue.Trim() != "0           0" && getIDValue.Trim() != "0           0           0")
                {
                    FillParentGrid(getIDValue, getIDText, true);
                }
                else
                {
                    // The data source for a new record is chosen in order. A non-empty init query
                    // comes first, then a supplied dataset with a serial number, then XML or a
                    // serial number alone, then a service dataset. If none applies, nothing is
                    // loaded.
                    if (this.dsFormDetails.DynamicFrmTrn.Count > 0 && this.dsFormDetails.DynamicFrmTrn[0].InitQuery != "")
                    {
                        GetControlValues(getIDValue, getIDText, true);
                    }
                    else if (dsGetData != null && (GeneralClass.SwilConvert.ToString(SrNo) != "" || GeneralClass.SwilConvert.ToString(SrNo) == "0"))
                    {
                        GetControlValues(getIDValue, getIDText, true);
                    }
                    else if (GeneralClass.SwilConvert.ToString(XML).Trim().Length > 0 || GeneralClass.SwilConvert.ToString(SrNo) != "")
                    {
                        GetControlValues(getIDValue, getIDText, false);
                    }
                    else if (this.objwsBase != null && this.objwsBase.dsMain != null)
                    {
                        GetControlValues(getIDValue, getIDText, false);
                    }
                }
            }
        }
        /// <summary>
        /// Reads both extra operations from the first DynamicFrmTrn row, and each one runs only
        /// when both of its names are set.
        /// </summary>
        public void SetExtraData()
        {
            try
            {
                // An empty DynamicFrmTrn table makes this row lookup throw. The catch block below
                // then reports the error.
                string ExtraGetQuery = GeneralClass.SwilConvert.ToString(dsFormDetails.Tables["DynamicFrmTrn"].Rows[0]["ExtraGetQuery"]);
                string ExtraSaveMethod = GeneralClass.SwilConvert.ToString(dsFormDetails.Tables["DynamicFrmTrn"].Rows[0]["SaveMethod"]);
                if (ExtraGetQuery != "" && ExtraSaveMethod != "")
                {
                    // First pair: the extra get query runs with the current record's id and text,
                    // and its result is passed to the named save method.
                    DataSet dsData = wsObjfrm.GetDataSetByQuery(ExtraGetQuery, new string[] { "id", "IDText" }, new object[] { getIDValue, getIDText });
                    wsObjfrm.wsSaveExtraData(dsData, ExtraSaveMethod);
                }
                string ExtraSaveQuery = GeneralClass.SwilConvert.ToString(dsFormDetails.Tables["DynamicFrmTrn"].Rows[0]["ExtraSaveQuery"]);
                string ExtraGetMethod = GeneralClass.SwilConvert.ToString(dsFormDetails.Tables["DynamicFrmTrn"].Rows[0]["GetMethod"]);
                if (ExtraSaveQuery != "" && ExtraGetMethod != "")
                {
                    // Second pair: the named get method supplies a dataset. Its XML becomes the
                    // AddData parameter of the extra save query, alongside the form ID and the
                    // current transaction flags.
                    DataSet dsData = wsObjfrm.wsGetExtraData(ExtraGetMethod);
                    string[] paramNames = { "id", "IDText", "AddData" };
                    object[] values = new object[] { getIDValue, getIDText, dsData.GetXml() };
                    wsObjfrm.wsSaveData(ExtraSaveQuery, paramNames, values, '0', FormID, BeginTran, RetValReq);
                }
            }
            catch (Exception ex)
            {
                // Any failure in either pair is reported as a data-saving problem and is not
                // rethrown.
                SystemClass.MessageClass.ErrorHandling(100, ex, true, "Problem in saving data", "ucDynamicControl_SetExtraData");

            }
        }
        #endregion

        #region ========== Function ==========

        #region Load Base Controls
        /// <summary>
        /// Clears the controls and makes the given ID and text the current record before loading.
        /// The grid refresh is optional.
        /// </summary>
        private void FillParentGrid(string RecID, string RecText, bool RefreshGrid)
        {
            clearcontrols();
            recid = RecID;
            getIDValue = RecID;
            getIDText = RecText;
            // Marks the control as holding an existing record.
            ID = "1";
            GetControlValues(RecID, RecText, false);
            if (RefreshGrid)
            {
                GridView(getIDValue, getIDText);
            }
        }

        #endregion

        #region Get Back All Data ( Popup Forms , Details View Grid and other Controls ) for view and Modify
        public void GetControlValues(string OriginalID, string OriginalText, bool IsInit)
        {
            // A fresh dataset is created on every call; a new record of a form with no init query
            // starts from the dataset passed to the constructor, if one was.
            dsGetData = new DataSet();
            string getQuery = "";
            if (this.dsFormDetails.DynamicFrmTrn.Rows.Count > 0)
            {
                // A non-init load reads the XML when it is present and runs the form's get query
                // otherwise. An init load uses the supplied dataset when there is no init query.
                if (!IsInit)
                {
                    if (GeneralClass.SwilConvert.ToString(XML).Trim().Length > 0)
                    {
                        // The XML is encoded as UTF-8, so every character of the supplied text is
                        // kept.
                        System.IO.MemoryStream xmlstream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(XML));
                        xmlstream.Position = 0;
                        dsGetData.ReadXml(xmlstream);
                    }
                    else
                    {
                        // The get query receives the record ID and text as its "id" and "IDText"
                        // parameters.
                        getQuery = AddExtraParams(dsFormDetails.DynamicFrmTrn[0].GetQuery, false, "", "");
                        dsGetData = wsObjfrm.GetDataSetByQuery(getQuery, new string[] { "id", "IDText" }, new object[] { OriginalID, OriginalText });
                    }
                }
                else
                {
                    // The init query is built from the current getIDValue and getIDText fields,
                    // not from the ID passed in.
                    dsGetData = dsSupplied != null && this.dsFormDetails.DynamicFrmTrn[0].InitQuery == "" ? dsSupplied : wsObjfrm.GetDataSetByQuery(AddExtraParams(this.dsFormDetails.DynamicFrmTrn[0].InitQuery, true, getIDValue, getIDText));
                }
            }
            if (this.dsFormDetails.DynamicFrmDtl.Rows.Count > 0)
            {
                // These arrays hold one slot per detail row, and they are reallocated on each
                // load.
                PPvalue = new string[this.dsFormDetails.DynamicFrmDtl.Rows.Count];
                PtPVal = new string[this.dsFormDetails.DynamicFrmDtl.Rows.Count];
                PtControlSeq = new string[this.dsFormDetails.DynamicFrmDtl.Rows.Count];
                // The service branch needs a service object, plus one of these: a transaction
                // form, a master form, or a first detail row naming a service other than "0".
                if (this.objwsBase != null && (IsFrmTranSaction || IsFrmMaster || this.dsFormDetails.DynamicFrmDtl[0].ServiceName != "" && this.dsFormDetails.DynamicFrmDtl[0].ServiceName != "0" && this.dsFormDetails.DynamicFrmDtl[0].ServiceName != null))
                {
                    dsMain = this.objwsBase.dsMain;
                    // IsSubclassOf is false for an object whose exact type is wsMaster or wsTran.
                    // Such an object skips both lookups, and its dsMain is still passed on below.
                    if (objwsBase.GetType().IsSubclassOf(typeof(wsMaster)))
                    {
                        if (!IsFrmTranSaction)
                        {
                            // For a master service, only the first 12 characters of a long enough
                            // ID form the unique ID. A shorter ID is converted whole.
                            if (OriginalID.Trim() != "" && OriginalID.Trim() != "0" && OriginalID.Length >= 12)
                            {
                                nUID = GeneralClass.SwilConvert.ToInt64(OriginalID.Substring(0, 12));
                            }
                            else
                            {
                                nUID = GeneralClass.SwilConvert.ToInt64(OriginalID);
                            }

                            ((wsMaster)objwsBase).wsGetUniqueData(nUID);
                            if (nUID > 0)
                            {
                                ID = "1";
                            }
                            else
                            {
                                ID = "0";
                            }
                        }
                    }
                    else if (objwsBase.GetType().IsSubclassOf(typeof(wsTran)) && !IsFrmTranSaction)
                    {
                        // For a transaction service, characters 0–11 give FKSeriesID and 12–23
                        // give nUID, so a non-zero ID must have at least 24 characters. For a
                        // blank or "0" ID, the lookup uses the current FKSeriesID and nUID, which
                        // are zero right after SetLoad.
                        if (OriginalID.Trim() != "" && OriginalID.Trim() != "0")
                        {
                            FKSeriesID = GeneralClass.SwilConvert.ToInt64(OriginalID.Substring(0, 12));
                            nUID = GeneralClass.SwilConvert.ToInt64(OriginalID.Substring(12, 12));
                            if (nUID > 0)
                            {
                                ID = "1";
                            }
                            else
                            {
                                ID = "0";
                            }
                        }
                        ((wsTran)objwsBase).wsGetData(FKSeriesID, nUID);
                    }
                    // The service dataset is applied first. Query data, if any, is applied
                    // afterwards.
                    GetDataByWsUniqueGet(dsMain);
                }
                // Query data is applied only when the first table has at least one row.
                if (dsGetData.Tables.Count > 0 && dsGetData.Tables[0].Rows.Count > 0)
                {
                    GetDataByGetQuery(dsGetData);
                }
            }
        }
        #endregion

        #endregion
    }
}
