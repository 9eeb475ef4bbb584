/*
 * Builds a report window that runs a saved multi-step query, a query chosen by name, or a report
 * service created by reflection, and shows the result in the base grid. A constructor loads the
 * dynamic form definition, which supplies the query ID, the refresh interval and the service name.
 * SetFormLoad then fetches the saved query's settings and builds the ribbon filters. On each view,
 * PreViewData fills the shared paramArray/valuearray pair and the index i, and ViewData appends
 * fixed parameters at i and runs the query, so PreViewData must run before ViewData.
 * Double-clicking a row runs the query's next step for that row and opens it either as a dynamic
 * form or as a child frmQuery that binds the fetched data directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using C1.Win.C1Ribbon;
using Trekker07.Custom_Controls;
using wsTrekkerWinServices;
using GeneralClass;
using SystemClass;
using ReportBase;
using SwilControls;
using SwilDataControls.DataSets;
using System.Reflection;

namespace Trekker07.Utilities
{
    public class frmQuery : frmReportBase
    {
        #region Constructor
        /// <summary>
        /// Service object created by InitDynamicObj from the configured service name. It stays null
        /// when no name is configured or the type cannot be created, and ServiceName is then
        /// cleared to match.
        /// </summary>
        internal wsBase objwsBase = null;
        wsReports objReports = new wsReports();
        wsQueryDesigner objQuey = new wsQueryDesigner();
        /// <summary>
        /// Date range handed over by the drill-down constructor. SetFormLoad copies it into the
        /// date pickers only when IsOnDoubleClick is set.
        /// </summary>
        DateTime FromDate, ToDate;
        /// <summary>
        /// A non-empty name selects the named-query path in ViewData, but only when QueryID is 0
        /// and no service is configured.
        /// </summary>
        public string QueryName = "";
        /// <summary>
        /// Entity filter strings. SetFilterValue refreshes them from the ribbon filter buttons
        /// before each interactive view, and every drill-down passes them on to its child.
        /// </summary>
        public string strFilterProduct, strFilterParty, strFilterVendor, strFilterAcc;
        string strFilter1 = "", strFilter2 = "";
        /// <summary>
        /// Parallel arrays of parameter names and values, rebuilt in PreViewData and extended in
        /// ViewData. Slot n of one array matches slot n of the other, and the index i marks the
        /// next free slot.
        /// </summary>
        string[] paramArray = new string[0];
        object[] valuearray = new object[0];
        /// <summary>
        /// Comma-joined grouping names built by OrderingReport. PreViewData stores it in the last
        /// control slot of valuearray.
        /// </summary>
        string OrderString = "";
        /// <summary>
        /// Each of these four filter hosts exists only when its flag on the saved query row is
        /// true. Otherwise it stays null, and SetFilterValue and the visibility check in
        /// SetFormByQueryID test for that.
        /// </summary>
        btnProductFilterHost btnProduct;
        btnCustomerFilterHost btnCustomer;
        btnVendorFilterHost btnVendor;
        btnAccountFilterHost btnAccounts;
        /// <summary>
        /// Ribbon group for the query-level filter buttons, created in SetFormByQueryID.
        /// CreateDynamicFilter adds to it, so it must exist before that call.
        /// </summary>
        SwilRibbonGroup rgbButtons;
        /// <summary>
        /// Saved query to run. It comes from the GridQuery column of the form definition or from
        /// the drill-down constructor, and any value above 0 selects the saved-query path.
        /// </summary>
        public long QueryID;
        /// <summary>
        /// Saved query settings. Table 0 row 0 holds the flags and filter definitions, and Table 1
        /// holds the steps keyed by FKQueryID and StepID. It is loaded only when QueryID is above
        /// 0.
        /// </summary>
        DataSet dsQueryList;
        /// <summary>
        /// Taken from the query row. When true, every System.Decimal column shows a grand total.
        /// </summary>
        bool IsShowFooter;
        ElementHost elementHost1;
        /// <summary>
        /// FormParamID of the saved query. Any value above 0 makes the form host a parameter panel
        /// (Ucontrol) and read its parameters from that panel instead of the ribbon.
        /// </summary>
        public long ParamID;
        /// <summary>
        /// Parameter panel. It is created either by SetFormByQueryID when ParamID is above 0, or on
        /// first use by FilterClick.
        /// </summary>
        DynamicForms.ucDynamicControls Ucontrol;
        public SwilRibbonTab rtabQuery;
        public SwilRibbonGroup rgbUserQuery;
        public SwilRibbonButton tsbEIQuery;
        public SwilRibbonButton tsbEditQuery;
        public SwilRibbonButton tsbCreateQuery;
        public SwilButtonHost btnFilter1;
        public SwilButtonHost btnFilter2;
        /// <summary>
        /// Auto-refresh timer. It is created only when the form definition gives a refresh time
        /// above 0.
        /// </summary>
        SwilTimer tiRefresh;
        /// <summary>
        /// Next free slot in paramArray/valuearray, carried from PreViewData into ViewData.
        /// </summary>
        int i;
        /// <summary>
        /// Reflection type name of the report service. It is cleared to empty when no service
        /// object could be created.
        /// </summary>
        string ServiceName;
        string ServiceMethod;
        /// <summary>
        /// Dynamic form definition. DynamicFrmTrn row 0 holds form-level settings, and each
        /// DynamicFrmDtl row describes one ribbon control and its value slot.
        /// </summary>
        dsDynamicFrm dsFormDetails;
        /// <summary>
        /// Collects the toggle-button lists of the grouping ribbon groups during getControlValues.
        /// OrderingReport later joins them into OrderString.
        /// </summary>
        ArrayList GroupList = new ArrayList();
        /// <summary>
        /// Number of value slots the form definition reserves for controls (FormColumns). Fixed
        /// parameters are appended after these slots.
        /// </summary>
        int ValueCount;
        /// <summary>
        /// Standard report view ('R'). Tag holds the dynamic form ID that SetLoad reads.
        /// </summary>
        public frmQuery(object Tag)
        {
            this.InitializeComponent();
            this.ViewType = 'R';
            this.SetLoad(Tag);
        }
        /// <summary>
        /// Opens in analysis mode ('A') when IsFromAnalysis is true, and in report mode ('R')
        /// otherwise.
        /// </summary>
        public frmQuery(object Tag, bool IsFromAnalysis)
        {
            this.InitializeComponent();
            this.ViewType = IsFromAnalysis == true ? 'A' : 'R';
            this.SetLoad(Tag);
        }
        /// <summary>
        /// The view type is taken from From through SwilConvert.ToChar instead of being fixed.
        /// </summary>
        public frmQuery(object Tag, String From, bool UseLess)
        {
            this.InitializeComponent();
            this.ViewType = SwilConvert.ToChar(From);
            this.SetLoad(Tag);
        }
        /// <summary>
        /// Query chosen by name only. SetLoad is not called, so the form definition is left empty
        /// and no timer or service object is loaded on this path.
        /// </summary>
        public frmQuery(string ReportName)
        {
            this.InitializeComponent();
            this.ViewType = 'R';
            this.QueryName = ReportName;
            this.dsFormDetails = new dsDynamicFrm();
        }
        /// <summary>
        /// Shared loading step for the Tag-based constructors. It fetches the form definition and
        /// then derives the query ID, the refresh timer and the service object, in that order.
        /// </summary>
        private void SetLoad(Object Tag)
        {
            this.Tag = Tag;
            // Starts a fresh grouping list for this load.
            GroupList = new ArrayList();
            wsDynamic objDynamic = new wsDynamic();
            dsFormDetails = objDynamic.dsFrmDef;
            // Fetches the definition for the form ID held in Tag. Row 0 of DynamicFrmTrn then
            // supplies the query ID, refresh time and service name read below.
            objDynamic.wsDynamicFrmGet(SwilConvert.ToInt64(this.Tag));
            QueryID = SwilConvert.ToInt64(dsFormDetails.DynamicFrmTrn[0].GridQuery);
            SetRefreshTime(dsFormDetails.DynamicFrmTrn[0].RefreshTime);
            ServiceName = SwilConvert.ToString(dsFormDetails.DynamicFrmTrn[0]["ServiceName"]);
            // Runs after ServiceName is set, because InitDynamicObj builds the service object from
            // that name.
            InitDynamicObj();
        }
        /// <summary>
        /// Drill-down constructor. It receives data that was already fetched and sets
        /// IsOnDoubleClick, so SetFormLoad binds ds directly instead of running a query.
        /// </summary>
        public frmQuery(long FormID, DataSet ds, long QryID, DateTime DateFrom, DateTime DateUpto, string ProdFilter, string CustFiler, string VendFilter, string AccFilter, bool IsOnDoubleClick)
        {
            this.InitializeComponent();
            this.IsOnDoubleClick = IsOnDoubleClick;
            // Adds the group box and grid to the form and moves the group box to index 0 of the
            // control collection, which puts it at the front of the z-order.
            this.Controls.Add(gbBase);
            this.Controls.SetChildIndex(this.gbBase, 0);
            this.gbBase.Controls.Add(fdgRpt);
            dsReport = ds;
            this.QueryID = QryID;
            // The child keeps the parent's form ID, so it loads the same form definition and
            // service.
            this.Tag = FormID;
            this.FromDate = DateFrom;
            this.ToDate = DateUpto;
            this.strFilterProduct = ProdFilter;
            this.strFilterParty = CustFiler;
            this.strFilterVendor = VendFilter;
            this.strFilterAcc = AccFilter;
            wsDynamic objDynamic = new wsDynamic();
            dsFormDetails = objDynamic.dsFrmDef;
            objDynamic.wsDynamicFrmGet(SwilConvert.ToInt64(this.Tag));
            ServiceName = SwilConvert.ToString(dsFormDetails.DynamicFrmTrn[0]["ServiceName"]);
            InitDynamicObj();
            // A drill-down child also gets the refresh timer when the definition asks for one.
            SetRefreshTime(dsFormDetails.DynamicFrmTrn[0].RefreshTime);
        }
        /// <summary>
        /// Adds a ribbon button for each filter caption that is not blank. Each button is 9 pixels
        /// wide per character, so a 6-character caption gives a 54-pixel button. rgbButtons must
        /// already exist.
        /// </summary>
        private void CreateDynamicFilter(String Filter1, String Filter2)
        {
            if (Filter1.Trim() != "")
            {
                btnFilter1 = new SwilControls.SwilButtonHost("btnFilter1", Filter1, true);
                btnFilter1.Width = Filter1.Length * 9;
                btnFilter1.Click += new EventHandler(btnFilter1_Click);
                this.rgbButtons.Items.Add(btnFilter1);
            }

            if (Filter2.Trim() != "")
            {
                btnFilter2 = new SwilControls.SwilButtonHost("btnFilter2", Filter2, true);
                btnFilter2.Width = Filter2.Length * 9;
                btnFilter2.Click += new EventHandler(btnFilter2_Click);
                this.rgbButtons.Items.Add(btnFilter2);
            }
        }

        void btnFilter2_Click(object sender, EventArgs e)
        {
            strFilter2 = FilterClick(SwilConvert.ToString(dsQueryList.Tables[0].Rows[0]["Filter2"]));
        }

        void btnFilter1_Click(object sender, EventArgs e)
        {
            strFilter1 = FilterClick(SwilConvert.ToString(dsQueryList.Tables[0].Rows[0]["Filter1"]));
        }

        /// <summary>
        /// Fetches the filter nodes for the given definition, lets the parameter panel show them,
        /// and returns the strFilterParty field of the panel's result. The returned string becomes
        /// the filter value.
        /// </summary>
        String FilterClick(String DynamicFilter)
        {
            wsDynamic objDynamic = new wsDynamic();
            DataSet dsFilters = objDynamic.wsQueryGetFilterNodes("0", DynamicFilter);


            // Reuses the existing panel when there is one. A panel created here also satisfies the
            // Ucontrol checks in frmQuery_Shown and OnDoubleClick.
            if (Ucontrol == null)
            {
                Ucontrol = new DynamicForms.ucDynamicControls();
                Ucontrol.objwsService = new wsGeneralService();
            }
            return Ucontrol.SetDynamicFilter(dsFilters).strFilterParty;

        }

        #endregion

        #region Base Class Override
        /// <summary>
        /// Sets up the ribbon and loads the saved query settings before SetFormByQueryID reads
        /// them. For a drill-down child it also binds the data that was passed in.
        /// </summary>
        public override void SetFormLoad()
        {
            this.rtabView.Visible = true;
            this.rbnBase.Qat.Visible = false;
            this.rgbDateRange.Visible = false;
            if (QueryID > 0)
            {
                // Loads the settings only for a saved query. SetFormByQueryID reads row 0 of this
                // dataset under the same QueryID check.
                dsQueryList = objQuey.wsGetUniqueQuery(QueryID);
            }
            else if (this.QueryName != "")
            {
                // The named-query path needs the date range, because ViewData sends both dates to
                // that query.
                this.rgbDateRange.Visible = true;
            }
            // This reads the picker's visibility as it stood before SetFormByQueryID applies the
            // query's DateFrom flag further down.
            if (this.dtpFromDate.Visible == true)
            {
                this.StartPosition = FormStartPosition.Manual;
                this.Location = new Point(0, 0);
            }
            this.RptName = this.Text;
            // Default range: from seven days before now up to today. The values are cut to their
            // date part when sent, so a run on day 10 covers day 3 through day 10.
            this.dtpFromDate.Value = System.DateTime.Now.AddDays(-7);
            this.dtpToDate.Value = System.DateTime.Today;
            SetFormByQueryID();
            // Drill-down child: it replaces the default dates with the parent's, builds its column
            // list, and binds the data it was given instead of querying.
            if (IsOnDoubleClick == true)
            {
                dtpFromDate.Value = this.FromDate;
                dtpToDate.Value = this.ToDate;
                // The parent opens a child only when the data has rows, so row 0 exists here.
                String StepID = SwilConvert.ToString(dsReport.Tables[0].Rows[0]["StepID"]);
                // The step number is added to the report name, so each step gets its own name.
                this.ReportName = this.RptName + " " + this.Text + " " + StepID + " ";
                this.ColumnList = new List<SystemClass.General.ColumnStr>();
                // Builds the column list for table 0 before the footer flags are set on it below.
                base.SetColumnList(0, 0);
                if (this.IsShowFooter)
                {
                    foreach (SystemClass.General.ColumnStr oColumn in this.ColumnList)
                    {
                        if (oColumn.DataType == "System.Decimal")
                        {
                            oColumn.ShowGrandTotal = true;
                        }
                    }

                }
                // The layout key is the grid's parent name, the grid name and the report name.
                // Including the report name keeps a separate column layout for each step.
                ReportbaseSetColumn(this.fdgRpt.Parent.Name + this.fdgRpt.Name + ReportName);
                fdgRpt.BindData(ColumnList, dsReport, dsReport.Tables[0].TableName);
                // StepID and the column at index 2 are hidden whenever a StepID column is present,
                // as PostViewData also does for top-level results.
                if (fdgRpt.Cols.Contains("StepID") == true)
                {
                    fdgRpt.Cols["StepID"].Visible = false;
                    fdgRpt.Cols[2].Visible = false;

                }
                base.GroupData(fdgRpt);
                // The child grid is moved up 60 pixels and made 45 pixels taller.
                this.fdgRpt.Location = new Point(this.fdgRpt.Location.X, this.fdgRpt.Location.Y - 60);
                this.fdgRpt.Size = new Size(this.fdgRpt.Size.Width, this.fdgRpt.Size.Height + 45);
            }
        }
        /// <summary>
        /// Creates the report service named in the form definition by reflection, from the assembly
        /// that holds wsBase.
        /// </summary>
        private void InitDynamicObj()
        {
            if ((ServiceName != "") && (ServiceName != "0") && (ServiceName != null))
            {
                // Maps the stored prefix onto the client namespace, so "WebServices.X" becomes
                // "wsTrekkerWinServices.X". The lookup ignores case. The cast that follows
                // requires the created type to derive from wsBase.
                ServiceName = ServiceName.Replace("WebServices.", "wsTrekkerWinServices.");
                object objChildClass = Assembly.GetAssembly(typeof(wsBase)).CreateInstance(ServiceName, true, BindingFlags.Default, null, null, null, null);
                objwsBase = (wsTrekkerWinServices.wsBase)objChildClass;
            }
            // Without a service object the form runs as one with no service configured.
            if (objwsBase == null)
            {
                ServiceName = "";
            }
        }
        /// <summary>
        /// The refresh time is given in seconds and turned into the timer's milliseconds, so 30
        /// becomes 30000. Zero or a negative value creates no timer.
        /// </summary>
        private void SetRefreshTime(int RefreshTime)
        {
            if (RefreshTime > 0)
            {
                this.tiRefresh = new SwilControls.SwilTimer();
                this.tiRefresh.Interval = RefreshTime * 1000;
                this.tiRefresh.Start();
                // Each tick reruns the full view cycle through base.SetViewData.
                this.tiRefresh.Tick += new EventHandler(tiRefresh_Tick);
                // The close handler is attached only when a timer exists, so it stops that timer.
                this.FormClosed += new FormClosedEventHandler(frmQuery_FormClosed);
            }
        }


        void frmQuery_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (tiRefresh != null)
            {
                this.tiRefresh.Stop();
            }
        }

        /// <summary>
        /// After the form is shown, pushes the form ID and the panel's current ID value and text
        /// back into the panel, then lays out the panel and grid. This happens only when a panel
        /// exists.
        /// </summary>
        private void frmQuery_Shown(object sender, EventArgs e)
        {
            if (Ucontrol != null)
            {
                Ucontrol.SetControlValues(this.Tag, Ucontrol.getIDValue, Ucontrol.getIDText);
                SetSizeofGroupBox();
            }
        }

        /// <summary>
        /// Prepares paramArray, valuearray and i for ViewData by one of three paths: the parameter
        /// panel, the form-detail controls, or a fixed 14-slot layout.
        /// </summary>
        public override void PreViewData()
        {
            base.PreViewData();
            // Scheduled runs keep the filter strings they already hold. Interactive runs read them
            // from the ribbon buttons.
            if (this.ScheduleReport == false)
            {
                SetFilterValue();              
            }
            i = 0;//0 is using as condition
            if ((this.ParamID > 0) && (Ucontrol != null))
            {
                // Starts from empty arrays. getControlValues replaces them through ref and sets i
                // to the slots it used, and ViewData's fixed parameters need room after that slot.
                paramArray = new string[0];
                valuearray = new object[0];
                Ucontrol.getControlValues(ref paramArray, ref valuearray, ref i);               
            }
            else if (dsFormDetails.DynamicFrmDtl.Count > 0)
            {
                // With form-detail rows, the arrays are sized from FormColumns. With FormColumns =
                // 5, OrderString lands in valuearray[4], the last control slot.
                ValueCount = SwilConvert.ToInt32(dsFormDetails.DynamicFrmTrn[0].FormColumns);
                getControlValues();
                if ((GroupList != null) && (GroupList.Count > 0))
                {
                    OrderingReport();
                    valuearray[ValueCount - 1] = OrderString;
                }
            }
            else
            {
                // No panel and no detail rows: 14 slots hold at most the 11 parameters that
                // ViewData appends (two dates and nine others).
                paramArray = new string[14];
                valuearray = new object[14];
            }
        }
        /// <summary>
        /// Copies the current filter of each filter host that exists. A null host leaves the
        /// matching string as the constructor or an earlier view left it.
        /// </summary>
        private void SetFilterValue()
        {
            if (btnAccounts != null)
            {
                this.strFilterAcc = this.btnAccounts.strFilterAcc;
            }
            if (btnCustomer != null)
            {
                this.strFilterParty = this.btnCustomer.strFilterCustomer;
            }
            if (btnVendor != null)
            {
                this.strFilterVendor = this.btnVendor.strFilterVendor;
            }
            if (btnProduct != null)
            {
                this.strFilterProduct = this.btnProduct.strFilterProduct;
            }
        }
        /// <summary>
        /// Runs the report by one of three paths, in priority order: the reflected service, the
        /// saved query, or the named query.
        /// </summary>
        public override void ViewData()
        {
            // Without a query ID, a service or a query name there is nothing to run. The message
            // is shown, and IsValidDate = false tells the base flow to stop.
            if ((this.QueryID == 0) && (this.ServiceName == "") && (this.QueryName==""))
            {
                MessageClass.Show("QryToView");
                IsValidDate = false;
                return;
            }
            dsReport = new DataSet();
            // The service path is used only when the service's direct base type is wsReports. Any
            // other service falls through to the QueryID check.
            if ((SwilConvert.ToString(this.ServiceName) != "") && (objwsBase.GetType().BaseType == typeof(wsReports)))
            {
                ServiceMethod = "wsViewData";
                // Calls wsViewData with valuearray as its argument list, so the array's length and
                // order must match that method's parameters. getControlValues sizes it to exactly
                // ValueCount on this path.
                dsReport = (DataSet)objwsBase.GetType().GetMethod(ServiceMethod).Invoke(objwsBase, valuearray);
            }
            else if (this.QueryID > 0)
            {

                if (dsFormDetails.DynamicFrmDtl.Count > 0)
                {
                    // With form-detail rows, the fixed parameters start right after the ValueCount
                    // control slots. With ValueCount 3 and both dates shown, @FromDate goes to 3
                    // and @FKLocationID to 13, and i ends at 14 out of 17 slots.
                    i = ValueCount;
                }
                if (this.dtpFromDate.Visible == true)
                {
                    paramArray[i] = "@FromDate";
                    valuearray[i] = SwilConvert.ToDateTime(this.dtpFromDate.Value).Date;
                    i++;
                }
                if (this.dtpToDate.Visible == true)
                {
                    paramArray[i] = "@ToDate";
                    valuearray[i] = SwilConvert.ToDateTime(this.dtpToDate.Value).Date;
                    i++;
                }
                paramArray[i] = "@ID";
                // A top-level view sends ID 0. Drill-down steps send the clicked row's key here
                // instead.
                valuearray[i] = 0;
                i++;
                paramArray[i] = "@FilterProduct";
                valuearray[i] = this.strFilterProduct;
                i++;
                paramArray[i] = "@FilterCustomer";
                valuearray[i] = this.strFilterParty;
                i++;
                paramArray[i] = "@FilterVendor";
                valuearray[i] = this.strFilterVendor;
                i++;
                paramArray[i] = "@FilterAccount";
                valuearray[i] = this.strFilterAcc;
                i++;
                paramArray[i] = "@Filter1";
                valuearray[i] = strFilter1;
                i++;
                paramArray[i] = "@Filter2";
                valuearray[i] = strFilter2;
                i++;
                paramArray[i] = "@RetailGraphUserID";
                valuearray[i] = SystemClass.General.objSystemDef.UserID;
                i++;
                paramArray[i] = "@FKLocationID";
                valuearray[i] = SystemClass.General.objSystemDef.UserDefLocationID;
                i++;
                // Passes the filled count i with the arrays, so unused trailing slots are not
                // sent. Step 1 is the query's top level.
                dsReport = objQuey.wsGetQuery(paramArray, valuearray, i, this.QueryID, 1, dsReport);
            }
            else if (this.QueryName != "")
            {
                // The named query takes only the two dates, cut to their date part.
                dsReport = objQuey.wsGetQuery(this.QueryName, SwilConvert.ToDateTime(this.dtpFromDate.Value).Date, SwilConvert.ToDateTime(this.dtpToDate.Value).Date);
            }
        }
        /// <summary>
        /// Enables grand totals on every decimal column when the query asks for a footer. The
        /// drill-down path in SetFormLoad does the same after building its column list.
        /// </summary>
        public override void PostSetColumnList()
        {
            base.PostSetColumnList();
            if (this.IsShowFooter)
            {
                foreach (SystemClass.General.ColumnStr oColumn in this.ColumnList)
                {
                    if (oColumn.DataType == "System.Decimal")
                    {
                        oColumn.ShowGrandTotal = true;
                    }
                }

            }

        }
        public override void PostViewData()
        {
            base.PostViewData();
            // Resets the report name to the base name, dropping any step suffix.
            this.ReportName = this.RptName;
            if (this.ViewType == 'R')
            {
                // Only query results without a service hide the StepID columns and are grouped,
                // since only they carry StepID.
                if (this.ServiceName == "")
                {
                    if (this.fdgRpt.Cols.Contains("StepID") == true)
                    {
                        this.fdgRpt.Cols["StepID"].Visible = false;
                        this.fdgRpt.Cols[2].Visible = false;
                    }

                    base.GroupData(fdgRpt);


                }
                // The header shows the selected range only when the date group is visible.
                if (this.rgbDateRange.Visible == true)
                {
                    this.HeaderText = base.SetReportHeader(dtpFromDate, dtpToDate);
                }
            }
        }
        public override void OnDoubleClick()
        {
            // Guards: a saved query is loaded, there is bound data, at least one non-header row,
            // and the cursor is on a data row rather than a fixed header row.
            if ((this.dsQueryList != null) && (this.fdgRpt.DataSource != null) && (this.fdgRpt.Rows.Count - this.fdgRpt.Rows.Fixed > 0) && (this.fdgRpt.Row > this.fdgRpt.Rows.Fixed - 1))
            {
                DataRow drView = ((System.Data.DataRowView)(this.fdgRpt.Rows[this.fdgRpt.Row].DataSource)).Row;
                int intStepID = SwilConvert.ToInt32(drView["StepID"]);
                // Looks for the step after the clicked row's step. A row with StepID 1 looks for
                // step 2 of the same query, and nothing happens when there is none.
                DataRow[] DrCheck = dsQueryList.Tables[1].Select("FKQueryID = " + QueryID + " And StepID = " + (intStepID + 1));
                if (DrCheck.Length > 0)
                {
                    // When the next step names a form, that form opens modally instead of a
                    // drill-down query.
                    if (SwilConvert.ToInt64(DrCheck[0]["FKFormID"]) > 0)
                    {
                        // Column 1 of the clicked row is passed as the key.
                        frmDynamic frmDynamic = new frmDynamic(DrCheck[0]["FKFormID"], SwilConvert.ToString(drView[1]), SwilConvert.ToString(drView[1]));
                        frmDynamic.ShowDialog(this);
                        // If the form returns a ReturnValue column with a row, its first row is
                        // written into the clicked row's UserDefined column.
                        if (frmDynamic.control.dsGetData != null && frmDynamic.control.dsGetData.Tables.Count > 0 && frmDynamic.control.dsGetData.Tables[0].Columns.Contains("ReturnValue") == true && frmDynamic.control.dsGetData.Tables[0].Rows.Count > 0)
                            drView["UserDefined"] = frmDynamic.control.dsGetData.Tables[0].Rows[0]["ReturnValue"];
                        // The dynamic form is disposed after its value is copied, and returning
                        // skips the drill query.
                        frmDynamic.Dispose();
                        return;
                    }
                    // These locals hide the fields of the same names, so a drill-down leaves
                    // untouched the arrays and index that ViewData and the refresh timer use.
                    string[] paramArray = new string[0];
                    object[] valuearray = new object[0];

                    int i = 0;
                    DataSet dsDrillDownData;
                    // With a parameter panel, the panel's values come first, followed by the same
                    // fixed parameters as ViewData. The ID slot carries the clicked row's key, and
                    // the step is intStepID + 1.
                    if (this.ParamID > 0)
                    {
                        if (Ucontrol != null)
                        {
                            // getControlValues replaces the empty arrays through ref, and the
                            // fixed parameters written below need the arrays it returns to have
                            // room past i.
                            Ucontrol.getControlValues(ref paramArray, ref valuearray, ref i);
                        }
                        if (this.dtpFromDate.Visible == true)
                        {
                            paramArray[i] = "@FromDate";
                            valuearray[i] = SwilConvert.ToDateTime(this.dtpFromDate.Value).Date;
                            i++;
                        }
                        if (this.dtpToDate.Visible == true)
                        {
                            paramArray[i] = "@ToDate";
                            valuearray[i] = SwilConvert.ToDateTime(this.dtpToDate.Value).Date;
                            i++;
                        }
                        paramArray[i] = "@ID";
                        valuearray[i] = SwilConvert.ToString(drView[1]);
                        i++;
                        paramArray[i] = "@FilterProduct";
                        valuearray[i] = this.strFilterProduct;
                        i++;
                        paramArray[i] = "@FilterCustomer";
                        valuearray[i] = this.strFilterParty;
                        i++;
                        paramArray[i] = "@FilterVendor";
                        valuearray[i] = this.strFilterVendor;
                        i++;
                        paramArray[i] = "@FilterAccount";
                        valuearray[i] = this.strFilterAcc;
                        i++;
                        paramArray[i] = "@Filter1";
                        valuearray[i] = strFilter1;
                        i++;
                        paramArray[i] = "@Filter2";
                        valuearray[i] = strFilter2;
                        i++;
                        paramArray[i] = "@RetailGraphUserID";
                        valuearray[i] = SystemClass.General.objSystemDef.UserID;
                        i++;
                        paramArray[i] = "@FKLocationID";
                        valuearray[i] = SystemClass.General.objSystemDef.UserDefLocationID;
                        i++;
                        dsDrillDownData = objQuey.wsGetQuery(paramArray, valuearray, i, QueryID, intStepID + 1, this.dsReport);
                    }
                    else
                    {
                        // Without a panel, the positional overload takes the dates, the row key,
                        // the filters and the current report data.
                        dsDrillDownData = objQuey.wsGetQuery(QueryID, intStepID + 1, SwilConvert.ToDateTime(this.dtpFromDate.Value).Date, SwilConvert.ToDateTime(this.dtpToDate.Value).Date, SwilConvert.ToString(drView[1]), this.strFilterProduct, this.strFilterParty, this.strFilterVendor, this.strFilterAcc, strFilter1, strFilter2, this.dsReport);
                    }
                    
                    // A child opens only for a non-empty result. This is the guarantee SetFormLoad
                    // relies on when it reads row 0.
                    if (dsDrillDownData.Tables.Count > 0 && dsDrillDownData.Tables[0].Rows.Count > 0)
                    {
                        frmQuery oChild = new frmQuery(SwilConvert.ToInt64(this.Tag), dsDrillDownData, QueryID, this.dtpFromDate.Value, this.dtpToDate.Value, this.strFilterProduct, this.strFilterParty, this.strFilterVendor, this.strFilterAcc, true);
                        oChild.MdiParent = this.MdiParent;
                        // The child inherits the parameter-panel mode, so its own drill-downs take
                        // the same path.
                        oChild.ParamID = this.ParamID;
                        oChild.Size = new System.Drawing.Size(oChild.Size.Width, oChild.Size.Height - 10);
                        oChild.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                        oChild.Location = new System.Drawing.Point(0, 0);                        
                        // Keeps only the parent's title before its first '|'. A '|' at index 0
                        // does not count, so the whole title is kept then. "Sales | Region : A | "
                        // becomes "Sales ".
                        if (this.Text.IndexOf('|') > 0)
                        {
                            oChild.Text = this.Text.Substring(0, this.Text.IndexOf('|')).Trim() + " ";
                        }
                        else
                        {
                            oChild.Text = this.Text.Trim() + " ";
                        }
                        // Adds the caption and value of the first two visible named columns. A
                        // parent titled "Sales" gives "Sales Region : A | City : B | ".
                        int countCondition = 0;
                        foreach (C1.Win.C1FlexGrid.Column RepCol in this.fdgRpt.Cols)
                        {
                            if (RepCol.Visible == true && RepCol.Name != "")
                            {
                                oChild.Text = oChild.Text + RepCol.Caption + " : " + SwilConvert.ToString(this.fdgRpt.Rows[this.fdgRpt.Row][RepCol.Name]).Trim() + " | ";
                                countCondition++;
                            }
                            // The count is checked after each column, so the loop stops as soon as
                            // two columns have been added.
                            if (countCondition > 1)
                            {
                                break;
                            }
                        }
                        oChild.Show();
                    }
                }
            }
        }
        /// <summary>
        /// Reruns the whole view cycle on each timer tick.
        /// </summary>
        private void tiRefresh_Tick(object sender, EventArgs e)
        {
            base.SetViewData();
        }
        /// <summary>
        /// Applies the saved query's settings to the ribbon and layout. It needs dsQueryList to be
        /// loaded, which SetFormLoad does first under the same QueryID check.
        /// </summary>
        private void SetFormByQueryID()
        {
            if (this.QueryID > 0)
            {
                DataRow drQueryList = dsQueryList.Tables[0].Rows[0];
                IsShowFooter = SwilConvert.ToBoolean(drQueryList["IsShowFooter"]);
                this.Text = SwilConvert.ToString(drQueryList["QueryName"]);
                ReportName = SwilConvert.ToString(drQueryList["QueryName"]);
                this.RptName = ReportName;
                // The DateFrom and DateUpto flags decide which pickers show. The range group shows
                // if either one does, and ViewData sends only the visible dates.
                this.dtpFromDate.Visible = SwilConvert.ToBoolean(drQueryList["DateFrom"]);
                this.dtpToDate.Visible = SwilConvert.ToBoolean(drQueryList["DateUpto"]);
                this.rgbDateRange.Visible = this.dtpFromDate.Visible == true || this.dtpToDate.Visible == true;
                rgbButtons = new SwilRibbonGroup("rgbButtons", "", false);
                // The filter group is inserted just before the View group on the Home tab.
                this.rbnBase.Tabs["rtabHome"].Groups.Insert(this.rbnBase.Tabs["rtabHome"].Groups.IndexOf(this.rgbView), rgbButtons);
                // The FilterName columns supply the button captions. The Filter1 and Filter2
                // columns are read only when a button is clicked.
                CreateDynamicFilter(SwilConvert.ToString(dsQueryList.Tables[0].Rows[0]["FilterName1"]), SwilConvert.ToString(dsQueryList.Tables[0].Rows[0]["FilterName2"]));
                if (SwilConvert.ToBoolean(drQueryList["ProductFilter"]))
                {
                    btnProduct = new Trekker07.Custom_Controls.btnProductFilterHost("btnProductFilter", "Product", 0, 80);
                    this.rgbButtons.Items.Add(btnProduct);
                }
                if (SwilConvert.ToBoolean(drQueryList["CustomerFilter"]))
                {
                    btnCustomer = new Trekker07.Custom_Controls.btnCustomerFilterHost("btnCustomerFilter", "Customer", 0, 80);
                    this.rgbButtons.Items.Add(btnCustomer);
                }
                if (SwilConvert.ToBoolean(drQueryList["VendorFilter"]))
                {
                    btnVendor = new Trekker07.Custom_Controls.btnVendorFilterHost("btnVendorFilter", "Vendor", 0, 80);
                    this.rgbButtons.Items.Add(btnVendor);
                }
                if (SwilConvert.ToBoolean(drQueryList["AccountFilter"]))
                {
                    btnAccounts = new Trekker07.Custom_Controls.btnAccountFilterHost("btnAccountFilter", "Account", 0, 80);
                    this.rgbButtons.Items.Add(btnAccounts);
                }
                this.ParamID = SwilConvert.ToInt64(drQueryList["FormParamID"]);
                // The group stays hidden unless at least one visible entity filter or dynamic
                // filter button exists.
                this.rgbButtons.Visible = (btnProduct != null && btnProduct.Visible) || (btnCustomer != null && btnCustomer.Visible) || (btnVendor != null && btnVendor.Visible) || (btnAccounts != null && btnAccounts.Visible) || btnFilter1 != null || btnFilter2 != null;
            }
            // A query with a parameter panel hosts that panel in an ElementHost inside the group
            // box, above the grid.
            if (this.ParamID > 0)
            {
                Ucontrol = new DynamicForms.ucDynamicControls(this.ParamID, rbnBase.Height, true, "", "", this);
                elementHost1 = new ElementHost();
                elementHost1.Location = new System.Drawing.Point(0, 0);
                elementHost1.Name = "elementHost1";
                elementHost1.Child = Ucontrol;
                elementHost1.Dock = DockStyle.None;
                this.gbBase.Controls.Add(elementHost1);
                SetSizeofGroupBox();
            }
            else if (this.dsFormDetails.DynamicFrmDtl.Count <= 0)
            {
                this.ParamID = 0;
                this.gbBase.Dock = DockStyle.Fill;
            }
        }
        /// <summary>
        /// Places the panel above the grid. The panel height is 30 pixels per row plus a 10-pixel
        /// margin, so 3 rows give 100, the panel sits at y 10, and the grid starts at y 110.
        /// </summary>
        private void SetSizeofGroupBox()
        {
            this.gbBase.Dock = DockStyle.Fill;
            this.fdgRpt.Dock = DockStyle.None;
            this.elementHost1.Dock = DockStyle.None;
            int BodyMargin = 10;
            int ControlPanelHeight = Ucontrol.tblControls.RowDefinitions.Count * 30 + BodyMargin;

            elementHost1.Location = new System.Drawing.Point(0, BodyMargin);
            fdgRpt.Location = new System.Drawing.Point(0, ControlPanelHeight + BodyMargin);
            elementHost1.Width = this.Width - BodyMargin;
            elementHost1.Height = this.Height - this.rbnBase.Height;
            fdgRpt.Width = this.Width - BodyMargin;
            // The grid takes the remaining height: the form height minus the ribbon, the panel and
            // two margins.
            fdgRpt.Height = this.Height - (this.rbnBase.Height + ControlPanelHeight + BodyMargin * 2);
            // Anchoring on all sides, so both controls resize with the form, happens only in
            // report view.
            if (ViewType == 'R')
            {

                fdgRpt.Anchor = AnchorStyles.Bottom | AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                elementHost1.Anchor = AnchorStyles.Bottom | AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            }

        }
        /// <summary>
        /// Reads each configured ribbon control into the value slot given by its ValueSeq, and
        /// writes the control's AttrColumn as the parameter name.
        /// </summary>
        public void getControlValues()
        {
            GroupList.Clear();
            // The query path gets 14 extra slots for the fixed parameters that ViewData appends. A
            // service gets exactly ValueCount slots, because the array becomes its argument list.
            if (this.ServiceName == "")
            {
                paramArray = new string[ValueCount + 14];
                valuearray = new object[ValueCount + 14];
            }
            else
            {
                paramArray = new string[ValueCount];
                valuearray = new object[ValueCount];
            }
            int iCtrlPos;
            string iTabName;
            string iGroupName;
            String AttrCtrlType;
            String AttrDtyp;
            foreach (SwilDataControls.DataSets.drDynamicFrmDtl drDetail in dsFormDetails.DynamicFrmDtl.Rows)
            {
                // FKUserID rows and rows without a ValueSeq are skipped.
                if (drDetail["AttrLabel"].ToString() != "FKUserID" && drDetail["ValueSeq"] != DBNull.Value)
                {
                    iCtrlPos = SwilConvert.ToInt32(drDetail.ValueSeq);
                    AttrCtrlType = drDetail.AttrControlType;
                    AttrDtyp = drDetail.AttrDataType;
                    // When the Analysis tab is selected, controls are looked up on that tab.
                    // Otherwise they are looked up on the tab each row names.
                    iTabName = this.rbnBase.SelectedTab == rtabAnalysis ? this.rbnBase.SelectedTab.Name : drDetail.RibbonTab;
                    iGroupName = drDetail.RibbonGroup;
                    // A negative ValueSeq reserves no slot, so the control is ignored.
                    if (iCtrlPos >= 0)
                    {
                        this.paramArray[iCtrlPos] = drDetail.AttrColumn;
                        switch (AttrCtrlType)
                        {
                            case "SeriesFilter":
                                Trekker07.Custom_Controls.btnSeriesFilterHost btnSeriesFilter = (Trekker07.Custom_Controls.btnSeriesFilterHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["btnSeriesFilter"];
                                valuearray[iCtrlPos] = btnSeriesFilter.strFilterSeries;
                                break;
                            case "ProductFilter":
                                // The product filter fills two consecutive slots, the product
                                // filter and then its location filter, so ValueSeq + 1 must also
                                // be reserved.
                                valuearray[iCtrlPos] = ((Trekker07.Custom_Controls.btnProductFilterHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["btnProductFilter"]).strFilterProduct;
                                valuearray[iCtrlPos + 1] = ((Trekker07.Custom_Controls.btnProductFilterHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["btnProductFilter"]).strFilterLocation;
                                break;
                            case "LocationFilter":
                                valuearray[iCtrlPos] = ((Trekker07.Custom_Controls.btnLocationFilterHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["btnLocationFilter"]).strFilterLocation;
                                break;
                            case "CustomerFilter":
                                valuearray[iCtrlPos] = ((Trekker07.Custom_Controls.btnCustomerFilterHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["btnCustomerFilter"]).strFilterCustomer;
                                break;
                            case "VendorFilter":
                                valuearray[iCtrlPos] = ((Trekker07.Custom_Controls.btnVendorFilterHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["btnVendorFilter"]).strFilterVendor;
                                break;
                            case "SalesPersonFilter":
                                valuearray[iCtrlPos] = ((Trekker07.Custom_Controls.btnSalesPersonFilterHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["btnSalesPersonFilter"]).strFilterSalesMan;
                                break;
                            case "UserFilter":
                                valuearray[iCtrlPos] = ((Trekker07.Custom_Controls.btnUserFilterHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["btnUserFilter"]).strFilterUser;
                                break;
                            case "ReferByFilter":
                                valuearray[iCtrlPos] = ((btnReferByHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["btnReferBy"]).strFilterReferBy;
                                break;
                            case "AccountFilter":
                                valuearray[iCtrlPos] = ((Trekker07.Custom_Controls.btnAccountFilterHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["btnAccountFilter"]).strFilterAcc;
                                break;
                            case "ManufacturerFilter":
                                // The manufacturer filter is a vendor filter host found under the
                                // name "btnManufacturer", the name CreateRibbonControls gives it.
                                valuearray[iCtrlPos] = ((Trekker07.Custom_Controls.btnVendorFilterHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["btnManufacturer"]).strFilterVendor;
                                break;
                            case "ReturnTypeFilter":
                                valuearray[iCtrlPos] = ((Trekker07.Custom_Controls.btnReturnTypeHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["btnReturnType"]).strFilterReturnType;
                                break;
                            case "cboReportType":
                                // The report-type combos send a char converted from the selected
                                // value.
                                valuearray[iCtrlPos] = SwilConvert.ToChar(((Trekker07.Custom_Controls.cboReportTypeHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["cboReportType"]).SelectedValue);
                                break;
                            case "cboReportTypeExt":
                                valuearray[iCtrlPos] = SwilConvert.ToChar(((Trekker07.Custom_Controls.cboReportTypeExtHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["cboReportTypeExt"]).SelectedValue);
                                break;
                            case "cboSumDtl":
                                valuearray[iCtrlPos] = SwilConvert.ToChar(((Trekker07.Custom_Controls.cboSumDtlHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["cboSumDtl"]).SelectedValue);
                                break;
                            case "cboTranTypeSales":
                                valuearray[iCtrlPos] = SwilConvert.ToString(((Trekker07.Custom_Controls.cboTranTypeSalesHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["cboTranTypeSales"]).SelectedValue);
                                break;
                            case "cboTranTypePurchase":
                                valuearray[iCtrlPos] = SwilConvert.ToString(((cboTranTypePurchaseHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["cboTranTypePurchase"]).SelectedValue);
                                break;
                            case "cboTranTypeSalesDtl":
                                valuearray[iCtrlPos] = SwilConvert.ToString(((Trekker07.Custom_Controls.cboTranTypeSalesDtlHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["cboTranTypeSalesDtl"]).SelectedValue);
                                break;
                            case "cboTranTypePurchaseDtl":
                                valuearray[iCtrlPos] = SwilConvert.ToString(((cboTranTypePurchaseDtlHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["cboTranTypePurchaseDtl"]).SelectedValue);
                                break;

                            case "cboRate":
                                valuearray[iCtrlPos] = SwilConvert.ToChar(((cboRateHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["cboRate"]).SelectedValue);
                                break;
                            case "cboReferByBasis":
                                valuearray[iCtrlPos] = SwilConvert.ToChar(((cboReferByForBasisHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["cboReferByBasis"]).SelectedValue);
                                break;
                            case "cboLocation":
                                // The selector combos and their AutoComplete variants send the
                                // selected ID as an Int64.
                                valuearray[iCtrlPos] = SwilConvert.ToInt64(((Trekker07.Custom_Controls.cboLocationHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["cboLocation"]).SelectedValue);
                                break;
                            case "cboProduct":
                            case "ProductAutoComplete":
                                valuearray[iCtrlPos] = SwilConvert.ToInt64(((Trekker07.Custom_Controls.cboProductHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["cboProduct"]).SelectedValue);
                                break;
                            case "cboCustomer":
                            case "CustomerAutoComplete":
                                valuearray[iCtrlPos] = SwilConvert.ToInt64(((Trekker07.Custom_Controls.cboCustomerHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["cboCustomer"]).SelectedValue);
                                break;
                            case "cboVendor":
                            case "VendorAutoComplete":
                                valuearray[iCtrlPos] = SwilConvert.ToInt64(((Trekker07.Custom_Controls.cboVendorHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["cboVendor"]).SelectedValue);
                                break;
                            case "cboAccount":
                                valuearray[iCtrlPos] = SwilConvert.ToInt64(((Trekker07.Custom_Controls.cboAccountHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["cboAccount"]).SelectedValue);
                                break;
                            // The grouping groups fill no value slot. Their toggle lists go into
                            // GroupList, which PreViewData turns into OrderString.
                            case "rgbProduct":
                                GroupList.AddRange(((Trekker07.Custom_Controls.rgbToggleButtonGroup)rbnBase.Tabs[iTabName].Groups["rgbProduct"]).ToggleButtonList);
                                break;
                            case "rgbArea":
                                GroupList.AddRange(((Trekker07.Custom_Controls.rgbToggleButtonGroup)rbnBase.Tabs[iTabName].Groups["rgbArea"]).ToggleButtonList);
                                break;
                            case "rgbStation":
                                GroupList.AddRange(((Trekker07.Custom_Controls.rgbToggleButtonGroup)rbnBase.Tabs[iTabName].Groups["rgbStation"]).ToggleButtonList);
                                break;
                            // The date range uses two slots: the from-date at ValueSeq and the
                            // to-date at ValueSeq + 1, both cut to their date part.
                            case "DateRange":
                                valuearray[iCtrlPos] = SwilConvert.ToDateTime(dtpFromDate.Value).Date;
                                valuearray[iCtrlPos + 1] = SwilConvert.ToDateTime(dtpToDate.Value).Date;
                                break;
                            case "CheckBox":
                            case "SwilCheckBox":
                                // The generic controls are looked up by AttrColumn, the item name
                                // they were given in CreateRibbonControls.
                                valuearray[iCtrlPos] = SwilConvert.ToBoolean(((SwilCheckBoxHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items[drDetail.AttrColumn]).Checked);
                                break;
                            case "TextBox":
                                // A TextBox whose data type is "char" sends one char. Any other
                                // data type sends the text as typed.
                                if (AttrDtyp == "char")
                                {
                                    valuearray[iCtrlPos] = SwilConvert.ToChar(((SwilRibbonTextBox)rbnBase.Tabs[iTabName].Groups[iGroupName].Items[drDetail.AttrColumn]).Text);
                                }
                                else
                                {
                                    valuearray[iCtrlPos] = ((SwilRibbonTextBox)rbnBase.Tabs[iTabName].Groups[iGroupName].Items[drDetail.AttrColumn]).Text;
                                }
                                break;
                            case "TextBoxDecimal":
                                valuearray[iCtrlPos] = ((SwilRibbonTextBoxNumeric)rbnBase.Tabs[iTabName].Groups[iGroupName].Items[drDetail.AttrColumn]).GetText;
                                break;
                            case "TextBoxInt":
                                valuearray[iCtrlPos] = ((SwilRibbonTextBoxInt)rbnBase.Tabs[iTabName].Groups[iGroupName].Items[drDetail.AttrColumn]).GetText;
                                break;
                            case "TextBoxLongInt":
                                valuearray[iCtrlPos] = ((SwilRibbonTextBoxLongInt)rbnBase.Tabs[iTabName].Groups[iGroupName].Items[drDetail.AttrColumn]).GetText;
                                break;
                            case "RadioButton":
                                valuearray[iCtrlPos] = SwilConvert.ToBoolean(((SwilRadioButtonHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items[drDetail.AttrColumn]).Checked);
                                break;
                            case "DatePicker":
                            case "Calendar":
                                valuearray[iCtrlPos] = SwilConvert.ToDateTime(((SwilRibbonDatePicker)rbnBase.Tabs[iTabName].Groups[iGroupName].Items[drDetail.AttrColumn]).Value).Date;
                                break;
                            case "TimePicker":
                                valuearray[iCtrlPos] = SwilConvert.ToString(((SwilRibbonTimePicker)rbnBase.Tabs[iTabName].Groups[iGroupName].Items[drDetail.AttrColumn]).Value);
                                break;
                            case "DropDownList":
                                // The type of the dropdown's value follows its data type. char or
                                // nchar sends a char, text, varchar or nvarchar sends a string,
                                // and any other type sends an Int64.
                                if (AttrDtyp == "char" || AttrDtyp == "nchar")
                                {
                                    valuearray[iCtrlPos] = SwilConvert.ToChar(((SwilComboBoxHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items[drDetail.AttrColumn]).SelectedValue);
                                }
                                else if (AttrDtyp == "text" || AttrDtyp == "varchar" || AttrDtyp == "nvarchar")
                                {
                                    valuearray[iCtrlPos] = SwilConvert.ToString(((SwilComboBoxHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items[drDetail.AttrColumn]).SelectedValue);
                                }
                                else
                                {
                                    valuearray[iCtrlPos] = SwilConvert.ToInt64(((SwilComboBoxHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items[drDetail.AttrColumn]).SelectedValue);
                                }
                                break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds the ribbon from the detail rows. Missing tabs and groups are created by name, and
        /// each control is added with its visibility and default value.
        /// </summary>
        public override void CreateRibbonControls()
        {
            if (this.dsFormDetails != null)
            {
                String AttrCntrlType;
                String RbnTab;
                String RbnGroup;
                Boolean IsVisible;
                string Dval;
                foreach (SwilDataControls.DataSets.drDynamicFrmDtl drDetail in dsFormDetails.DynamicFrmDtl.Rows)
                {
                    if (drDetail.AttrLabel != "FKUserID")
                    {
                        AttrCntrlType = drDetail.AttrControlType;
                        RbnTab = drDetail.RibbonTab;
                        RbnGroup = drDetail.RibbonGroup;
                        IsVisible = drDetail.IsVisible;
                        Dval = drDetail.DefaultValue;
                        if (!this.rbnBase.Tabs.Contains(RbnTab))
                        {
                            SwilRibbonTab rTab = new SwilRibbonTab(RbnTab, RbnTab);
                            this.rbnBase.Tabs.Add(rTab);
                        }
                        // A new group on the Home tab goes before the View group, and on any other
                        // tab it is appended. A group that already exists is only made visible.
                        if (!this.rbnBase.Tabs[RbnTab].Groups.Contains(RbnGroup))
                        {
                            SwilRibbonGroup rGrp = new SwilRibbonGroup(RbnGroup, RbnGroup);
                            if (this.rbnBase.Tabs[RbnTab].Name == this.rtabHome.Name)
                            {
                                this.rbnBase.Tabs[RbnTab].Groups.Insert(this.rbnBase.Tabs[RbnTab].Groups.IndexOf(this.rgbView), rGrp);
                            }
                            else
                            {
                                this.rbnBase.Tabs[RbnTab].Groups.Add(rGrp);
                            }
                        }
                        else
                        {
                            this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Visible = true;
                        }
                        switch (AttrCntrlType)
                        {
                            case "SeriesFilter":
                                btnSeriesFilterHost btnSeriesFilter = new Trekker07.Custom_Controls.btnSeriesFilterHost();
                                btnSeriesFilter.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(btnSeriesFilter);
                                break;
                            case "ProductFilter":
                                // This host is stored in the btnProductFilter member instead of a
                                // local. getControlValues later finds it by the item name
                                // "btnProductFilter".
                                btnProductFilter = new Trekker07.Custom_Controls.btnProductFilterHost();
                                btnProductFilter.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(btnProductFilter);
                                break;
                            case "LocationFilter":
                                btnLocationFilterHost btnLocationFilter = new Trekker07.Custom_Controls.btnLocationFilterHost();
                                btnLocationFilter.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(btnLocationFilter);
                                break;
                            case "CustomerFilter":
                                btnCustomerFilterHost btnCustomerFilter = new Trekker07.Custom_Controls.btnCustomerFilterHost();
                                btnCustomerFilter.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(btnCustomerFilter);
                                break;
                            case "VendorFilter":
                                btnVendorFilterHost btnVendorFilter = new Trekker07.Custom_Controls.btnVendorFilterHost();
                                btnVendorFilter.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(btnVendorFilter);
                                break;
                            case "SalesPersonFilter":
                                btnSalesPersonFilterHost btnSalesPersonFilter = new Trekker07.Custom_Controls.btnSalesPersonFilterHost();
                                btnSalesPersonFilter.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(btnSalesPersonFilter);
                                break;
                            case "UserFilter":
                                btnUserFilterHost btnUserFilter = new Trekker07.Custom_Controls.btnUserFilterHost();
                                btnUserFilter.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(btnUserFilter);
                                break;
                            case "ReferByFilter":
                                btnReferByHost btnReferByFilter = new Trekker07.Custom_Controls.btnReferByHost();
                                btnReferByFilter.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(btnReferByFilter);
                                break;
                            case "AccountFilter":
                                btnAccountFilterHost btnAccountFilter = new Trekker07.Custom_Controls.btnAccountFilterHost();
                                btnAccountFilter.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(btnAccountFilter);
                                break;
                            case "ManufacturerFilter":
                                // The manufacturer filter reuses the vendor filter host under the
                                // name "btnManufacturer", which getControlValues looks up.
                                btnVendorFilterHost btnManufacturerFilter = new Trekker07.Custom_Controls.btnVendorFilterHost("btnManufacturer", "Manufacturer", true);
                                btnManufacturerFilter.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(btnManufacturerFilter);
                                break;
                            case "ReturnTypeFilter":
                                btnReturnTypeHost btnReturnTypeFilter = new Trekker07.Custom_Controls.btnReturnTypeHost();
                                btnReturnTypeFilter.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(btnReturnTypeFilter);
                                break;
                            case "cboReportType":
                                // The combo hosts take their label text and widths from the detail
                                // row.
                                cboReportTypeHost cboReportType = new Trekker07.Custom_Controls.cboReportTypeHost("cboReportType", drDetail.LabelText, drDetail.LabelWidth, drDetail.AttrControlWidth, true);
                                cboReportType.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(cboReportType);
                                break;
                            case "cboReportTypeExt":
                                cboReportTypeExtHost cboReportTypeExt = new Trekker07.Custom_Controls.cboReportTypeExtHost("cboReportTypeExt", drDetail.LabelText, drDetail.LabelWidth, drDetail.AttrControlWidth, true);
                                cboReportTypeExt.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(cboReportTypeExt);
                                break;
                            case "cboSumDtl":
                                cboSumDtlHost cboSumDtl = new Trekker07.Custom_Controls.cboSumDtlHost("cboSumDtl", drDetail.LabelText, drDetail.LabelWidth, drDetail.AttrControlWidth, true);
                                cboSumDtl.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(cboSumDtl);
                                break;
                            case "cboTranTypeSales":
                                cboTranTypeSalesHost cboTranTypeSales = new Trekker07.Custom_Controls.cboTranTypeSalesHost("cboTranTypeSales", drDetail.LabelText, drDetail.LabelWidth, drDetail.AttrControlWidth, true);
                                cboTranTypeSales.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(cboTranTypeSales);
                                break;
                            case "cboTranTypePurchase":
                                cboTranTypePurchaseHost cboTranTypePurchase = new Trekker07.Custom_Controls.cboTranTypePurchaseHost("cboTranTypePurchase", drDetail.LabelText, drDetail.LabelWidth, drDetail.AttrControlWidth, true);
                                cboTranTypePurchase.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(cboTranTypePurchase);
                                break;
                            case "cboTranTypeSalesDtl":
                                cboTranTypeSalesDtlHost cboTranTypeSalesDtl = new Trekker07.Custom_Controls.cboTranTypeSalesDtlHost("cboTranTypeSalesDtl", drDetail.LabelText, drDetail.LabelWidth, drDetail.AttrControlWidth, true);
                                cboTranTypeSalesDtl.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(cboTranTypeSalesDtl);
                                break;
                            case "cboTranTypePurchaseDtl":
                                cboTranTypePurchaseDtlHost cboTranTypePurchaseDtl = new Trekker07.Custom_Controls.cboTranTypePurchaseDtlHost("cboTranTypePurchaseDtl", drDetail.LabelText, drDetail.LabelWidth, drDetail.AttrControlWidth, true);
                                cboTranTypePurchaseDtl.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(cboTranTypePurchaseDtl);
                                break;

                            case "cboRate":
                                cboRateHost cboRate = new Trekker07.Custom_Controls.cboRateHost("cboRate", drDetail.LabelText, drDetail.LabelWidth, drDetail.AttrControlWidth, true);
                                cboRate.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(cboRate);
                                break;
                            case "cboReferByBasis":
                                cboReferByForBasisHost cboReferByForBasis = new Trekker07.Custom_Controls.cboReferByForBasisHost("cboReferByBasis", drDetail.LabelText, drDetail.LabelWidth, drDetail.AttrControlWidth, true);
                                cboReferByForBasis.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(cboReferByForBasis);
                                break;
                            case "cboLocation":
                                Trekker07.Custom_Controls.cboLocationHost cboLocation = new Trekker07.Custom_Controls.cboLocationHost("cboLocation", drDetail.LabelText, drDetail.LabelWidth, drDetail.AttrControlWidth, true, false);
                                cboLocation.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(cboLocation);
                                break;
                            case "cboProduct":
                            case "ProductAutoComplete":
                                Trekker07.Custom_Controls.cboProductHost cboProduct = new Trekker07.Custom_Controls.cboProductHost("cboProduct", drDetail.LabelText, drDetail.LabelWidth, drDetail.AttrControlWidth, true);
                                cboProduct.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(cboProduct);
                                break;
                            case "cboCustomer":
                            case "CustomerAutoComplete":
                                Trekker07.Custom_Controls.cboCustomerHost cboCustomer = new Trekker07.Custom_Controls.cboCustomerHost("cboCustomer", drDetail.LabelText, drDetail.LabelWidth, drDetail.AttrControlWidth, true);
                                cboCustomer.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(cboCustomer);
                                break;
                            case "cboVendor":
                            case "VendorAutoComplete":
                                Trekker07.Custom_Controls.cboVendorHost cboVendor = new Trekker07.Custom_Controls.cboVendorHost("cboVendor", drDetail.LabelText, drDetail.LabelWidth, drDetail.AttrControlWidth, true);
                                cboVendor.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(cboVendor);
                                break;
                            case "cboAccount":
                                Trekker07.Custom_Controls.cboAccountHost cboAccount = new Trekker07.Custom_Controls.cboAccountHost("cboAccount", drDetail.LabelText, drDetail.LabelWidth, drDetail.AttrControlWidth, true);
                                cboAccount.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(cboAccount);
                                break;
                            // The grouping groups are whole ribbon groups. On the Home tab they go
                            // before View, and elsewhere they are appended.
                            case "rgbProduct":
                                Trekker07.Custom_Controls.rgbProduct rgbProduct = new Trekker07.Custom_Controls.rgbProduct();
                                if (this.rbnBase.Tabs[RbnTab].Name == this.rtabHome.Name)
                                {
                                    this.rbnBase.Tabs[RbnTab].Groups.Insert(this.rbnBase.Tabs[RbnTab].Groups.IndexOf(this.rgbView), rgbProduct);
                                }
                                else
                                {
                                    this.rbnBase.Tabs[RbnTab].Groups.Add(rgbProduct);
                                }
                                break;
                            case "rgbArea":
                                Trekker07.Custom_Controls.rgbArea rgbArea = new Trekker07.Custom_Controls.rgbArea();
                                if (this.rbnBase.Tabs[RbnTab].Name == this.rtabHome.Name)
                                {
                                    this.rbnBase.Tabs[RbnTab].Groups.Insert(this.rbnBase.Tabs[RbnTab].Groups.IndexOf(this.rgbView), rgbArea);
                                }
                                else
                                {
                                    this.rbnBase.Tabs[RbnTab].Groups.Add(rgbArea);
                                }
                                break;
                            case "rgbStation":
                                Trekker07.Custom_Controls.rgbStation rgbStation = new Trekker07.Custom_Controls.rgbStation();
                                if (this.rbnBase.Tabs[RbnTab].Name == this.rtabHome.Name)
                                {
                                    this.rbnBase.Tabs[RbnTab].Groups.Insert(this.rbnBase.Tabs[RbnTab].Groups.IndexOf(this.rgbView), rgbStation);
                                }
                                else
                                {
                                    this.rbnBase.Tabs[RbnTab].Groups.Add(rgbStation);
                                }
                                break;
                            case "DateRange":
                                // The date range has no control of its own. It only shows the
                                // standard date group, which getControlValues reads.
                                this.rgbDateRange.Visible = true;
                                break;
                            case "CheckBox":
                            case "SwilCheckBox":
                                // A zero label width falls back to 50. A non-empty DefaultValue
                                // sets the initial state.
                                SwilControls.SwilCheckBoxHost oCheckBox = new SwilControls.SwilCheckBoxHost(drDetail.AttrColumn, drDetail.LabelText, drDetail.LabelWidth == 0 ? 50 : drDetail.LabelWidth, IsVisible);
                                if (Dval != "")
                                {
                                    oCheckBox.Checked = SwilConvert.ToBoolean(Dval);
                                }
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(oCheckBox);
                                break;
                            case "TextBox":
                                // The text boxes fall back to a 50-pixel label and a 100-pixel box
                                // when the widths are zero. Each is named by AttrColumn, which is
                                // how getControlValues finds it.
                                SwilControls.SwilRibbonTextBox oRbnTxt = new SwilControls.SwilRibbonTextBox(drDetail.AttrColumn, drDetail.LabelText, drDetail.LabelWidth == 0 ? 50 : drDetail.LabelWidth, drDetail.AttrControlWidth == 0 ? 100 : drDetail.AttrControlWidth, IsVisible);
                                if (Dval != "")
                                {
                                    oRbnTxt.Text = SwilConvert.ToString(Dval);
                                }
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(oRbnTxt);
                                break;
                            case "TextBoxDecimal":
                                SwilControls.SwilRibbonTextBoxNumeric oRbnDec = new SwilControls.SwilRibbonTextBoxNumeric(drDetail.AttrColumn, drDetail.LabelText, drDetail.LabelWidth == 0 ? 50 : drDetail.LabelWidth, drDetail.AttrControlWidth == 0 ? 100 : drDetail.AttrControlWidth, IsVisible);
                                if (Dval != "")
                                {
                                    oRbnDec.Text = SwilConvert.ToString(Dval);
                                }
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(oRbnDec);
                                break;
                            case "TextBoxInt":
                                SwilControls.SwilRibbonTextBoxInt oRbnInt = new SwilControls.SwilRibbonTextBoxInt(drDetail.AttrColumn, drDetail.LabelText, drDetail.LabelWidth == 0 ? 50 : drDetail.LabelWidth, drDetail.AttrControlWidth == 0 ? 100 : drDetail.AttrControlWidth, IsVisible);
                                if (Dval != "")
                                {
                                    oRbnInt.Text = SwilConvert.ToString(Dval);
                                }
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(oRbnInt);
                                break;
                            case "TextBoxLongInt":
                                SwilControls.SwilRibbonTextBoxLongInt oRbnLgInt = new SwilControls.SwilRibbonTextBoxLongInt(drDetail.AttrColumn, drDetail.LabelText, drDetail.LabelWidth == 0 ? 50 : drDetail.LabelWidth, drDetail.AttrControlWidth == 0 ? 100 : drDetail.AttrControlWidth, IsVisible);
                                if (Dval != "")
                                {
                                    oRbnLgInt.Text = SwilConvert.ToString(Dval);
                                }
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(oRbnLgInt);
                                break;
                            case "RadioButton":
                                // Radio buttons, date pickers and dropdowns use AttrLabel as their
                                // label. The other controls use LabelText.
                                SwilControls.SwilRadioButtonHost oRbnRdo = new SwilControls.SwilRadioButtonHost(drDetail.AttrColumn, drDetail.AttrLabel, drDetail.LabelWidth == 0 ? 50 : drDetail.LabelWidth, IsVisible);
                                if (Dval != "")
                                {
                                    oRbnRdo.Checked = SwilConvert.ToBoolean(Dval);
                                }
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(oRbnRdo);
                                break;
                            case "DatePicker":
                            case "Calendar":
                                // The date picker's control width falls back to 20 instead of 100.
                                SwilControls.SwilRibbonDatePicker oRbnDtp = new SwilControls.SwilRibbonDatePicker(drDetail.AttrColumn, drDetail.AttrLabel, drDetail.LabelWidth == 0 ? 50 : drDetail.LabelWidth, drDetail.AttrControlWidth == 0 ? 20 : drDetail.AttrControlWidth);
                                oRbnDtp.Visible = IsVisible;
                                if (Dval != "")
                                {
                                    oRbnDtp.Value = SwilConvert.ToDateTime(Dval);
                                }
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(oRbnDtp);
                                break;
                            case "TimePicker":
                                // The time picker gets a name and visibility only. No label, width
                                // or default value is applied.
                                SwilControls.SwilRibbonTimePicker oRbnTP = new SwilControls.SwilRibbonTimePicker();
                                oRbnTP.Name = drDetail.AttrColumn;
                                oRbnTP.Visible = IsVisible;
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(oRbnTP);
                                break;
                            case "DropDownList":
                                SwilControls.SwilComboBoxHost cmbEditor = new SwilControls.SwilComboBoxHost(drDetail.AttrColumn, drDetail.AttrLabel, (drDetail.LabelWidth == 0 ? 50 : drDetail.LabelWidth), (drDetail.AttrControlWidth == 0 ? 100 : drDetail.AttrControlWidth), IsVisible);
                                this.rbnBase.Tabs[RbnTab].Groups[RbnGroup].Items.Add(cmbEditor);
                                // The dropdown is filled after it is added to the group, from the
                                // row's fill query.
                                AddDataToSwilComboBox(drDetail, cmbEditor);
                                break;
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Joins the grouping names into a comma list and stops at the first null entry, so
        /// ["Area", "Station"] gives "Area,Station". Every entry must be a string for the foreach
        /// cast.
        /// </summary>
        private void OrderingReport()
        {
            // GroupOn keeps a copy of the list in array form.
            GroupOn = new string[GroupList.Count];
            GroupList.CopyTo(GroupOn);
            OrderString = "";
            if ((GroupList != null) && (GroupList.Count > 0))
            {
                foreach (string strGroup in GroupOn)
                {
                    if (strGroup == null)
                    {
                        break;
                    }
                    OrderString = (OrderString == string.Empty ? "" : OrderString + (",")) + strGroup;
                }
            }
        }
        private void AddDataToSwilComboBox(SwilDataControls.DataSets.drDynamicFrmDtl drDetail, SwilComboBoxHost ComboCtrl)
        {
            wsDynamic objDynamic = new wsDynamic();
            // The prefix sets both variables to the numeric IDs converted to text.
            string DtlQuery = "Declare @FKLocationID Bigint  Set @FKLocationID=" + SystemClass.General.objSystemDef.UserDefLocationID.ToString() + "  ";
            DtlQuery += "Declare @RetailGraphUserID Bigint  Set @RetailGraphUserID=" + SystemClass.General.objSystemDef.UserID.ToString() + "  ";
            DataSet ds = objDynamic.GetDataSetByQuery(DtlQuery + drDetail.FillCmbQuery);
            if (ds != null && ds.Tables.Count > 0)
            {
                // Binds table 0 through the row's value-field and text-field names. An empty
                // result or a null dataset leaves the combo unfilled.
                ComboCtrl.SetData(ds.Tables[0], drDetail.AttrDataValField, drDetail.AttrDataTxtField);
            }
            ds = null;
        }
        /// <summary>
        /// Applies a key to the form's ReferBy filter button. Nothing happens when the definition
        /// has no ReferByFilter row.
        /// </summary>
        public void SetReferByFilter(Int64 PKID)
        {
            DataRow[] drs = dsFormDetails.DynamicFrmDtl.Select("AttrControlType='ReferByFilter'");
            if (drs.Length > 0)
            {
                // Uses the first ReferByFilter row and follows the same tab rule as
                // getControlValues: the Analysis tab when it is selected, otherwise the row's own
                // tab.
                string iTabName = this.rbnBase.SelectedTab == rtabAnalysis ? this.rbnBase.SelectedTab.Name : drs[0]["RibbonTab"].ToString();
                string iGroupName = drs[0]["RibbonGroup"].ToString();
                ((btnReferByHost)rbnBase.Tabs[iTabName].Groups[iGroupName].Items["btnReferBy"]).SetFilter(PKID);
            }
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container before the base form's resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets a fixed 1002×642 client size with automatic scaling off, and hooks Shown so the
        /// parameter panel is filled and laid out once the form appears.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1002, 642);
            this.Name = "frmQuery";
            this.Text = "Query";
            this.Shown += new System.EventHandler(this.frmQuery_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
