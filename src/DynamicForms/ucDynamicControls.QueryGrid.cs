/*
 * Builds and runs the query-driven grid section of a dynamic form. GridView reads the form's
 * GridQuery and fetches the query definition when GridQuery is numeric. It then builds a nested
 * ucDynamicControls holding the parameter controls, optional date pickers and filter buttons, adds
 * View and Back buttons, and calls ViewData. GetDataToGrid gathers parameter names and values from
 * those controls, the selected row, the filter strings and the user settings, and runs the query
 * through objQueryDesigner. AddDataToGrid then creates or reuses gvParentgrid and binds a filtered
 * copy of dsReport to it. Double-clicking a row advances StepID through the step rows in
 * dsQueryList. The shared fields carry state between these calls: dsQueryList, drQuery, QueryID,
 * ParamID, StepID, NoOfRec, dsReport, dsFilterData and the filter strings.
 */
using BaseForms;
using C1.WPF.DataGrid;
using BrironexControlsWPF;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GeneralClass;
using C1.WPF;

namespace DynamicForms
{
    public partial class ucDynamicControls : UserControl
    {
        /// <summary>
        /// Does nothing unless the first DynamicFrmTrn row has a non-blank GridQuery. The nested
        /// parameter control is built at most once, because ucfordataGridView is only created while
        /// null. The View/Back pair is also built at most once. ViewData runs on every call that
        /// gets past the GridQuery check.
        /// </summary>
        public void GridView(string IDValue, string IDText)
        {
            IDValue = IDValue == "" ? "0" : IDValue;
            if (dsFormDetails.DynamicFrmTrn.Rows.Count > 0 && dsFormDetails.DynamicFrmTrn[0].GridQuery.Trim().Length > 0)
            {
                // Only a GridQuery that SystemClass.General.IsDigit accepts is treated as a stored
                // query ID. Any other text skips the nested control but still reaches the buttons
                // and ViewData below.
                if (SystemClass.General.IsDigit(dsFormDetails.DynamicFrmTrn[0].GridQuery.Trim()))
                {
                    wsTrekkerWinServices.wsQueryDesigner wsObjQuery = new wsTrekkerWinServices.wsQueryDesigner();
                    
                        // Tables[0] row 0 is used as the query header (PKID, FormParamID, the
                        // filter flags and names). Tables[1] holds step rows (FKQueryID, StepID,
                        // NoOfRecord, FKFormID, WebAPI), which the double-click drill-down reads
                        // later.
                        dsQueryList = wsObjQuery.wsUniqueGet(GeneralClass.BrironexConvert.ToInt64(dsFormDetails.DynamicFrmTrn[0].GridQuery.Trim()));
                        if (dsQueryList.Tables[0].Rows.Count > 0)
                        {
                            drQuery = dsQueryList.Tables[0].Rows[0];
                            // The first step row seeds NoOfRec and StepID. If Tables[1] is empty,
                            // both keep whatever values they held before.
                            if (dsQueryList.Tables[1].Rows.Count > 0)
                            {
                                NoOfRec = GeneralClass.BrironexConvert.ToInt16(dsQueryList.Tables[1].Rows[0]["NoOfRecord"]);
                                StepID = GeneralClass.BrironexConvert.ToInt16(dsQueryList.Tables[1].Rows[0]["StepID"]);
                            }
                            // ParamID is passed to the nested control's constructor. GetDataToGrid
                            // only runs the query when ParamID or QueryID is positive.
                            ParamID = GeneralClass.BrironexConvert.ToInt64(drQuery["FormParamID"]);
                            QueryID = GeneralClass.BrironexConvert.ToInt64(drQuery["PKID"]);
                            if (ucfordataGridView == null)
                            {
                                ucfordataGridView = new ucDynamicControls(ParamID, 0, true, "", "", ParentForm);
                                ucfordataGridView.HorizontalAlignment = HorizontalAlignment.Stretch;
                                ucfordataGridView.VerticalAlignment = VerticalAlignment.Stretch;

                                if (drQuery != null)
                                {
                                    int RowCount = 0;
                                    // When the child already has controls, RowCount starts at its
                                    // row count and one row is added. SetCommonPartToExtraControl
                                    // then adds a row and increments RowCount before placing
                                    // anything. Example: 3 existing rows gives RowCount 3 and 4
                                    // rows. The first extra control lands in row index 4 of 5,
                                    // leaving row 3 empty between the old and new controls.
                                    if (ucfordataGridView.tblControls.Children.Count > 0)
                                    {
                                        RowCount = ucfordataGridView.tblControls.RowDefinitions.Count;
                                        AddRow(ucfordataGridView.tblControls);
                                    }
                                    // FormColumns comes from this form's details, not the child's.
                                    // Example: FormColumns 2 with a child of 1 column makes the
                                    // loop run for i = 1 and 2, giving the child 3 columns.
                                    int column = GeneralClass.BrironexConvert.ToInt16(this.dsFormDetails.Tables[0].Rows[0]["FormColumns"]);
                                    Grid.SetColumn(ucfordataGridView.tblControls, column);
                                    // Columns are added until the child has FormColumns + 1 of them.
                                    for (int i = ucfordataGridView.tblControls.ColumnDefinitions.Count; i <= column; i++)
                                    {
                                        AddColumn(ucfordataGridView.tblControls);
                                    }
                                    // ColumnCount sets how many extra controls share a row. The
                                    // fallback to this form's column count only applies if the
                                    // child still has no columns, which keeps the modulo in
                                    // SetCommonPartToExtraControl away from the child's zero.
                                    AddExtraParameter(ucfordataGridView.tblControls, drQuery, ref RowCount, ucfordataGridView.tblControls.ColumnDefinitions.Count == 0 ? tblControls.ColumnDefinitions.Count : ucfordataGridView.tblControls.ColumnDefinitions.Count);
                                }
                                // The child is placed into this form only when it holds controls.
                                // It takes one new row plus newRow - 1 more, so its RowSpan equals
                                // the child's row count. Example: a child with 5 rows adds 1 + 4
                                // rows here and gets RowSpan 5.
                                if (ucfordataGridView.tblControls.Children.Count > 0)
                                {
                                    ucfordataGridView.VerticalAlignment = VerticalAlignment.Stretch;
                                    ucfordataGridView.HorizontalAlignment = HorizontalAlignment.Stretch;
                                    ucfordataGridView.Background = System.Windows.Media.Brushes.Transparent;
                                    tblControls.Background = System.Windows.Media.Brushes.Transparent;
                                    ucfordataGridView.tblControls.HorizontalAlignment = HorizontalAlignment.Stretch;
                                    ucfordataGridView.tblControls.VerticalAlignment = VerticalAlignment.Stretch;
                                    AddRow();
                                    AddControl(tblControls, tblControls.RowDefinitions.Count - 1, 0, ucfordataGridView);
                                    int newRow = ucfordataGridView.tblControls.RowDefinitions.Count;
                                    for (int i = 1; i < newRow; i++)
                                    {
                                        AddRow();
                                    }
                                    Grid.SetColumnSpan(ucfordataGridView, tblControls.ColumnDefinitions.Count > 0 ? tblControls.ColumnDefinitions.Count : 1);
                                    Grid.SetRowSpan(ucfordataGridView, newRow > 0 ? newRow : 1);
                                }
                            }
                        }
                }
                // The buttons are created only when the form is not opened from a report. Back
                // shares View's row in column 1 and stays hidden until a drill-down step in the
                // double-click handler makes it visible. Only View's height is added to
                // TotalOccupiedHeight, because Back sits on the same row.
                if (btnView == null && IsFromRpt == false)
                {
                    btnView = new SwilControlsWPF.SwilButton();
                    btnView.Click += new RoutedEventHandler(btnView_Click);
                    btnView.Content = "View";
                    btnView.Name = "CtrlView";
                    btnView.HorizontalAlignment = HorizontalAlignment.Stretch;
                    SetFontAndColor(btnView, null, dsFormDetails.DynamicFrmTrn[0]);
                    AddRow();
                    AddControl(tblControls, tblControls.RowDefinitions.Count - 1, 0, btnView);
                    TotalOccupiedHeight = TotalOccupiedHeight + GeneralClass.BrironexConvert.ToInt16(btnView.Height) + SpaceBetweenControl;
                    btnBack = new SwilControlsWPF.SwilButton();
                    btnBack.Click += new RoutedEventHandler(btnBack_Click);
                    btnBack.Content = "Back";
                    btnBack.Name = "CtrlBack";
                    btnBack.HorizontalAlignment = HorizontalAlignment.Stretch;
                    AddControl(tblControls, tblControls.RowDefinitions.Count - 1, 1, btnBack);
                    btnBack.Visibility = SetVisibility(false);
                    SetFontAndColor(btnBack, null, dsFormDetails.DynamicFrmTrn[0]);
                }
                // ViewData runs whether or not the GridQuery was numeric.
                ViewData();
            }
        }

