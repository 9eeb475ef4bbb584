/*
 * Builds and configures grid columns from a DataSet, and moves values typed into form controls
 * back into the bound data sets. GenerateColumns reads markers in each column name: "#" makes a
 * checkbox, "*" makes an editable column, and "!" or "~" set the header. On success it calls
 * SetColumn, which reads saved report parameters through SetdtcolList into dtColList and applies
 * visibility, lock and focus to each column. SetColumn then calls setGridColProperties, which
 * restores saved column order and widths. The remaining members create service objects by name,
 * build SQL variable prologues, write values into rows keyed by SrNo, and handle the view, back,
 * paging and add-detail buttons.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using BrironexControlsWPF;
using C1.WPF;
using C1.WPF.DataGrid;
using GeneralClass;
using System.Reflection;
using wsTrekkerWinServices;
using System.Linq;

using SystemClass;

using DataGridCheckBoxColumn = C1.WPF.DataGrid.DataGridCheckBoxColumn;
using DataGridTextColumn = C1.WPF.DataGrid.DataGridTextColumn;
using DataGridColumn = C1.WPF.DataGrid.DataGridColumn;
using DataGridLength = C1.WPF.DataGrid.DataGridLength;

namespace DynamicForms
{
    /// <summary>
    /// Interaction logic for ucDynamicControls.xaml
    /// </summary>
    public partial class ucDynamicControls : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Only Up, Down and Return are acted on; every other key passes through untouched, and
        /// e.Handled is never set, so the grid still does its own navigation after this runs.
        /// </summary>
        private void dgCtrl_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // if pressed up or down -- it leaves the current cell 
            //so raise the change event manually
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                ValueChangeClick(sender);
                return;
            }


            //if pressed enter - it leaves the current cell and goes to 
            //the address of the next cell -- this involves also a change of
            //the column -- so it will work as event only for same column 
            //grids -- so raise the change event manually

            if (e.Key == Key.Return)
            {
                // The cast assumes the handler is attached to this grid type; any other sender
                // throws InvalidCastException here.
                BrironexTrueDbGrid dg = (BrironexTrueDbGrid)sender;

                // to let the current cell editing to be finalized 
                if (dg.CurrentCell.IsEditable && dg.CurrentCell.IsEditing)
                    if (BarcodeCtrl != null)
                    {
                        // Moving focus out of the grid ends the cell edit so the typed value is
                        // committed. When BarcodeCtrl is null, nothing happens and the cell stays
                        // in edit mode.
                        BarcodeCtrl.Focus();
                    }

            }
        }

        /// <summary>
        /// Only the first table is checked, so a DataSet whose first table is empty returns false
        /// even if later tables have rows. A null argument throws NullReferenceException.
        /// </summary>
        private bool DataSetHasValue(DataSet ds)
        {
            if (ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    return true;

                }

            }
            return false;

        }

        /// <summary>
        /// Gathers the names of all types whose namespace equals nameSpace and returns them as an
        /// ItemList table with ItemValue and ItemText columns, the same pair FillTableColumnCombo
        /// hands to a combo box.
        /// </summary>
        public DataSet GetAllClasses(string nameSpace)
        {
            DataSet dsNameSpace;


            Assembly asm = Assembly.GetEntryAssembly();
            List<Assembly> ListOfAssemblies = new List<Assembly>();
            List<string> Names = new List<string>();

            ListOfAssemblies.Add(asm);


            // Only direct references of the entry assembly whose simple assembly name equals the
            // namespace string are loaded. A namespace that lives in a differently named assembly
            // contributes no types.
            foreach (AssemblyName referencedAssembly in asm.GetReferencedAssemblies())
            {
                if (referencedAssembly.Name == nameSpace)
                    ListOfAssemblies.Add(Assembly.Load(referencedAssembly));
            }

            foreach (Assembly o in ListOfAssemblies)
            {

                // GetTypes throws ReflectionTypeLoadException if any type in the assembly cannot
                // be loaded, and that exception is not caught here.
                foreach (Type TypesObj in o.GetTypes())
                {
                    // The comparison is exact, so types in child namespaces are left out. If the
                    // same type name is found in two assemblies, both rows are kept.
                    if (TypesObj.Namespace == nameSpace)
                    {
                        Names.Add(TypesObj.Name.ToString());
                    }
                }
            }

            dsNameSpace = new DataSet();
            dsNameSpace.Tables.Add("ItemList");
            dsNameSpace.Tables[0].Columns.Add("ItemValue", typeof(string));
            dsNameSpace.Tables[0].Columns.Add("ItemText", typeof(string));


            foreach (string sName in Names)
            {
                DataRow dr = dsNameSpace.Tables[0].NewRow();
                dr["ItemText"] = sName;
                // ItemValue always gets the fixed service-namespace prefix, whatever nameSpace was
                // passed. For a type named wsItem, ItemText is "wsItem" and ItemValue is
                // "wsTrekkerWinServices.wsItem".
                dr["ItemValue"] = ("wsTrekkerWinServices." + sName);
                dsNameSpace.Tables[0].Rows.Add(dr);
            }
            return dsNameSpace;
        }


        /// <summary>
        /// Does nothing for "", "0" or null. The null test comes last but is still reached without
        /// error, because null compares unequal to both strings.
        /// </summary>
        private void InitDynamicObj(string ServiceName)
        {
            if (ServiceName != "" && ServiceName != "0" && ServiceName != null)
            {
                object wsobj = this.CreateDynamicObj(ServiceName);
                // If CreateDynamicObj returns null because no type matched, this cast still
                // succeeds with null, and the next line throws NullReferenceException.
                objwsBase = (wsBase)wsobj;
                Tranalias = BrironexConvert.ToString(objwsBase.dsMain.ExtendedProperties["TranAlias"]);
                // this.dsMain and objwsBase.dsMain are the same DataSet object, so rows written by
                // RefreshDataSet are the ones the service's column-changed handlers read.
                this.dsMain = objwsBase.dsMain;

            }

        }




        /// <summary>
        /// Every occurrence of "WebServices." is replaced, so "WebServices.wsItem" becomes
        /// "wsTrekkerWinServices.wsItem". A null ServiceName throws at Replace.
        /// </summary>
        public object CreateDynamicObj(string ServiceName)
        {

            ServiceName = ServiceName.Replace("WebServices.", "wsTrekkerWinServices.");
            // The lookup ignores case (true) and passes no constructor arguments, so the type
            // needs a parameterless constructor. A name that matches no type in wsBase's assembly
            // returns null instead of throwing.
            return Assembly.GetAssembly(typeof(wsBase)).CreateInstance(ServiceName, true, BindingFlags.Default, null, null, null, null);

        }




        public string AddExtraParams(string GivenQuery, bool IsIdRequired, string IDValue, string IDText)
        {
            string StrQuery = "";
            StrQuery = GetQueryParameter(IsIdRequired, ref IDValue, IDText);
            return StrQuery + GivenQuery;
        }


        private string GetQueryParameter(bool IsIdRequired, ref string IDValue, string IDText)
        {
            string ExistingValue = "";

            // User and location IDs are written into the SQL text unquoted, exactly as they
            // convert to strings. @RetailGraphUserID receives the same value as @FKUserID.
            ExistingValue = "Declare @FKUserID Bigint  Set @FKUserID=" + SystemClass.General.objSystemDef.UserID + "  ";
            ExistingValue = ExistingValue + "Declare @FKLocationID Bigint  Set @FKLocationID=" + SystemClass.General.objSystemDef.UserDefLocationID + "  ";
            ExistingValue = ExistingValue + "Declare @RetailGraphUserID Bigint  Set @RetailGraphUserID=" + SystemClass.General.objSystemDef.UserID + "  ";

            if (IsIdRequired)
            {

                // Single quotes are doubled inside the quoted literal, and a null becomes an empty
                // string. An IDValue of A'B produces Set @ID='A''B'.
                ExistingValue = ExistingValue + "Declare @ID     VARCHAR(MAX)  Set @ID='" + (IDValue ?? "").Replace("'", "''") + "'\r\n";
                ExistingValue = ExistingValue + "Declare @IDText VARCHAR(MAX)  Set @IDText='" + (IDText ?? "").Replace("'", "''") + "'\r\n";
            }

            return ExistingValue;
        }

        private void GetQuery(DataRow drDetail)
        {
            // Each field is read by column name; a detail row without one of these columns throws
            // ArgumentException.
            var DataText = drDetail["DataTextField"].ToString();
            var DataValue = drDetail["DataValueField"].ToString();
            var TableName = drDetail["DataTableName"].ToString();
            var Where = drDetail["WhereClause"].ToString();
            var OrderBy = drDetail["OrderByClause"].ToString();

            string tempQry = AddExtraParams(drDetail["IDQuery"].ToString(), true, this.getIDValue, this.getIDText);

        }

        private void EnableQuery(string ControlValue, string ControlName)
        {
            // Runs every non-empty, non-"0" EnableQuery in the form details, passing the changed
            // control's value and name as AttrValue and AttrName. A result of "1" enables that
            // row's control, any other result except the text "Null" disables it, and "Null"
            // leaves it as it is.
            foreach (drDynamicFrmDtl drDtl in dsFormDetails.DynamicFrmDtl.Rows)
            {
                if (drDtl.EnableQuery != "" && drDtl.EnableQuery != "0")
                {
                    string strResult = BrironexConvert.ToString(wsObjfrm.ExecuteClientQueryReturnObject(drDtl.EnableQuery, new string[] { "AttrValue", "AttrName" }, new object[] { ControlValue, ControlName }));
                    if (strResult != "Null")
                    {
                        // The control is found by the name "Ctrl" plus the row's AttrSeqNumber. If
                        // no element has that name, or the element found is not a Control, the
                        // next line throws.
                        bool blnEnable = strResult == "1";
                        ((System.Windows.Controls.Control)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + drDtl.AttrSeqNumber.ToString())).IsEnabled = blnEnable;
                    }
                }
            }
        }


        /// <summary>
        /// Rebuilds every column from the column names of one table. For example, "Qty*" becomes
        /// text column QTY*, two-way and editable, with header "Qty". "Amt!Amount" becomes a
        /// read-only one-way column with header "Amount". "Name~1" gets header "Name" and Tag "1".
        /// </summary>
        private void GenerateColumns(BrironexTrueDbGrid c1grid, DataSet dsTemp, string Tablename)
        {

            // A null dsTemp returns at once and leaves the existing columns on the grid.
            if (dsTemp != null)
            {
                string strCaption = "";
                c1grid.CanUserAddRows = false;
                // Columns are cleared first so repeated calls rebuild the grid instead of adding
                // duplicates.
                c1grid.Columns.Clear();
                string strColName = "";
                try
                {

                    // A Tablename not in dsTemp gives a null table, and the resulting
                    // NullReferenceException is reported by the catch below.
                    foreach (DataColumn col in dsTemp.Tables[Tablename].Columns)
                    {
                        if (col.ColumnName.Trim() != string.Empty)
                        {
                            // The upper-cased name is the key that every later Columns[strColName]
                            // lookup here and in SetColumn relies on, while the binding path keeps
                            // the source case.
                            strColName = col.ColumnName.ToUpper();
                            // "#" anywhere in the name makes a checkbox, and that test comes
                            // before the data type is checked, so a DateTime column marked "#" is
                            // still shown as a checkbox.
                            if (col.ColumnName.Contains("#"))
                            {
                                var dgColCheckBox = new DataGridCheckBoxColumn();
                                c1grid.Columns.Add(dgColCheckBox);
                                dgColCheckBox.Name = col.ColumnName.ToUpper();
                                dgColCheckBox.Binding = new System.Windows.Data.Binding(col.ColumnName);
                                dgColCheckBox.Binding.Mode = System.Windows.Data.BindingMode.TwoWay;

                            }
                            else
                            {
                                // Only System.DateTime matches this type-name test; every other
                                // type, DateTimeOffset included, falls back to a text column.
                                if (col.DataType.Name == "DateTime")
                                {
                                    var dgCol = new DataGridDateTimeColumn();
                                    c1grid.Columns.Add(dgCol);
                                    dgCol.Name = col.ColumnName.ToUpper();
                                    dgCol.Binding = new System.Windows.Data.Binding(col.ColumnName);
                                    dgCol.Binding.Mode = dgCol.Name.EndsWith("*") ? System.Windows.Data.BindingMode.TwoWay : System.Windows.Data.BindingMode.OneWay;
                                    dgCol.Format = SystemClass.General.objSystemDef.DateFormat;
                                }
                                else
                                {
                                    var dgCol = new DataGridTextColumn();
                                    c1grid.Columns.Add(dgCol);
                                    dgCol.Name = col.ColumnName.ToUpper();
                                    dgCol.Binding = new System.Windows.Data.Binding(col.ColumnName);
                                    dgCol.Binding.Mode = dgCol.Name.EndsWith("*") ? System.Windows.Data.BindingMode.TwoWay : System.Windows.Data.BindingMode.OneWay;
                                    if (dgCol.Name.EndsWith("*"))
                                    {
                                        // When several text columns end with "*", EditableCol
                                        // holds the last one added.
                                        EditableCol = dgCol;
                                    }
                                }

                            }

                            // The suffix test comes first, so "A!B*" keeps the header "A!B". A
                            // name that contains "#" without ending in it goes on to the "!" and
                            // "~" checks.
                            if (col.ColumnName.EndsWith("#") || col.ColumnName.EndsWith("*"))
                            {
                                strCaption = col.ColumnName.Substring(0, col.ColumnName.Length - 1);

                            }
                            else
                                if (col.ColumnName.Contains("!"))   //to display caption in header
                                {
                                    col.ColumnName.Substring(1, col.ColumnName.LastIndexOf("!") - 1);
                                    strCaption = col.ColumnName.Substring(col.ColumnName.LastIndexOf("!") + 1);

                                }
                                else
                                    if (col.ColumnName.Contains("~"))   //to display caption in header and indent if true
                                    {
                                        // Text before the last "~" is the header, and the text
                                        // after it is stored in Tag. For "Name~1", that gives
                                        // header "Name" and Tag "1".
                                        strCaption = col.ColumnName.Substring(0, col.ColumnName.LastIndexOf("~"));
                                        c1grid.Columns[strColName].Tag = col.ColumnName.Substring(col.ColumnName.LastIndexOf("~") + 1);
                                        c1grid.Columns[strColName].VerticalAlignment = VerticalAlignment.Top;

                                    }
                                    else
                                    {
                                        strCaption = col.ColumnName;

                                    }

                            // Filter and sort paths use the upper-cased name, whereas the binding
                            // set above uses the column's own spelling.
                            c1grid.Columns[strColName].FilterMemberPath = strColName;
                            c1grid.Columns[strColName].SortMemberPath = strColName;
                            c1grid.Columns[strColName].Header = strCaption;
                            // Columns are read-only unless the name ends with "*" or contains "#",
                            // matching the binding modes chosen above.
                            c1grid.Columns[strColName].IsReadOnly = strColName.EndsWith("*") || strColName.Contains("#") ? false : true;
                            // Hiding is decided from the raw column name, markers included; see
                            // GetVisibilityOfColumn.
                            if (!GetVisibilityOfColumn(col))
                                c1grid.Columns[strColName].Visibility = Visibility.Collapsed;
                        }
                    }

                    // A failure part-way through leaves the grid with only the columns added so
                    // far, and SetColumn is then skipped; the error is reported.
                    SetColumn(c1grid);
                }
                catch (Exception ex)
                {
                    // Any exception in the loop is reported with code 100 and the exception
                    // message, and the method then returns normally.
                    SystemClass.MessageClass.ErrorHandling(100, ex, true, ex.Message, "ucDynamicControls_GenerateColumns");
                }
            }

        }

        /// <summary>
        /// Set Property of grid columns
        /// </summary>
        /// <param name="dg"></param>
        public void SetColumn(BrironexTrueDbGrid dg)
        {
            // SetColumnList runs first; everything after it reads dtColList's FieldName, Visible,
            // Print, AllowFocus and Locked columns.
            var objService = new wsGeneralService();

            SetColumnList(dg);

            // dsRptDefParameter is shared with SetdtcolList, which reads its rows by index, so it
            // must be refreshed here before that call.
            dsRptDefParameter = new DataSet();
            bool blnFill = true;

            // When GetName() is empty, no saved parameters are fetched, and Print is simply copied
            // from Visible below.
            if (GetName() != "")
            {
                // The key joins the grid name and the report name; a grid "dgItems" with name
                // "SalesRpt" gives "dgItemsSalesRpt".
                dsRptDefParameter = objService.GetRptParameter(dg.Name + GetName());
                if (dsRptDefParameter.Tables.Count > 0)
                {
                    // Each VisibleColumn or PrintColumn row resets its whole flag column before
                    // setting it, so when a key repeats, the last row wins.
                    for (int i = 0; i < dsRptDefParameter.Tables[0].Rows.Count; i++)
                    {
                        if (dsRptDefParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "VisibleColumn")
                        {
                            SetdtcolList(dtColList, i, "Visible");
                        }
                        if (dsRptDefParameter.Tables[0].Rows[i]["ParameterName"].ToString() == "PrintColumn")
                        {
                            SetdtcolList(dtColList, i, "Print");
                            // A saved PrintColumn list takes priority; only without one is Print
                            // derived from Visible.
                            blnFill = false;
                        }

                    }
                }
            }

            if (blnFill)
            {
                for (int i = 0; i < dtColList.Rows.Count; i++)
                {
                    if (BrironexConvert.ToBoolean(dtColList.Rows[i]["Visible"]))
                    {
                        dtColList.Rows[i]["Print"] = true;
                    }
                    else
                    {
                        dtColList.Rows[i]["Print"] = false;
                    }
                }
            }





            // A grid with no columns is left alone, and saved order and widths are not restored
            // either.
            if (dg.Columns.Count > 0)
            {

                foreach (DataRow dr in dtColList.Rows)
                {

                    // dtColList rows whose FieldName does not match a grid column name (the
                    // upper-cased names from GenerateColumns) are skipped.
                    if (dg.Columns.Contains(dr["FieldName"].ToString()))
                    {
                        if (BrironexConvert.ToBoolean(dr["Visible"]))
                        {
                            dg.Columns[dr["FieldName"].ToString()].Visibility = Visibility.Visible;
                            // The column kind is told apart by its type name. A column that is
                            // neither checkbox nor date-time is cast to a text column, and any
                            // other column type throws InvalidCastException there.
                            if (dg.Columns[dr["FieldName"].ToString()].DependencyObjectType.Name == "DataGridCheckBoxColumn")
                            {
                                DataGridCheckBoxColumn colCheckbox = ((DataGridCheckBoxColumn)dg.Columns[dr["FieldName"].ToString()]);
                                if (BrironexConvert.ToBoolean(dr["Locked"]))
                                {
                                    // A locked column gets a one-way binding so edits are not
                                    // written back to the row; an unlocked one is made two-way.
                                    // IsReadOnly from GenerateColumns is not changed here.
                                    colCheckbox.Binding.Mode = BindingMode.OneWay;
                                }
                                else
                                {
                                    colCheckbox.Binding.Mode = BindingMode.TwoWay;
                                }
                                if (BrironexConvert.ToBoolean(dr["AllowFocus"]))
                                {
                                    colCheckbox.IsSelectable = true;
                                }
                                else
                                {
                                    colCheckbox.IsSelectable = false;
                                }
                            }
                            else if (dg.Columns[dr["FieldName"].ToString()].DependencyObjectType.Name == "DataGridDateTimeColumn")
                            {
                                DataGridDateTimeColumn colDateTime = ((DataGridDateTimeColumn)dg.Columns[dr["FieldName"].ToString()]);
                                if (BrironexConvert.ToBoolean(dr["Locked"]))
                                {
                                    colDateTime.Binding.Mode = BindingMode.OneWay;
                                }
                                else
                                {
                                    colDateTime.Binding.Mode = BindingMode.TwoWay;
                                }
                                if (BrironexConvert.ToBoolean(dr["AllowFocus"]))
                                {
                                    colDateTime.IsSelectable = true;
                                }
                                else
                                {
                                    colDateTime.IsSelectable = false;
                                }
                            }
                            else
                            {
                                DataGridTextColumn colText = ((DataGridTextColumn)dg.Columns[dr["FieldName"].ToString()]);
                                if (BrironexConvert.ToBoolean(dr["Locked"]))
                                {
                                    colText.Binding.Mode = BindingMode.OneWay;
                                }
                                else
                                {
                                    colText.Binding.Mode = BindingMode.TwoWay;
                                }
                                if (BrironexConvert.ToBoolean(dr["AllowFocus"]))
                                {
                                    colText.IsSelectable = true;
                                }
                                else
                                {
                                    colText.IsSelectable = false;
                                }
                            }
                        }
                        else
                        {
                            // A column that is not flagged Visible is collapsed. Because of the
                            // branch above, a Visible flag can also show ID and key columns that
                            // GenerateColumns had hidden.
                            dg.Columns[dr["FieldName"].ToString()].Visibility = Visibility.Collapsed;
                        }
                    }

                }
                setGridColProperties(dg, GetName());
            }
        }

        /// <summary>
        /// Restores saved column order and widths from the first line of the stored layout text.
        /// That line is a comma-separated list of Name:DisplayIndex:Width entries. Any failure,
        /// including a service error, is swallowed by the empty catches, so the grid keeps its
        /// current layout.
        /// </summary>
        public void setGridColProperties(BrironexTrueDbGrid dgDtl, string Rptname)
        {
            try
            {

                try
                {
                    var objService = new wsGeneralService();
                    String xmlFileName = String.Empty;
                    DataSet dsLastModifyData = objService.wsGetRecentDocFile((dgDtl.Name + GetName()), false);
                    if (dsLastModifyData.Tables.Count > 0 && dsLastModifyData.Tables[0].Rows.Count > 0)
                    {

                        
                        // Only the first line of the XMLFile field is used. A field with no text
                        // gives null, and the null checks below then skip every step.
                        StringReader theReader = new StringReader(dsLastModifyData.Tables[0].Rows[0]["XMLFile"].ToString());
                        xmlFileName = theReader.ReadLine();
                        // Everything from the first "~" on is cut off before the entries are
                        // parsed.
                        if (xmlFileName != null && xmlFileName.Contains("~"))
                        {
                            BrironexConvert.ToInt32(xmlFileName.Substring(xmlFileName.IndexOf("~") + 1));
                            xmlFileName = xmlFileName.Substring(0, xmlFileName.IndexOf("~"));

                        }

                        // The loop starts at index 1, so column 0 is never appended. Any other
                        // column whose name, minus "&", does not appear anywhere in the saved text
                        // is added with its current display index and width.
                        for (int colIdx = 1; colIdx < dgDtl.Columns.Count; colIdx++)
                        {
                            // This is a substring test, so a column whose name is part of a longer
                            // saved name counts as already present and is not appended.
                            if (xmlFileName != null && !xmlFileName.Contains(dgDtl.Columns[colIdx].Name.Replace("&", "")))
                            {
                                xmlFileName = xmlFileName + dgDtl.Columns[colIdx].Name.Replace("&", "") + ":" + dgDtl.Columns[colIdx].DisplayIndex.ToString() + ":" + dgDtl.Columns[colIdx].Width.ToString() + ",";

                            }
                        }

                        while (xmlFileName != null && xmlFileName.Length > 0)
                        {
                            int colon1 = 0;
                            // comma1 points just past the first comma and is 0 when no comma is
                            // left; that ends the loop, so text after the last comma is ignored.
                            int comma1 = xmlFileName.IndexOf(",") + 1;
                            string fileName = "";
                            string fileItemName = "";
                            int sortOrderDisplayIndex = 0;
                            int columnWidth = 0;

                            int colon2 = 0;
                            try
                            {                             

                                if (comma1 > 0)
                                {
                                    fileName = xmlFileName.Substring(0, comma1);
                                    colon1 = fileName.IndexOf(":");
                                    // With no colon after the first character, fileItemName stays
                                    // empty. The column lookup below then fails, and the catch
                                    // skips the entry.
                                    if (colon1 > 0)
                                    {
                                        fileItemName = fileName.Substring(0, colon1);
                                        fileName = fileName.Remove(0, colon1 + 1);
                                    }
                                    // SetColonPosition sets colon1 and colon2 in fileName; the
                                    // text before colon1 is read as the display index.
                                    SetColonPosition(ref colon1, fileName, ref colon2);
                                    if ((colon1 > 0 || colon1 == 0))
                                    {
                                        sortOrderDisplayIndex = BrironexConvert.ToInt16(fileName.Substring(0, colon1));
                                        fileName = fileName.Remove(0, colon1 + 1);
                                    }
                                    // The width is read only when colon2 is still 0 after the
                                    // first SetColonPosition call.
                                    if (colon2 == 0)
                                    {
                                        SetColonPosition(ref colon1, fileName, ref colon2);
                                        if (colon1 > 0)
                                        {
                                            columnWidth = BrironexConvert.ToInt32(fileName.Substring(0, colon1));
                                            fileName = fileName.Remove(0, colon1 + 1);
                                        }
                                    }

                                    DataGridColumn column = dgDtl.Columns[fileItemName];
                                    if (dgDtl.Columns[column.Name].DisplayIndex != sortOrderDisplayIndex)
                                    {
                                        dgDtl.Columns[column.Name].DisplayIndex = sortOrderDisplayIndex;
                                    }

                                    // A missing or zero width leaves the column's current width
                                    // alone; a positive one is turned into a grid length by the
                                    // converter.
                                    if (columnWidth > 0)
                                    {
                                        DataGridLengthTypeConverter dataGridLengthTypeConverter = new DataGridLengthTypeConverter();
                                        dgDtl.Columns[column.Name].Width = (DataGridLength)dataGridLengthTypeConverter.ConvertFromString(BrironexConvert.ToString(columnWidth));
                                    }
                                    // Removes the processed entry and its comma. Each pass
                                    // shortens the text, which is what ends the loop.
                                    xmlFileName = xmlFileName.Remove(0, comma1);
                                }
                                else
                                {
                                    break;
                                }
                            }
                            catch
                            {
                                // A failed entry is dropped the same way, so one bad entry does
                                // not stop the rest from being applied.
                                xmlFileName = xmlFileName.Remove(0, comma1);
                            }
                        }
                    }
                }

                catch
                {
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Sets one flag column of dtColList ("Visible" or "Print") from row i of
        /// dsRptDefParameter, which SetColumn must have loaded first.
        /// </summary>
        private void SetdtcolList(DataTable dtColList, int i, String ColumnName)
        {
            for (int j = 0; j < dtColList.Rows.Count; j++)
            {
                dtColList.Rows[j][ColumnName] = false;
            }

            // The parameter value is a comma-separated list of Name[:AllowFocus:Locked] entries.
            // For example, "QTY:true:false,PRICE," sets QTY to allow focus and not locked, while
            // PRICE gets the defaults of allowing focus and not locked. Every row is first reset
            // to false, so only the listed columns end up set.
            String objRptDefParaStr = dsRptDefParameter.Tables[0].Rows[i]["ParameterValue"].ToString();
            // A last entry without its comma gets one, so each pass shortens the string.
            if (objRptDefParaStr.Length > 0 && !objRptDefParaStr.EndsWith(","))
                objRptDefParaStr = objRptDefParaStr + ",";
            while (objRptDefParaStr.Length > 0)
            {
                try
                {
                    // The entry is cut off the front of the string before it is parsed, so an
                    // entry that throws below is still consumed and the loop moves on.
                    String strColumnAlias = objRptDefParaStr.Substring(0, objRptDefParaStr.IndexOf(","));
                    objRptDefParaStr = objRptDefParaStr.Remove(0, objRptDefParaStr.IndexOf(",") + 1);
                    String strColumnName = strColumnAlias.IndexOf(":") > 0 ? strColumnAlias.Substring(0, strColumnAlias.IndexOf(":")) : strColumnAlias;
                    strColumnAlias = strColumnAlias.IndexOf(":") > 0 ? strColumnAlias.Substring(strColumnAlias.IndexOf(":") + 1) : "";
                    // An entry with a single colon, such as "QTY:true", leaves "true" with no
                    // colon. The Substring call then throws, the catch swallows it, and that
                    // column keeps the false set by the reset.
                    bool blnAllowFocus = (strColumnAlias != "" ? BrironexConvert.ToBoolean(strColumnAlias.Substring(0, strColumnAlias.IndexOf(":"))) : true);
                    strColumnAlias = strColumnAlias.IndexOf(":") > 0 ? strColumnAlias.Substring(strColumnAlias.IndexOf(":") + 1) : "";
                    bool blnLocked = (strColumnAlias != "" ? BrironexConvert.ToBoolean(strColumnAlias) : false);
                    // Single quotes in the name are doubled for the Select filter, and only the
                    // first matching row is updated.
                    var dr = dtColList.Select("FieldName = '" + strColumnName.Replace("'", "''") + "'");
                    if (dr.Length > 0)
                    {
                        // A Print list sets only the Print flag; a Visible list also overwrites
                        // AllowFocus and Locked for the listed column.
                        if (ColumnName == "Print")
                        {
                            dr[0][ColumnName] = true;
                        }
                        else
                        {
                            dr[0][ColumnName] = true;
                            dr[0]["AllowFocus"] = blnAllowFocus;
                            dr[0]["Locked"] = blnLocked;
                        }
                    }
                }
                catch
                {
                }
            }
        }



        /// <summary>
        /// to get visible status of given column
        /// </summary>
        /// <param name="dc">Data Column</param>
        /// <returns></returns>
        bool GetVisibilityOfColumn(DataColumn dc)
        {
            // The raw DataColumn name is tested, markers included. "Paid" upper-cases to "PAID",
            // which ends with "ID", so it is hidden. "CustID*" ends with "*" and stays visible.
            // The four exact names are compared case-sensitively.
            bool bVisible;
            if (dc.ColumnName.ToUpper().EndsWith("ID") ||
                dc.ColumnName.ToUpper().StartsWith("PK") ||
                dc.ColumnName == "UserDefinedXML" ||
                dc.ColumnName == "SrNo"
                || dc.ColumnName == "ModeForm")
                bVisible = false;
            else
                bVisible = true;
            return bVisible;
        }

        void RefreshDataSet(object ControlValue, string TableName, string ColumnName)
        {
            // Writes a control value into dsMain and fires the service's change handlers. Nothing
            // happens for "" or "0", a null dsMain, or a table with no rows. A TableName that is
            // not in dsMain throws NullReferenceException on the Rows access.
            if (TableName != "" && TableName != "0")
            {
                if (this.dsMain != null && this.dsMain.Tables[TableName].Rows.Count > 0)
                {
                    System.Data.DataRow drBaseMain = null;

                    // The SrNo column is checked on the table first named, before any switch to
                    // ReturnDtl.
                    if (BrironexConvert.ToInt64(SrNo) > 0 && this.dsMain.Tables[TableName].Columns.Contains("SrNo"))
                    {
                        // A Detail SrNo of 1,000,000 or more is looked up in ReturnDtl instead;
                        // SrNo "1000003" is searched for as SrNo=1000003 there.
                        if (BrironexConvert.ToInt64(SrNo) >= 1000000 && TableName == "Detail")
                        {
                            TableName = "ReturnDtl";
                        }
                        DataRow[] SrRows = this.dsMain.Tables[TableName].Select("SrNo=" + SrNo);

                        if (SrRows.Length > 0)
                        {
                            drBaseMain = SrRows[0];
                        }
                        else
                        {
                            // The row of the SrNo is added, and the value goes into it.
                            DataRow drbase = this.dsMain.Tables[TableName].NewRow();
                            drbase["SrNo"] = BrironexConvert.ToInt64(SrNo);
                            this.dsMain.Tables[TableName].Rows.Add(drbase);
                            drBaseMain = drbase;
                        }
                    }
                    else
                    {
                        // Without a positive SrNo, or when the table has no SrNo column, the value
                        // always goes into the table's first row.
                        drBaseMain = this.dsMain.Tables[TableName].Rows[0];
                    }

                    // Set Control Value to Datatable Value
                    if (drBaseMain != null && ColumnName != "")
                    {
                        string strCurrentValue = "";
                        string strnewValue = "";

                        // An empty value is not written, and both strings stay "", so the detail
                        // handlers below do not fire.
                        if (BrironexConvert.ToString(ControlValue).Length > 0)
                        {
                            strCurrentValue = BrironexConvert.ToString(drBaseMain[ColumnName]);
                            strnewValue = BrironexConvert.ToString(ControlValue);
                            drBaseMain[ColumnName] = ControlValue;
                        }

                        if (TableName == "Detail" || TableName == "ReturnDtl")
                        {
                            // The detail handlers run against the service's first table, so a
                            // blank row is added there first if it is empty.
                            if (objwsBase.dsMain.Tables[0].Rows.Count == 0)
                            {
                                DataRow drMain = objwsBase.dsMain.Tables[0].NewRow();
                                objwsBase.dsMain.Tables[0].Rows.Add(drMain);
                            }

                            // The changing and changed handlers fire only when the text form of
                            // the value differs. A message from the changed handler ends the
                            // method; a message from the changing handler is shown, and processing
                            // continues.
                            if (strCurrentValue != strnewValue)
                            {
                                string str;
                                str = objwsBase.wsDetailColumnChanging((drDetail)drBaseMain, ColumnName, ControlValue, false, ref RemainSameCol, ref MoveToNext);
                                if (str != "")
                                {
                                    SystemClass.MessageClass.Show(str);
                                }
                                str = objwsBase.wsDetailColumnChanged((drDetail)drBaseMain, ColumnName, ControlValue, false, false);
                                if (str != "")
                                {
                                    SystemClass.MessageClass.Show(str);
                                    return;
                                }
                            }
                        }
                        else if (TableName == "Transaction")
                        {
                            // For Transaction, the handler is called on every pass, even when the
                            // value is empty or unchanged.
                            objwsBase.wsTranColumnChanged(ColumnName, ControlValue);
                        }
                    }
                }
            }
        }
        void SetDataTods(string AttrolumnName, object ControlValue, string TableName)
        {
            // Empty values are skipped, and only the first table of dsGetData is written to.
            if (BrironexConvert.ToString(ControlValue).Length > 0)
            {
                if (this.dsGetData != null && this.dsGetData.Tables.Count > 0)
                {
                    GetCurrentRow(this.dsGetData, AttrolumnName, ControlValue, this.dsGetData.Tables[0].TableName);
                }
            }
        }

        private void GetCurrentRow(DataSet dsGetData, string AttrolumnName, object ControlValue, string TableName)
        {
            int currentrowno = 0;
            // A blank table name falls back to the first table.
            string tname = TableName.Trim() == string.Empty ? dsGetData.Tables[0].TableName : TableName;

            // If the table has no column with this name, nothing is written.
            if (dsGetData.Tables[tname].Columns.Contains(AttrolumnName))
            {
                if (dsGetData.Tables[tname].Columns.Contains("SrNo"))
                {
                    DataRow[] dr = dsGetData.Tables[tname].Select("SrNo=" + BrironexConvert.ToInt64(SrNo));
                    if (BrironexConvert.ToInt64(SrNo) > 0 && dr.Length != 0)
                    {
                        // The first row whose SrNo matches receives the value.
                        currentrowno = dr[0].Table.Rows.IndexOf(dr[0]);   // to modify existing row/ Modify ,view

                    }
                    else
                    {
                        // With no row matching SrNo, or SrNo at 0 or below, a new row is appended
                        // and receives the value; a positive SrNo goes into it, so the next value
                        // finds it. Tables without SrNo always write to row 0, and one is created
                        // if the table is empty.
                        DataRow dr1 = dsGetData.Tables[tname].NewRow();
                        if (BrironexConvert.ToInt64(SrNo) > 0)
                            dr1["SrNo"] = BrironexConvert.ToInt64(SrNo);
                        dsGetData.Tables[tname].Rows.Add(dr1);
                        currentrowno = dsGetData.Tables[tname].Rows.Count - 1;
                    }
                }
                else
                {
                    if (dsGetData.Tables[tname].Rows.Count == 0)
                    {
                        DataRow dr1 = dsGetData.Tables[tname].NewRow();        // to append first row /view, Modify
                        dsGetData.Tables[tname].Rows.Add(dr1);
                    }
                }
                // currentrowno stays 0 unless the SrNo branch above changed it.
                dsGetData.Tables[tname].Rows[currentrowno][AttrolumnName] = ControlValue;
            }
        }

        /// <summary>
        /// To fill Table and Column Combo after calling
        ///   webservice relevent to DataModelName
        /// </summary>
        public void FillTableColumnCombo(bool IsTable, string ServiceName, BrironexComboBox cmbTableName, BrironexComboBox cmbItemList)
        {
            // Fills cmbItemList either with the table names of the named service's dataset or,
            // when IsTable is false, with the column names of the table selected in cmbTableName.
            // Both ItemText and ItemValue get the same name.
            if (ServiceName != "" && ServiceName != "0" && ServiceName != null)
            {
                // A new service object is created on every call, so the lists come from that
                // object's freshly created dsMain.
                object wsobj = this.CreateDynamicObj(ServiceName);
                BrironexDataSet dsData = ((wsBase)wsobj).dsMain;
                DataSet tempDs = new DataSet();
                tempDs.Tables.Add("ItemList");
                tempDs.Tables[0].Columns.Add("ItemText", typeof(string));
                tempDs.Tables[0].Columns.Add("ItemValue", typeof(string));
                if (IsTable)
                {
                    foreach (DataTable dt in dsData.Tables)
                    {
                        DataRow Dr = tempDs.Tables[0].NewRow();
                        Dr["ItemText"] = dt.TableName;
                        Dr["ItemValue"] = dt.TableName;
                        tempDs.Tables[0].Rows.Add(Dr);

                    }
                }
                else
                {
                    // If no table is selected, or the selected name is not in the dataset, the
                    // Tables lookup gives null and the foreach throws.
                    foreach (DataColumn dc in dsData.Tables[BrironexConvert.ToString(GetSelectedValue(cmbTableName))].Columns)
                    {
                        DataRow Dr = tempDs.Tables[0].NewRow();
                        Dr["ItemText"] = dc.ColumnName;
                        Dr["ItemValue"] = dc.ColumnName;
                        tempDs.Tables[0].Rows.Add(Dr);
                    }
                }

                cmbItemList.SetData(tempDs.Tables[0], "ItemValue", "ItemText");
            }
        }

        public object GetValueByDataType(string DataType, string Value)
        {
            // Matching is exact and case-sensitive, so "INT" or "nvarchar" fall to the default
            // branch and come back as strings.
            switch (DataType)
            {
                case "int":
                    {
                        return BrironexConvert.ToInt32(Value);
                    }
                case "bigint":
                    {
                        return BrironexConvert.ToInt64(Value);
                    }
                case "decimal":
                    {
                        return BrironexConvert.ToDecimal(Value);
                    }
                case "bit":
                    {
                        return BrironexConvert.ToBoolean(Value);
                    }
                default:
                    {
                        return BrironexConvert.ToString(Value);
                    }
            }
        }


        private void btnView_Click(object sender, RoutedEventArgs e)
        {
            // SetExtraData runs before the data is loaded for step 1.
            this.SetExtraData();
            ViewData();
        }

        private void ViewData()
        {
            // Viewing always restarts at step 1, where the Back button is hidden.
            StepID = 1;
            if (btnBack != null)
            {
                btnBack.Visibility = SetVisibility(false);
            }

            GetData(this.StepID);
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // Steps back one level and reloads the page size for that step from dsQueryList's
            // second table. If no row matches the query and step, dr[0] throws
            // IndexOutOfRangeException before any data is loaded.
            StepID--;
            DataRow[] dr = dsQueryList.Tables[1].Select("FKQueryID = " + this.QueryID + " And StepID = " + StepID);
            this.NoOfRec = BrironexConvert.ToInt16(dr[0]["NoOfRecord"]);
            GetData(this.StepID);
            if (this.StepID == 1)
            {
                btnBack.Visibility = SetVisibility(false);
            }
        }

        private void btnNoOfRec_Click(object sender, RoutedEventArgs e)
        {
            // The page number comes from the button's Name, and page 0 is the first. With pageno 2
            // and NoOfRec 20, records 41 to 60 are shown.
            int pageno = BrironexConvert.ToInt16(((BrironexButton)sender).Name);
            AddFilterDataTogrid((pageno * this.NoOfRec) + 1, (pageno * this.NoOfRec) + this.NoOfRec);
        }

        private void btnAddDetail_Click(object sender, RoutedEventArgs e)
        {
            var DetailID = ((BrironexButton)sender).ButtonFormID;
            // Form IDs above 10000 open the dynamic detail popup; any other ID asks the main form
            // for a form instance.
            if (BrironexConvert.ToInt64(DetailID) > 10000)
            {
                if (this.objDynamicDetail == null)
                {
                    // The popup is created on first use and reused on later clicks, with IsAdd set
                    // to true each time before it is shown modally.
                    objDynamicDetail = new frmDynamicpopUp(DetailID, "", this.objwsBase, "1", this, btnAddDetail);
                }
                this.objDynamicDetail.IsAdd = true;
                this.objDynamicDetail.ShowDialog(this.ParentForm);

                if (this.objwsBase != null && this.objwsBase.dsMain != null)
                {
                    // After the popup closes, the grid named "Ctrl" plus the button's SeqVal is
                    // refilled, but only when the current table exists in dsMain and has an SrNo
                    // column.
                    if (this.objwsBase.dsMain.Tables.Contains(this.CurrTableName))
                    {
                        DataTable dt = this.objwsBase.dsMain.Tables[this.CurrTableName];
                        if (dt.Columns.Contains("SrNo"))
                        {
                            SetDatatoGrid((BrironexTrueDbGrid)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + ((BrironexButton)sender).SeqVal), this.objwsBase.dsMain, dt.TableName);

                        }

                    }
                }
                else
                {
                    // Without a service dataset, the grid is filled from the first table of the
                    // popup's own dsGetData.
                    SetDatatoGrid((BrironexTrueDbGrid)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + ((BrironexButton)sender).SeqVal), objDynamicDetail.dsGetData, objDynamicDetail.dsGetData.Tables[0].TableName);

                }
            }
            else
            {
                System.Type type = SystemClass.General.gblMainForm.GetType();
                // GetFormInstance is looked up by reflection on the main form and called with the
                // ID as text and true. If the method is missing, mi is null and Invoke throws.
                System.Reflection.MethodInfo mi = type.GetMethod("GetFormInstance");
                object[] objeParam = { DetailID.ToString(), true };
                System.Windows.Forms.Form frmDetail = (System.Windows.Forms.Form)mi.Invoke(SystemClass.General.gblMainForm, objeParam);
                frmDetail.ShowDialog(this.ParentForm);
            }
        }
    }
}
