using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using GeneralClass;
using SwilControls;
using SystemClass;
using Trekker07.Custom_Controls;
using wsTrekkerWinServices;

namespace ReportBase
{
    /// <summary>
    /// The report window: a ribbon (Home with the date range and the View command, View, and
    /// Analysis), the group box gbBase holding the report grid fdgRpt, and the view cycle that
    /// queries, lists the columns and binds the grid. A report window derives from it and fills
    /// in the hooks.
    /// </summary>
    public class frmReportBase : Form
    {
        /// <summary>'R' report, 'A' analysis: the ribbon is then the Analysis tab alone.</summary>
        public char ViewType = 'R';
        /// <summary>A drill-down child: its data is bound by its own load, not queried.</summary>
        public bool IsOnDoubleClick;
        /// <summary>Run by the scheduler, which sets the filters itself.</summary>
        public bool ScheduleReport;
        /// <summary>False (set by PreViewData or ViewData) stops the view cycle before binding.</summary>
        public bool IsValidDate = true;
        public DataSet dsReport;
        public List<General.ColumnStr> ColumnList = new List<General.ColumnStr>();
        /// <summary>The columns the rows are grouped on, outermost first.</summary>
        public string[] GroupOn = new string[0];
        /// <summary>The name of the report; part of the key of its saved column layout.</summary>
        public string ReportName = "";
        public string RptName = "";
        public string HeaderText = "";
        public btnProductFilterHost btnProductFilter;

        public C1Ribbon rbnBase;
        public SwilRibbonTab rtabHome;
        public SwilRibbonTab rtabView;
        public SwilRibbonTab rtabAnalysis;
        public SwilRibbonGroup rgbView;
        public SwilRibbonGroup rgbDateRange;
        public SwilRibbonButton rbtnView;
        public SwilRibbonDatePicker dtpFromDate;
        public SwilRibbonDatePicker dtpToDate;
        public GroupBox gbBase;
        public SwilFlexGrid fdgRpt;

        public frmReportBase()
        {
            rbnBase = new C1Ribbon();
            rbnBase.Name = "rbnBase";
            rtabHome = new SwilRibbonTab("rtabHome", "Home");
            rtabView = new SwilRibbonTab("rtabView", "View");
            rtabView.Visible = false;
            rtabAnalysis = new SwilRibbonTab("rtabAnalysis", "Analysis");
            rtabAnalysis.Visible = false;
            rgbDateRange = new SwilRibbonGroup("rgbDateRange", "Date Range");
            dtpFromDate = new SwilRibbonDatePicker("dtpFromDate", "From", 40, 100);
            dtpToDate = new SwilRibbonDatePicker("dtpToDate", "To", 40, 100);
            rgbDateRange.Items.Add(dtpFromDate);
            rgbDateRange.Items.Add(dtpToDate);
            rgbView = new SwilRibbonGroup("rgbView", "View");
            rbtnView = new SwilRibbonButton();
            rbtnView.Name = "rbtnView";
            rbtnView.Text = "View";
            rbtnView.Click += new EventHandler(rbtnView_Click);
            rgbView.Items.Add(rbtnView);
            rtabHome.Groups.Add(rgbDateRange);
            rtabHome.Groups.Add(rgbView);
            rbnBase.Tabs.Add(rtabHome);
            rbnBase.Tabs.Add(rtabView);
            rbnBase.Tabs.Add(rtabAnalysis);

            fdgRpt = new SwilFlexGrid();
            fdgRpt.Name = "fdgRpt";
            fdgRpt.Dock = DockStyle.Fill;
            fdgRpt.DoubleClick += new EventHandler(fdgRpt_DoubleClick);
            gbBase = new GroupBox();
            gbBase.Name = "gbBase";
            gbBase.Dock = DockStyle.Fill;
            gbBase.Controls.Add(fdgRpt);
            // Docking takes the last added control first: the ribbon on top, the grid below.
            Controls.Add(gbBase);
            Controls.Add(rbnBase);
        }

        #region Hooks
        /// <summary>Sets the window up; runs once on load, first.</summary>
        public virtual void SetFormLoad()
        {
        }

        /// <summary>Adds the report's ribbon items; runs once on load, after SetFormLoad.</summary>
        public virtual void CreateRibbonControls()
        {
        }

        /// <summary>First step of the view cycle: reads the parameters.</summary>
        public virtual void PreViewData()
        {
        }

        /// <summary>Fills dsReport; sets IsValidDate to false when there is nothing to show.</summary>
        public virtual void ViewData()
        {
        }

        /// <summary>After the column list is made, before binding.</summary>
        public virtual void PostSetColumnList()
        {
        }

        /// <summary>After binding.</summary>
        public virtual void PostViewData()
        {
        }

        /// <summary>A data row of the grid was double-clicked.</summary>
        public virtual void OnDoubleClick()
        {
        }
        #endregion