        /// <summary>
        /// Lays out the optional extra controls in a fixed order. That order is From label, From
        /// picker, To label, To picker, then the Product, Customer, Vendor and Account buttons,
        /// then the Filter1 and Filter2 buttons. Each flag or name in drQuery switches one group
        /// on. i and RowCount are shared by ref across every placement, so the controls flow left
        /// to right and wrap every ColumnCount items. Example with ColumnCount 3 and both dates on:
        /// From label, From picker and To label fill one row, and the To picker starts the next.
        /// </summary>
        private void AddExtraParameter(Grid tblControls, DataRow drQuery, ref int RowCount, int ColumnCount)
        {
            int i = 0;
            // Starts at column 0. SetCommonPartToExtraControl recomputes ColumnIndex before every
            // placement.
            int ColumnIndex = i % ColumnCount;
            if (GeneralClass.BrironexConvert.ToBoolean(drQuery["DateFrom"]))
            {
                BrironexLabel lblFromDateType = new BrironexLabel(15, 100, 62, 18, "From Date :", "lblFromDate");
                SetCommonPartToExtraControl(tblControls, ref RowCount, ColumnCount, ref i, ref ColumnIndex, lblFromDateType);
                SetFontAndColor(lblFromDateType, null, dsFormDetails.DynamicFrmTrn[0]);

                // Kept in a field because GetDataToGrid sends @FromDate whenever dtpFromDate is
                // non-null.
                dtpFromDate = new SwilControlsWPF.SwilDatePicker(12, 121, 100, 20, "dtpFromDate",7,true);
                SetCommonPartToExtraControl(tblControls, ref RowCount, ColumnCount, ref i, ref ColumnIndex, dtpFromDate);
                SetFontAndColor(dtpFromDate, null, dsFormDetails.DynamicFrmTrn[0]);
            }
            if (GeneralClass.BrironexConvert.ToBoolean(drQuery["DateUpto"]))
            {
                BrironexLabel lblToDateType = new BrironexLabel(15, 100, 62, 18, "To Date :", "lblToDate");
                SetCommonPartToExtraControl(tblControls, ref RowCount, ColumnCount, ref i, ref ColumnIndex, lblToDateType);
                SetFontAndColor(lblToDateType, null, dsFormDetails.DynamicFrmTrn[0]);

                // Kept in a field, like the From picker, so that GetDataToGrid adds @ToDate
                // whenever this picker exists.
                dtpToDate = new SwilControlsWPF.SwilDatePicker(12, 121, 84, 20, "dtpToDate",7,true);
                SetCommonPartToExtraControl(tblControls, ref RowCount, ColumnCount, ref i, ref ColumnIndex, dtpToDate);
                SetFontAndColor(dtpToDate, null, dsFormDetails.DynamicFrmTrn[0]);
            }
            if (GeneralClass.BrironexConvert.ToBoolean(drQuery["ProductFilter"]))
            {
                BrironexButton btnProductFilter = new BrironexButton(15, 22, 84, 20, 0, true, "Product Filter", "btnProduct");
                btnProductFilter.Click += new RoutedEventHandler(btnProduct_Click);
                SetCommonPartToExtraControl(tblControls, ref RowCount, ColumnCount, ref i, ref ColumnIndex, btnProductFilter);
                SetFontAndColor(btnProductFilter, null, dsFormDetails.DynamicFrmTrn[0]);
            }
            if (GeneralClass.BrironexConvert.ToBoolean(drQuery["CustomerFilter"]))
            {
                BrironexButton btnCustomerFilter = new BrironexButton(15, 22, 84, 20, 0, true, "Customer Filter", "btnCustomer");
                btnCustomerFilter.Click += new RoutedEventHandler(btnCustomer_Click);
                SetCommonPartToExtraControl(tblControls, ref RowCount, ColumnCount, ref i, ref ColumnIndex, btnCustomerFilter);
                SetFontAndColor(btnCustomerFilter, null, dsFormDetails.DynamicFrmTrn[0]);
            }
            if (GeneralClass.BrironexConvert.ToBoolean(drQuery["VendorFilter"]))
            {
                BrironexButton btnVendorFilter = new BrironexButton(15, 22, 84, 20, 0, true, "Vendor Filter", "btnVendor");
                btnVendorFilter.Click += new RoutedEventHandler(btnVendor_Click);
                SetCommonPartToExtraControl(tblControls, ref RowCount, ColumnCount, ref i, ref ColumnIndex, btnVendorFilter);
                SetFontAndColor(btnVendorFilter, null, dsFormDetails.DynamicFrmTrn[0]);
            }
            if (GeneralClass.BrironexConvert.ToBoolean(drQuery["AccountFilter"]))
            {
                BrironexButton btnAccountFilter = new BrironexButton(15, 22, 84, 20, 0, true, "Account Filter", "btnAccount");
                btnAccountFilter.Click += new RoutedEventHandler(btnAccount_Click);
                SetCommonPartToExtraControl(tblControls, ref RowCount, ColumnCount, ref i, ref ColumnIndex, btnAccountFilter);
                SetFontAndColor(btnAccountFilter, null, dsFormDetails.DynamicFrmTrn[0]);
            }
            // The caption is the FilterName1 text, and the third constructor argument is its
            // length times 9. Example: "Zone" gives 36. MinWidth 80 and MinHeight 20 keep the
            // button at least that size whatever that argument yields. btnFilter2 below sets no
            // minimums.
            if (GeneralClass.BrironexConvert.ToString(drQuery["FilterName1"]) != "")
            {
                BrironexButton btnFilter1 = new BrironexButton(15, 22, (GeneralClass.BrironexConvert.ToString(drQuery["FilterName1"]).Length * 9), 20, 0, true, GeneralClass.BrironexConvert.ToString(drQuery["FilterName1"]), "btnFilter1");
                btnFilter1.Click += new RoutedEventHandler(btnFilter1_Click);
                btnFilter1.MinWidth = 80;
                btnFilter1.MinHeight = 20;
                SetCommonPartToExtraControl(tblControls, ref RowCount, ColumnCount, ref i, ref ColumnIndex, btnFilter1);
                SetFontAndColor(btnFilter1, null, dsFormDetails.DynamicFrmTrn[0]);
            }
            if (GeneralClass.BrironexConvert.ToString(drQuery["FilterName2"]) != "")
            {
                BrironexButton btnFilter2 = new BrironexButton(15, 22, (GeneralClass.BrironexConvert.ToString(drQuery["FilterName2"]).Length * 9), 20, 0, true, GeneralClass.BrironexConvert.ToString(drQuery["FilterName2"]), "btnFilter2");
                btnFilter2.Click += new RoutedEventHandler(btnFilter2_Click);
                SetCommonPartToExtraControl(tblControls, ref RowCount, ColumnCount, ref i, ref ColumnIndex, btnFilter2);
                SetFontAndColor(btnFilter2, null, dsFormDetails.DynamicFrmTrn[0]);
            }
        }

