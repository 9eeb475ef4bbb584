/*
 * Lets the user choose, per grid, which columns show, print, take focus or are locked, and stores
 * those choices and the grid layout through the general web service. SetColumnList fills the
 * shared dtColList table from the grid's columns. SetColumnData then shows that table in
 * frmPrintOptionWindow, applies the edited rows back to the grid, and stores the visible and print
 * lists, or deletes the stored settings on restore. SetGridLayout runs this for each bound,
 * visible grid in a control collection. SaveGridColProperties sends column order, widths and first
 * row height as one string. Every setting is keyed by the grid's Name followed by GetName().
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using C1.WPF.DataGrid;
using System.IO;
using BrironexControlsWPF;
using GeneralClass;
using System.Data;
using BaseForms;

namespace DynamicForms
{
    /// <summary>
    /// Interaction logic for ucDynamicControls.xaml
    /// </summary>
    public partial class ucDynamicControls : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Any failure while building or sending the layout string, including one thrown by the
        /// service, is reported through ErrorHandling and not passed to the caller.
        /// </summary>
        public void SaveGridColProperties(BrironexTrueDbGrid dgDtl)
        {
            try
            {
                wsTrekkerWinServices.wsGeneralService objService = new wsTrekkerWinServices.wsGeneralService();
                string strColSeq = "";
               
              
                
                // Starts at index 1, so the grid's first column is never written.
                for (int a = 1; a < dgDtl.Columns.Count; a++)
                {
                    // Each entry is "Name:DisplayIndex:Width," with "&" taken out of the name and
                    // the width in whole pixels. For example, a column named "Qty" at position 2
                    // and 80 wide gives "Qty:2:80,".
                    strColSeq = strColSeq + dgDtl.Columns[a].Name.ToString().Replace("&", "") + ":" + dgDtl.Columns[a].DisplayIndex.ToString() + ":" + dgDtl.Columns[a].ActualWidth.ToString("0") + ",";
                }
                // With rows, the first row's height follows a "~", for example "Qty:2:80,~25" for
                // a 25 pixel row; an empty grid gets no "~" part.
                if (dgDtl.Rows.Count > 0)
                    strColSeq = strColSeq + "~" + dgDtl.Rows[0].ActualHeight.ToString();
                
                // The whole string goes out in one call under the grid's Name joined to GetName(),
                // the same key SetColumnData uses for its stored lists.
                objService.wsSaveGridProperties(strColSeq, dgDtl.Name + GetName(), false);
            }
            catch (Exception ex)
            {
                SystemClass.MessageClass.ErrorHandling(100, ex, true, ex.Message, "ucDynamicControls_SaveGridColProperties");
            }
        }
        /// <summary>
        /// Only BrironexTrueDbGrid children of the collection are handled, and other controls are
        /// skipped.
        /// </summary>
        public void SetGridLayout(UIElementCollection conCollection)
        {
            foreach (object ctl in conCollection)
            {
                if (ctl is BrironexTrueDbGrid)
                {
                    BrironexTrueDbGrid dgDtl = (BrironexTrueDbGrid)ctl;
                    BaseSetColumns(dgDtl);

                }
            }
        }
        /// <summary>
        /// Skips grids with no ItemsSource or that are not visible, so only a shown, bound grid
        /// opens the column dialog.
        /// </summary>
        private void BaseSetColumns(BrironexTrueDbGrid dgDtl)
        {
            if (dgDtl is BrironexTrueDbGrid && dgDtl.ItemsSource != null && dgDtl.IsVisible)
            {
                SetColumnData(dgDtl);
            }
        }

        public void SetColumnData(BrironexTrueDbGrid dgDtl)
        {
            SetColumnList(dgDtl);
            // A grid with fewer than two listable columns gets no dialog, and nothing is changed
            // or stored.
            if (dtColList.Rows.Count > 1)
            {
                wsTrekkerWinServices.wsGeneralService objService = new wsTrekkerWinServices.wsGeneralService();
                string strPrintColumns = "";
                string strVisibleColumns = "";
                // Clears any filter on the table's default view so the dialog is given every
                // listed column.
                dtColList.DefaultView.RowFilter = "";
                frmPrintOptionWindow objFrmPrintOption = new frmPrintOptionWindow(dtColList, true, false, false);
                objFrmPrintOption.ShowDialog();
                // Save is checked before Restore; if the dialog sets neither, the grid is left as
                // it was and nothing is stored, but the form is still disposed.
                if (objFrmPrintOption.IsSave == true)
                {
                    // The edited table replaces dtColList, so later reads of dtColList see the
                    // user's choices.
                    dtColList = objFrmPrintOption.GetMyTable();
                    foreach (System.Data.DataRow dtr in dtColList.Rows)
                    {
                        // A row that throws, for example because its column is of a type that
                        // fails the cast below, is reported, and the loop goes on.
                        try
                        {
                            // Only visible rows whose FieldName names a grid column are shown and
                            // configured; a row naming no grid column is skipped here but can
                            // still join the print list below.
                            if (BrironexConvert.ToBoolean(dtr["Visible"]) == true)
                            {
                                if (dgDtl.Columns.Contains(dtr["FieldName"].ToString()))
                                {
                                    // Names holding SALERATE or COSTRATE, with spaces and case
                                    // ignored (so "Sale Rate" matches), become visible only for
                                    // admins or purchase managers, or when already visible; other
                                    // users cannot switch them on here.
                                    if (dtr["FieldName"].ToString().Replace(" ", "").ToUpper().Contains("SALERATE") ||
                                        dtr["FieldName"].ToString().Replace(" ", "").ToUpper().Contains("COSTRATE"))
                                    {

                                        bool IsVisible = ((SystemClass.General.objSystemDef.IsAdmin || SystemClass.General.objSystemDef.IsPurchaseManager) || dgDtl.Columns[dtr["FieldName"].ToString()].Visibility == System.Windows.Visibility.Visible) ? true : false;
                                        dgDtl.Columns[dtr["FieldName"].ToString()].Visibility = SetVisibility(IsVisible);

                                    }
                                    else
                                    {
                                        // Every other visible column is shown, and its row's flags
                                        // are applied: Locked gives a OneWay binding and unlocked
                                        // TwoWay, while AllowFocus sets IsSelectable.
                                        dgDtl.Columns[dtr["FieldName"].ToString()].Visibility = System.Windows.Visibility.Visible;
                                        // The column type is chosen by its DependencyObjectType
                                        // name; anything that is neither a check box column nor a
                                        // date column is treated as a text column.
                                        if (dgDtl.Columns[dtr["FieldName"].ToString()].DependencyObjectType.Name == "DataGridCheckBoxColumn")
                                        {
                                            C1.WPF.DataGrid.DataGridCheckBoxColumn col = (C1.WPF.DataGrid.DataGridCheckBoxColumn)dgDtl.Columns[dtr["FieldName"].ToString()];
                                            if (BrironexConvert.ToBoolean(dtr["Locked"]) == true)
                                            {
                                                col.Binding.Mode = System.Windows.Data.BindingMode.OneWay;
                                            }
                                            else
                                            {
                                                col.Binding.Mode = System.Windows.Data.BindingMode.TwoWay;
                                            }
                                            if (BrironexConvert.ToBoolean(dtr["AllowFocus"]) == true)
                                            {
                                                col.IsSelectable = true;
                                            }
                                            else
                                            {
                                                col.IsSelectable = false;
                                            }
                                        }
                                        else if (dgDtl.Columns[dtr["FieldName"].ToString()].DependencyObjectType.Name == "DataGridDateTimeColumn")
                                        {
                                            C1.WPF.DataGrid.DataGridDateTimeColumn col = (C1.WPF.DataGrid.DataGridDateTimeColumn)dgDtl.Columns[dtr["FieldName"].ToString()];
                                            if (BrironexConvert.ToBoolean(dtr["Locked"]) == true)
                                            {
                                                col.Binding.Mode = System.Windows.Data.BindingMode.OneWay;
                                            }
                                            else
                                            {
                                                col.Binding.Mode = System.Windows.Data.BindingMode.TwoWay;
                                            }
                                            if (BrironexConvert.ToBoolean(dtr["AllowFocus"]) == true)
                                            {
                                                col.IsSelectable = true;
                                            }
                                            else
                                            {
                                                col.IsSelectable = false;
                                            }
                                        }
                                        else
                                        {
                                            C1.WPF.DataGrid.DataGridTextColumn col = (C1.WPF.DataGrid.DataGridTextColumn)dgDtl.Columns[dtr["FieldName"].ToString()];
                                            if (BrironexConvert.ToBoolean(dtr["Locked"]) == true)
                                            {
                                                col.Binding.Mode = System.Windows.Data.BindingMode.OneWay;
                                            }
                                            else
                                            {
                                                col.Binding.Mode = System.Windows.Data.BindingMode.TwoWay;
                                            }
                                            if (BrironexConvert.ToBoolean(dtr["AllowFocus"]) == true)
                                            {
                                                col.IsSelectable = true;
                                            }
                                            else
                                            {
                                                col.IsSelectable = false;
                                            }
                                        }
                                    }
                                    // Needs a non-empty GetName(), FieldName and Caption; each
                                    // entry is "FieldName:AllowFocus:Locked," such as
                                    // "Qty:True:False,". Rate columns get an entry whatever
                                    // visibility they were given above.
                                    if (GetName() != "" && dtr["FieldName"].ToString() != "" && dtr["Caption"].ToString() != "")
                                        strVisibleColumns = strVisibleColumns + BrironexConvert.ToString(dtr["FieldName"]) + ":" + BrironexConvert.ToString(dtr["AllowFocus"]) + ":" + BrironexConvert.ToString(dtr["Locked"]) + ",";
                                }
                            }
                            else
                            {
                                // An unticked row collapses its grid column if the grid has one.
                                if (dgDtl.Columns.Contains(dtr["FieldName"].ToString()))
                                    dgDtl.Columns[dtr["FieldName"].ToString()].Visibility = System.Windows.Visibility.Collapsed;
                            }
                            // Print is read for every row, visible or not, so a hidden column can
                            // still be in the print list, for example "Qty,Rate,".
                            if (BrironexConvert.ToBoolean(dtr["Print"]) == true && GetName() != "" && dtr["FieldName"].ToString() != "" && dtr["Caption"].ToString() != "")
                                strPrintColumns = strPrintColumns + dtr["FieldName"].ToString() + ",";
                        }
                        catch (Exception ex)
                        {
                            SystemClass.MessageClass.ErrorHandling(100, ex, true, ex.Message, "ucDynamicControls_SetColumnData");
                        }
                    }
                    // Both lists are stored under the same key with the dialog's SetAsDefault
                    // flag; with an empty GetName() nothing is stored, though the grid has already
                    // been changed.
                    if (GetName() != "")
                    {
                        objService.wsSetRptParameter(new string[] { "VisibleColumn" }, new object[] { strVisibleColumns }, dgDtl.Name + GetName(), objFrmPrintOption.SetAsDefault);
                        objService.wsSetRptParameter(new string[] { "PrintColumn" }, new object[] { strPrintColumns }, dgDtl.Name + GetName(), objFrmPrintOption.SetAsDefault);
                   }
                }
                else if (objFrmPrintOption.IsRestore == true)
                {
                    // Restore deletes the stored document and the current user's report parameters
                    // for this key; the grid's columns are not touched here.
                    objService.wsDeleteRecentDocFile(dgDtl.Name + GetName());
                    objService.wsDeleteRptParameter(dgDtl.Name + GetName(), SystemClass.General.objSystemDef.UserID);
                }
                objFrmPrintOption.Dispose();
            }
        }
        /// <summary>
        /// Rebuilds dtColList from scratch with one row per listable column. The table's nine
        /// columns are added by name only, so they are string columns, and a value such as true is
        /// stored as the text "True".
        /// </summary>
        public void SetColumnList(BrironexTrueDbGrid dgDtl)
        {
            dtColList = new System.Data.DataTable();
            dtColList.Columns.Add("FieldName");
            dtColList.Columns.Add("Caption");
            dtColList.Columns.Add("Visible");
            dtColList.Columns.Add("AllowFocus");
            dtColList.Columns.Add("Locked");
            dtColList.Columns.Add("Print");
            dtColList.Columns.Add("Extra");
            dtColList.Columns.Add("DataType");
            dtColList.Columns.Add("Extra1");
            foreach (C1.WPF.DataGrid.DataGridColumn col in dgDtl.Columns)
            {
                // A visible column is listed when its name does not end in ID (SHELFID and FKLOTID
                // excepted), does not contain PREV, and does not convert to a positive number. It
                // is then marked visible, focusable and printable, and locked when not editable.
                if ((col.Visibility == System.Windows.Visibility.Visible && (col.Name.ToUpper().EndsWith("ID") == false || col.Name.ToUpper() == "SHELFID" || col.Name.ToUpper() == "FKLOTID") && !col.Name.ToString().ToUpper().Contains("PREV") && BrironexConvert.ToInt16(col.Name) <= 0))
                {
                    // The caption falls back to the column name when the header is empty.
                    dtColList.Rows.Add(new object[] { col.Name, BrironexConvert.ToString(col.Header) == "" ? col.Name : col.Header, true, true, col.IsEditable == false, true, "", "", "" });
                }
                else if ((col.Name.ToUpper().EndsWith("ID") == false || col.Name.ToUpper() == "SHELFID" || col.Name.ToUpper() == "UNIQUEID" || col.Name.ToUpper() == "FKLOTID") && !col.Name.ToString().ToUpper().Contains("PREV") && BrironexConvert.ToInt16(col.Name) <= 0)
                {
                    // Other columns pass the same name test with UNIQUEID also allowed, and are
                    // listed as hidden, unfocusable, locked and not printed. A visible UNIQUEID
                    // column fails the first test and lands here as hidden, while names such as
                    // CustomerID or PrevQty are not listed at all.
                    dtColList.Rows.Add(new object[] { col.Name, BrironexConvert.ToString(col.Header) == "" ? col.Name : col.Header, false, false, true, false, "", "", "" });
                }
                
            }
        }
        private void SetColonPosition(ref int ColonPos, string strTemp, ref int flag)
        {
            if (strTemp.IndexOf(":") < 0)
            {
                flag = 1;
                ColonPos = strTemp.IndexOf(",");
            }
            else
            {
                ColonPos = strTemp.IndexOf(":");
            }
        }

       
    }
}