        /// <summary>
        /// Runs SetFormLoad and CreateRibbonControls, in analysis mode makes the Analysis tab the
        /// ribbon, then runs the view cycle unless the window is a drill-down child.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            SetFormLoad();
            CreateRibbonControls();
            if (ViewType == 'A')
            {
                SetAnalysisTab();
            }
            if (!IsOnDoubleClick)
            {
                SetViewData();
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// The view cycle: PreViewData, ViewData (stops when IsValidDate is false or there is no
        /// table), the column list, PostSetColumnList, the saved layout, binding, PostViewData.
        /// </summary>
        public void SetViewData()
        {
            IsValidDate = true;
            PreViewData();
            ViewData();
            if (!IsValidDate || dsReport == null || dsReport.Tables.Count == 0)
            {
                return;
            }
            ColumnList = new List<General.ColumnStr>();
            SetColumnList(0, 0);
            PostSetColumnList();
            ReportbaseSetColumn(fdgRpt.Parent.Name + fdgRpt.Name + ReportName);
            fdgRpt.BindData(ColumnList, dsReport, dsReport.Tables[0].TableName);
            PostViewData();
        }

        /// <summary>
        /// Appends to ColumnList one entry per column of dsReport.Tables[0] (name, caption, CLR
        /// type name), from the column at firstColumn on: columnCount columns, all the rest when
        /// columnCount is 0.
        /// </summary>
        public void SetColumnList(int firstColumn, int columnCount)
        {
            DataColumnCollection columns = dsReport.Tables[0].Columns;
            int end = columnCount == 0 ? columns.Count : Math.Min(columns.Count, firstColumn + columnCount);
            for (int i = firstColumn; i < end; i++)
            {
                General.ColumnStr column = new General.ColumnStr();
                column.ColumnName = columns[i].ColumnName;
                column.Caption = columns[i].Caption;
                column.DataType = columns[i].DataType.FullName;
                ColumnList.Add(column);
            }
        }

        /// <summary>
        /// Takes the column layout saved under the key (the user's, else the default one) for the
        /// grid's next binding; none when nothing is saved.
        /// </summary>
        public void ReportbaseSetColumn(string layoutKey)
        {
            wsGeneralService service = new wsGeneralService();
            DataTable saved = service.wsGetRecentDocFile(layoutKey, false).Tables[0];
            if (saved.Rows.Count == 0)
            {
                saved = service.wsGetRecentDocFile(layoutKey, true).Tables[0];
            }
            fdgRpt.ColumnLayout = saved.Rows.Count == 0 ? "" : SwilConvert.ToString(saved.Rows[0]["XMLFile"]);
        }

        /// <summary>
        /// Groups the grid's rows on the GroupOn columns: the rows are ordered by them, the first
        /// outermost. Names that are not columns are passed over; the list ends at its first null.
        /// </summary>
        public void GroupData(C1FlexGrid grid)
        {
            DataView view = grid.DataSource as DataView;
            if (view == null)
            {
                return;
            }
            List<string> sort = new List<string>();
            foreach (string column in GroupOn)
            {
                if (column == null)
                {
                    break;
                }
                if (view.Table.Columns.Contains(column))
                {
                    sort.Add("[" + column + "]");
                }
            }
            if (sort.Count > 0)
            {
                view.Sort = string.Join(",", sort);
            }
        }

        /// <summary>
        /// The header of the date range shown, in the user's date format: "From 01/04/2024 To
        /// 30/04/2024", or the one part whose picker is shown.
        /// </summary>
        public string SetReportHeader(SwilRibbonDatePicker fromDate, SwilRibbonDatePicker toDate)
        {
            string format = General.objSystemDef.DateFormat;
            List<string> parts = new List<string>();
            if (fromDate.Visible)
            {
                parts.Add("From " + fromDate.Value.ToString(format));
            }
            if (toDate.Visible)
            {
                parts.Add("To " + toDate.Value.ToString(format));
            }
            return string.Join(" ", parts);
        }

        /// <summary>
        /// Analysis mode: every group of the other tabs moves, in order, onto the Analysis tab,
        /// which becomes the one tab shown, so the report's items are found there.
        /// </summary>
        private void SetAnalysisTab()
        {
            foreach (RibbonTab tab in new List<RibbonTab>(rbnBase.Tabs))
            {
                if (tab != rtabAnalysis)
                {
                    foreach (RibbonGroup group in new List<RibbonGroup>(tab.Groups))
                    {
                        tab.Groups.Remove(group);
                        rtabAnalysis.Groups.Add(group);
                    }
                    tab.Visible = false;
                }
            }
            rtabAnalysis.Visible = true;
            rbnBase.SelectedTab = rtabAnalysis;
        }

        private void rbtnView_Click(object sender, EventArgs e)
        {
            SetViewData();
        }

        private void fdgRpt_DoubleClick(object sender, EventArgs e)
        {
            OnDoubleClick();
        }
    }
}