        private void btnFilter2_Click(object sender, RoutedEventArgs e)
        {
            DataSet dsFilterNodes = wsObjfrm.wsQueryGetFilterNodes("0", GeneralClass.BrironexConvert.ToString(dsQueryList.Tables[0].Rows[0]["Filter2"]));
            frmFilterDynamic frmObj = SetDynamicFilter(dsFilterNodes);
            strFilter2 = frmObj.strFilterParty;
        }

        private void btnFilter1_Click(object sender, RoutedEventArgs e)
        {
            DataSet dsFilterNodes = wsObjfrm.wsQueryGetFilterNodes("0", GeneralClass.BrironexConvert.ToString(dsQueryList.Tables[0].Rows[0]["Filter1"]));
            frmFilterDynamic frmObj = SetDynamicFilter(dsFilterNodes);
            strFilter1 = frmObj.strFilterParty;
        }

        /// <summary>
        /// Needs at least one row in dsParentNode.Tables[0]; its Query column is the SQL for the
        /// choices. The query is expanded with AddExtraParams and then executed. The result and the
        /// parent set are handed to frmFilterDynamic, which is shown modally over ParentForm. The
        /// form is returned after it closes, so callers read its result fields.
        /// </summary>
        public frmFilterDynamic SetDynamicFilter(DataSet dsParentNode)
        {
            DataSet dsChild;
            string ChildQuery = GeneralClass.BrironexConvert.ToString(dsParentNode.Tables[0].Rows[0]["Query"]);
            ChildQuery = AddExtraParams(ChildQuery, false, "", "");
            dsChild = objwsService.wsExecuteQuery(ChildQuery);

            // DefaultValue is set after the column is added, so it only fills rows created later.
            // Rows already returned by the query hold DBNull in Selected.
            dsChild.Tables[0].Columns.Add("Selected", typeof(bool));
            dsChild.Tables[0].Columns["Selected"].DefaultValue = false;
            frmFilterDynamic frmdynamicfilterObj = new frmFilterDynamic();
            frmdynamicfilterObj.SetParentNode(dsParentNode);
            frmdynamicfilterObj.dsChild = dsChild;
            frmdynamicfilterObj.dsParent = dsParentNode;
            frmdynamicfilterObj.ShowDialog(ParentForm);
            return frmdynamicfilterObj;
        }
        /// <summary>
        /// Reapplies the form-level font and colors; no detail row is passed.
        /// </summary>
        private void dtp_BackColorChanged(object sender, RoutedEventArgs e)
        {
            SetFontAndColor((System.Windows.Controls.Control)sender, null, dsFormDetails.DynamicFrmTrn[0]);
        }

        /// <summary>
        /// Finds the detail row whose AttrSeqNumber matches the number
        /// SystemClass.General.GetNumber takes from the control's Name. That row's styling is
        /// applied when it exists; otherwise the form-level styling is applied.
        /// </summary>
        private void dtpMain_BackColorChanged(object sender, RoutedEventArgs e)
        {
            SwilDataControls.DataSets.drDynamicFrmDtl[] drAttr = null;
            string AttrSeqNo = "";
            AttrSeqNo = SystemClass.General.GetNumber(((System.Windows.Controls.Control)sender).Name).ToString();
            drAttr = dsFormDetails.DynamicFrmDtl.GetSelectedRows("AttrSeqNumber='" + AttrSeqNo + "'");
            if (drAttr.Length > 0)
            {
                SetFontAndColor((System.Windows.Controls.Control)sender, drAttr[0], dsFormDetails.DynamicFrmTrn[0]);
            }
            else
            {
                SetFontAndColor((System.Windows.Controls.Control)sender, null, dsFormDetails.DynamicFrmTrn[0]);
            }
        }

        /// <summary>
        /// Add Control into tblControls
        /// i = 0;
        /// ColumnIndex = i % ColumnCount;
        /// </summary>
        private void SetCommonPartToExtraControl(Grid tblControls, ref int RowCount, int ColumnCount, ref int i, ref int ColumnIndex, System.Windows.Controls.Control Control)
        {
            // A new row starts whenever i is a multiple of ColumnCount. Example with ColumnCount
            // 2: i = 0 adds a row and uses column 0, i = 1 uses column 1, and i = 2 adds a row and
            // uses column 0 again. ColumnCount must be positive, otherwise the modulo throws
            // DivideByZeroException.
            if (i % ColumnCount == 0)
            {
                AddRow(tblControls);
                RowCount = RowCount + 1;
            }
            ColumnIndex = i % ColumnCount;
            AddControl(tblControls, RowCount, ColumnIndex, Control);
            Control.Margin = new Thickness(2);
            i = i + 1;
        }

        /// <summary>
        /// Resets the span to 1×1 each time; callers that need a wider control call
        /// Grid.SetColumnSpan or Grid.SetRowSpan afterwards. WPF throws if the control already has
        /// a parent, so each control can be added only once.
        /// </summary>
        private void AddControl(Grid tblControls, int RowIndex, int ColumnIndex, System.Windows.Controls.Control Control)
        {
            Control.SetValue(Grid.ColumnProperty, ColumnIndex);
            Control.SetValue(Grid.RowProperty, RowIndex);
            Control.SetValue(Grid.ColumnSpanProperty, 1);
            Control.SetValue(Grid.RowSpanProperty, 1);
            tblControls.Children.Add(Control);
        }

        /// <summary>
        /// Builds the parallel name and value arrays for wsGetQuery. Both start with length zero,
        /// so every indexed write below needs getControlValues to have left room for it. index
        /// always points at the next free slot.
        /// </summary>
        private void GetDataToGrid()
        {
            string[] strParams = new string[0];
            object[] values = new object[0];
            int index = 0;
            int QueryIndex = 0;
            // The nested parameter control supplies the values when it holds controls; otherwise
            // this control's own controls do.
            if (ucfordataGridView != null && ucfordataGridView.tblControls.Children.Count > 0)
            {
                ucfordataGridView.getControlValues(ref strParams, ref values, ref index);
            }
            else
            {
                getControlValues(ref strParams, ref values, ref index);
            }
            // .Date drops the time of day, so the query receives midnight of the selected day.
            if (dtpFromDate != null)
            {
                strParams[index] = "@FromDate";
                values[index] = BrironexConvert.ToDateTime(dtpFromDate.SelectedDate).Date;
                index++;
            }
            if (dtpToDate != null)
            {
                strParams[index] = "@ToDate";
                values[index] = BrironexConvert.ToDateTime(dtpToDate.SelectedDate).Date;
                index++;
            }
            // An explicit getIDValue wins, and it is also used, even if empty, when no grid exists
            // yet. Otherwise the value comes from the current row of dsFilterData: its ID column
            // when the grid has an ID column in any of the four casings, else its first column.
            // DataTable column lookup ignores case, so ["ID"] also finds "id". When the grid has
            // no current row, this slot is left unset.
            strParams[index] = "@ID";
            if (getIDValue != "" || gvParentgrid == null)
            {
                values[index] = getIDValue;
            }
            else if (gvParentgrid != null && gvParentgrid.CurrentRow != null)
            {
                if (gvParentgrid.Columns.Contains("ID") || gvParentgrid.Columns.Contains("id") || gvParentgrid.Columns.Contains("Id") || gvParentgrid.Columns.Contains("iD"))
                {
                    values[index] = dsFilterData.Tables[0].Rows.Count > gvParentgrid.CurrentRow.Index ? BrironexConvert.ToString(dsFilterData.Tables[0].Rows[gvParentgrid.CurrentRow.Index]["ID"]) : "";
                }
                else
                {
                    values[index] = dsFilterData.Tables[0].Rows.Count > gvParentgrid.CurrentRow.Index ? BrironexConvert.ToString(dsFilterData.Tables[0].Rows[gvParentgrid.CurrentRow.Index][0]) : "";
                }
            }
            // Records the slot of @ID for wsGetQuery. Example: getControlValues leaves index at 3
            // and both pickers exist, so @ID sits at 5 and QueryIndex is 5.
            QueryIndex = index;
            index++;
            // Same rules as @ID, except that without an ID column the second column is used when
            // there are at least two. Example: a current row ("101", "Acme") with no ID column
            // gives @ID "101" and @IDText "Acme".
            strParams[index] = "@IDText";
            if (getIDText != "" || gvParentgrid == null)
            {
                values[index] = getIDText;
            }
            else if (gvParentgrid != null && gvParentgrid.CurrentRow != null)
            {
                if (gvParentgrid.Columns.Contains("ID") || gvParentgrid.Columns.Contains("id") || gvParentgrid.Columns.Contains("Id") || gvParentgrid.Columns.Contains("iD"))
                {
                    values[index] = dsFilterData.Tables[0].Rows.Count > gvParentgrid.CurrentRow.Index ? BrironexConvert.ToString(dsFilterData.Tables[0].Rows[gvParentgrid.CurrentRow.Index]["ID"]) : "";
                }
                else if (gvParentgrid.Columns.Count >= 2)
                {
                    values[index] = dsFilterData.Tables[0].Rows.Count > gvParentgrid.CurrentRow.Index ? BrironexConvert.ToString(dsFilterData.Tables[0].Rows[gvParentgrid.CurrentRow.Index][1]) : "";
                }
                else
                {
                    values[index] = dsFilterData.Tables[0].Rows.Count > gvParentgrid.CurrentRow.Index ? BrironexConvert.ToString(dsFilterData.Tables[0].Rows[gvParentgrid.CurrentRow.Index][0]) : "";
                }
            }

            index++;
            // These eight trailing parameters are always appended in this order. The customer and
            // vendor slots both carry strFilterParty.
            strParams[index] = "@FilterProduct";
            values[index] = strFilterProduct;
            index++;
            strParams[index] = "@FilterCustomer";
            values[index] = strFilterParty;
            index++;
            strParams[index] = "@FilterVendor";
            values[index] = strFilterParty;
            index++;
            strParams[index] = "@FilterAccount";
            values[index] = strFilterAcc;
            index++;
            strParams[index] = "@Filter1";
            values[index] = strFilter1;
            index++;
            strParams[index] = "@Filter2";
            values[index] = strFilter2;
            index++;
            strParams[index] = "@FKLocationID";
            values[index] = SystemClass.General.objSystemDef.UserDefLocationID;
            index++;
            strParams[index] = "@RetailGraphUserID";
            values[index] = SystemClass.General.objSystemDef.UserID;
            // After this increment, index equals the number of filled slots and is passed as the
            // count. Example: 3 control values, 2 dates, @ID, @IDText and the 8 fixed entries give
            // 15.
            index++;
            // With neither ID positive, no query runs and the previous dsReport is rebound as it
            // is.
            if (ParamID > 0 || QueryID > 0)
            {
                dsReport = objQueryDesigner.wsGetQuery(strParams, values, index, QueryID, StepID, dsReport, dsQueryList, QueryIndex);
            }
            AddDataToGrid(dsReport);
        }

        /// <summary>
        /// When DataSetHasValue rejects the set, the existing grid is cleared. Otherwise the grid
        /// is created and styled once, its columns are regenerated, and the rows are bound.
        /// IsDefault is returned unchanged from its initial false on every path shown.
        /// </summary>
        private bool AddDataToGrid(DataSet dsGridQuery)
        {
            bool IsDefault = false;
            if (DataSetHasValue(dsGridQuery))
            {
                if (gvParentgrid == null)
                {
                    gvParentgrid = new SwilControlsWPF.SwilTrueDbGrid();
                    CreateGridContextMenu(gvParentgrid);
                    gvParentgrid.IsExtraFeature = true;
                    gvParentgrid.MouseDoubleClick += new MouseButtonEventHandler(BrironexTrueDbGrid_DoubleClick);
                    gvParentgrid.Name = "GridView";
                    gvParentgrid.Margin = new Thickness(2);
                    // The row-coloring handler is attached only when the grid is first created,
                    // and only if GridColorExp starts with "ROW" in any casing.
                    if (dsFormDetails.DynamicFrmTrn[0].GridColorExp != string.Empty && dsFormDetails.DynamicFrmTrn[0].GridColorExp.ToUpper().StartsWith("ROW"))
                    {
                        gvParentgrid.LoadedRowPresenter += new EventHandler<C1.WPF.DataGrid.DataGridRowEventArgs>(gvParentgrid_LoadedRowPresenter);
                    }
                    if (BrironexConvert.ToString(dsFormDetails.DynamicFrmTrn[0].Font) != string.Empty)
                    {
                        SetFontStyle(gvParentgrid, dsFormDetails.DynamicFrmTrn[0].Font);
                    }
                    if (BrironexConvert.ToString(dsFormDetails.DynamicFrmTrn[0].BackColor) != string.Empty)
                    {
                        gvParentgrid.Background = SetColor(dsFormDetails.DynamicFrmTrn[0].BackColor);
                    }
                    if (BrironexConvert.ToString(dsFormDetails.DynamicFrmTrn[0].ForeColor) != string.Empty)
                    {
                        gvParentgrid.Foreground = SetColor(dsFormDetails.DynamicFrmTrn[0].ForeColor);
                    }
                    int RowCount = (tblControls.RowDefinitions.Count == 0 ? 1 : tblControls.RowDefinitions.Count);
                    int GridHeight = (dsFormDetails.DynamicFrmTrn[0].GridHeight);
                    // Integer division. Example with GridHeight 0 (so 650 is used), tblRowHeight
                    // 26 and 5 existing rows: (650 - 5 × 30) / 30 - 4 = 16 - 4 = 12 rows for the
                    // grid.
                    int newRow = ((GridHeight > 0 ? GridHeight : 650) - (RowCount * (tblRowHeight + 4))) / (tblRowHeight + 4) - 4;
                    newRow = newRow > 0 ? newRow : 1;
                    AddRow(tblControls);
                    // Row index RowCount is the row just added when the table already had rows.
                    AddControl(tblControls, RowCount, 0, gvParentgrid);
                    for (int i = 1; i < newRow; i++)
                    {
                        AddRow(tblControls);
                    }
                    Grid.SetColumnSpan(gvParentgrid, tblControls.ColumnDefinitions.Count);
                    Grid.SetRowSpan(gvParentgrid, newRow);
                }
                IsDefault = AddColumn(dsGridQuery, IsDefault);
                // Binds rows 1 through the row count, which shows every row when RowNo numbers
                // them from 1. AddFilterDataTogrid reads dsReport, which is the set GetDataToGrid
                // passes in here.
                AddFilterDataTogrid(1, dsGridQuery.Tables[0].Rows.Count);
                if (dsFormDetails.DynamicFrmTrn[0].GridColorExp != string.Empty && dsFormDetails.DynamicFrmTrn[0].GridColorExp.Contains("Cell"))
                {
                    // The grid is reused on each load, so the handler is taken off before it is
                    // attached again, and it runs once per cell.
                    gvParentgrid.LoadedCellPresenter -= new EventHandler<C1.WPF.DataGrid.DataGridCellEventArgs>(gvParentgrid_LoadedCellPresenter);
                    gvParentgrid.LoadedCellPresenter += new EventHandler<C1.WPF.DataGrid.DataGridCellEventArgs>(gvParentgrid_LoadedCellPresenter);
                    string SearchExp = dsFormDetails.DynamicFrmTrn[0].GridColorExp;
                    // Takes the text between the first and last "$". Example: "Cell $Qty>0$" gives
                    // "Qty>0". An expression with fewer than two "$" gives a negative length, and
                    // Substring throws.
                    string ExpCond = SearchExp.Substring(SearchExp.IndexOf("$") + 1, SearchExp.LastIndexOf("$") - (SearchExp.IndexOf("$") + 1));
                }
            }
            else
            {
                if (gvParentgrid != null)
                {
                    gvParentgrid.ItemsSource = null;
                }
                return IsDefault;
            }
            // RowNo and StepID are helper columns used for paging and drill-down, so they are
            // hidden. A present StepID column also hides column 0.
            if (gvParentgrid != null)
            {
                if (gvParentgrid.ContainsColumn("RowNo"))
                {
                    gvParentgrid.Columns["RowNo"].Visibility = Visibility.Collapsed;
                }
                if (gvParentgrid.ContainsColumn("StepID"))
                {
                    gvParentgrid.Columns["StepID"].Visibility = Visibility.Collapsed;
                    gvParentgrid.Columns[0].Visibility = Visibility.Collapsed;
                }
            }
            return IsDefault;
        }

        /// <summary>
        /// Casts ItemsSource to DataView, which AddFilterDataTogrid sets. A fresh table is built
        /// from the view on every cell load and passed to SetColorOfCell with the form's
        /// GridColorExp.
        /// </summary>
        private void gvParentgrid_LoadedCellPresenter(object sender, C1.WPF.DataGrid.DataGridCellEventArgs e)
        {
            DataTable dtGridSourceTable = ((System.Data.DataView)((BrironexTrueDbGrid)sender).ItemsSource).ToTable();
            SetColorOfCell(dsFormDetails.DynamicFrmTrn[0].GridColorExp, (BrironexTrueDbGrid)sender, dtGridSourceTable, e);
        }

        /// <summary>
        /// Row counterpart of the cell handler. It builds a table from the bound view and passes
        /// it, with GridColorExp, to SetLoadedRowPresenter.
        /// </summary>
        private void gvParentgrid_LoadedRowPresenter(object sender, C1.WPF.DataGrid.DataGridRowEventArgs e)
        {
            BrironexTrueDbGrid senderGrid = (BrironexTrueDbGrid)sender;
            DataTable dtGridSourceTable = ((System.Data.DataView)senderGrid.ItemsSource).ToTable();
            string strGridColorExp = (dsFormDetails.DynamicFrmTrn[0].GridColorExp);
            SetLoadedRowPresenter(e, senderGrid, dtGridSourceTable, strGridColorExp);
        }

        /// <summary>
        /// Reads the current step from the first report row, then looks for the next step of the
        /// same query. Example: StepID 1 and QueryID 7 select "FKQueryID = 7 And StepID = 2". A
        /// match pointing to this same form reloads it with the row key. One pointing to another
        /// form opens that form modally. A WebAPI value calls the web service. Otherwise Back is
        /// shown and the next step's data is loaded. objDynamicDetail is cleared on every path.
        /// </summary>
        private void BrironexTrueDbGrid_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (DataSetHasValue(dsReport))
            {
                // dsReport must contain a StepID column here.
                StepID = GeneralClass.BrironexConvert.ToInt16(dsReport.Tables[0].Rows[0]["StepID"]);
                if (dsQueryList != null)
                {
                    DataRow[] drChild = dsQueryList.Tables[1].Select("FKQueryID = " + QueryID + " And StepID = " + (StepID + 1));
                    if (drChild.Length > 0)
                    {
                        if (GeneralClass.BrironexConvert.ToInt64(drChild[0]["FKFormID"]) > 0)
                        {
                            if (GeneralClass.BrironexConvert.ToInt64(drChild[0]["FKFormID"]) == GeneralClass.BrironexConvert.ToInt64(FormID))
                            {
                                // Reloads only when DataKeyField, which AddColumn sets from
                                // AttrIdColumn in upper case, is set and present. The key value is
                                // passed as both the ID and the text.
                                if(gvParentgrid.DataKeyField !="" && gvParentgrid.ContainsColumn(gvParentgrid.DataKeyField))
                                FillParentGrid(BrironexConvert.ToString(gvParentgrid[gvParentgrid.CurrentRow, gvParentgrid.Columns[gvParentgrid.DataKeyField]].Value), BrironexConvert.ToString(gvParentgrid[gvParentgrid.CurrentRow, gvParentgrid.Columns[gvParentgrid.DataKeyField]].Value),false);

                                if (ParentForm != null && ParentForm.GetType() == typeof(Trekker07.Utilities.frmDynamic))
                                {
                                    ((Trekker07.Utilities.frmDynamic)ParentForm).SetEditRights();
                                }
                            }
                            else
                            {
                                // The first column of the current grid row is passed as both the
                                // ID value and the ID text of the new form.
                                Trekker07.Utilities.frmDynamic frmAdd = new Trekker07.Utilities.frmDynamic(drChild[0]["FKFormID"], BrironexConvert.ToString(gvParentgrid[gvParentgrid.CurrentRow.Index, 0].Value), BrironexConvert.ToString(gvParentgrid[gvParentgrid.CurrentRow.Index, 0].Value));
                                frmAdd.ShowDialog(ParentForm);
                            }
                        }
                        else if (BrironexConvert.ToString(drChild[0]["WebAPI"]) != "")
                        {
                            wsObjfrm.wsCallWebAPI(dsReport, dsQueryList, StepID, QueryID, IsSchedule);
                        }
                        else
                        {
                            if (btnBack != null)
                            {
                                btnBack.Visibility = SetVisibility(true);
                            }
                            // NoOfRec and StepID move to the child step before GetDataToGrid,
                            // which passes StepID to wsGetQuery.
                            NoOfRec = GeneralClass.BrironexConvert.ToInt16(drChild[0]["NoOfRecord"]);
                            StepID = GeneralClass.BrironexConvert.ToInt16(drChild[0]["StepID"]);
                            GetDataToGrid();
                        }
                    }
                }
            }
            objDynamicDetail = null;
        }

        /// <summary>
        /// Replaces dsFilterData on every call. GetDataToGrid indexes dsFilterData by the grid's
        /// CurrentRow.Index, so its rows must line up with the grid's. The RowNo range is
        /// inclusive: From 1 To 20 gives "RowNo&gt;=1 And RowNo&lt;=20". The filter stays set on
        /// dsReport's DefaultView afterwards.
        /// </summary>
        private void AddFilterDataTogrid(int From, int To)
        {
            dsFilterData = new DataSet();
            if (dsReport.Tables[0].Columns.Contains("RowNo"))
            {
                dsReport.Tables[0].DefaultView.RowFilter = "RowNo>=" + From + " And RowNo<=" + To + "";
            }
            else
            {
                dsReport.Tables[0].DefaultView.RowFilter = "";
            }
            dsFilterData.Tables.Add(dsReport.Tables[0].DefaultView.ToTable().Copy());
            // Turned off because AddColumn has already built the columns through GenerateColumns.
            gvParentgrid.AutoGenerateColumns = false;
            gvParentgrid.ItemsSource = dsFilterData.Tables[0].AsDataView();
        }

        /// <summary>
        /// Rebuilds every column from the data set's first table. Before that, it sets the grid's
        /// key column, which the double-click reload uses, to AttrIdColumn in upper case.
        /// </summary>
        private bool AddColumn(DataSet dsGridQuery, bool IsDefault)
        {
            if (gvParentgrid != null)
            {
                gvParentgrid.Columns.Clear();
                if (dsFormDetails.DynamicFrmTrn.Rows.Count > 0)
                {
                    gvParentgrid.DataKeyField = BrironexConvert.ToString(dsFormDetails.DynamicFrmTrn[0].AttrIdColumn).ToUpper();
                }
                GenerateColumns(gvParentgrid, dsGridQuery, dsGridQuery.Tables[0].TableName);
            }
            return IsDefault;
        }

        private void GetData(int StepID)
        {
            GetDataToGrid();
        }
        # region Interlinking Control
        /// <summary>
        /// Forwards the clicked control to ValueChangeClick.
        /// </summary>
        private void dgCtrl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            ValueChangeClick(sender);
        }
        #endregion
    }
}
