/*
 * Moves values between the form's generated controls and its data. Each DynamicFrmDtl row
 * describes one control, which is found in tblControls by the logical name "Ctrl" plus its
 * AttrSeqNumber, and its AttrControlType decides how the value is read. getControlValues turns
 * control values into "@Value<seq>" parameter/value pairs or into a single string, while
 * UpdateDataSet writes them into the matching dsMain columns and counts required fields left
 * empty. SetControlValues fills the first grid, and GetSelectedValue recovers a combo's value from
 * its bound DataView. DeleteData runs the form's delete query, may call the master or transaction
 * service, then clears and refreshes the form. Rows whose AttrLabel is "FKUserID" are skipped by
 * getControlValues, SetControlValues and UpdateDataSet.
 */
using DynamicForms.CustomControls;
using GeneralClass;
using SwilControlsWPF;
using SwilDataControls;
using SwilDataControls.DataSets;
using SystemClass;
using Trekker07.Custom_Controls;
using wsTrekkerWinServices;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using C1.WPF.DataGrid;

namespace DynamicForms
{
    /// <summary>
    /// Interaction logic for ucDynamicControls.xaml
    /// </summary>
    public partial class ucDynamicControls : UserControl
    {

        /// <summary>
        /// Rebuilds both arrays from scratch and leaves i as the number of pairs written, so the
        /// slots from i onward are free. Because each detail row fills at most one slot, the +14
        /// guarantees at least 14 free slots after the last pair. Example: 5 detail rows, one of
        /// them a Grid and one FKUserID, give arrays of length 19 with i = 3 and slots 3–18 left
        /// null. Pairs follow row order. A row whose control type has no branch here writes nothing
        /// and does not advance i.
        /// </summary>
        public void getControlValues(ref string[] paramArray, ref object[] valuearray, ref int i)
        {
            i = 0;
            paramArray = new string[dsFormDetails.DynamicFrmDtl.Rows.Count + 14];
            valuearray = new object[dsFormDetails.DynamicFrmDtl.Rows.Count + 14];
            foreach (DataRow dr in dsFormDetails.DynamicFrmDtl.Rows)
            {
                if (dr["AttrLabel"].ToString() != "FKUserID")
                {
                    string strSeqVal = dr["AttrSeqNumber"].ToString(); string ControlType = dr["AttrControlType"].ToString();
                    // The combo types fall back to "0" when GetSelectedValue gives null, so their
                    // parameter always carries a value. AutoComplete below has no such fallback.
                    if (ControlType == "DropDownList" || ControlType == "UniqueIDDropDown" || ControlType == "SwilWebcmbEntryNo")
                    {
                        // FindLogicalNode returns null when no node has that name. A node of
                        // another type makes the cast throw InvalidCastException.
                        SwilComboBox cbo = (SwilComboBox)LogicalTreeHelper.FindLogicalNode(tblControls, ("Ctrl" + strSeqVal));
                        paramArray[i] = "@Value" + strSeqVal + "";
                        if (GetSelectedValue(cbo) != null)
                        {
                            valuearray[i] = SwilConvert.ToString(GetSelectedValue(cbo));
                        }
                        else
                        {
                            valuearray[i] = "0";
                        }
                        i++;
                    }
                    else
                    if (ControlType == "SwilCheckBox" || ControlType == "CheckBox")
                    {
                        SwilCheckBox Chkbox = (SwilCheckBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + strSeqVal);
                        paramArray[i] = "@Value" + strSeqVal + "";
                        // IsChecked is a bool?, so an indeterminate checkbox passes null into
                        // SwilConvert.ToString.
                        valuearray[i] = SwilConvert.ToString(Chkbox.IsChecked);
                        i++;
                    }
                    else
                    if (ControlType == "TextBox" || ControlType == "BarcodeTextBox")
                    {
                        SwilTextBox txt = (SwilTextBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + strSeqVal);
                        paramArray[i] = "@Value" + strSeqVal + "";
                        valuearray[i] = SwilConvert.ToString(txt.Text);
                        i++;
                    }
                    else if (ControlType == "EncryptedTextBox")
                    {
                        SwilTextBox txt = (SwilTextBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + strSeqVal);
                        paramArray[i] = "@Value" + strSeqVal + "";
                        // The parameter carries the encrypted form of the text, not the text as
                        // typed.
                        valuearray[i] = SwilConvert.ToString(SystemClass.General.Encrypt(txt.Text));
                        i++;
                    }
                    else
                    if (ControlType == "Calendar")
                    {
                        SwilDatePicker dt = (SwilDatePicker)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + strSeqVal);
                        paramArray[i] = "@Value" + strSeqVal + "";
                        // SelectedDate is a DateTime?, and with no date picked, null goes to
                        // SwilConvert.ToString. The text format comes from that helper.
                        valuearray[i] = SwilConvert.ToString(dt.SelectedDate);
                        i++;
                    }
                    else
                    if (ControlType == "AutoComplete")
                    {
                        txtAutoComplete cbo = (txtAutoComplete)LogicalTreeHelper.FindLogicalNode(tblControls, ("Ctrl" + strSeqVal));
                        paramArray[i] = "@Value" + strSeqVal + "";
                        valuearray[i] = SwilConvert.ToString(GetSelectedValue(cbo));
                        i++;
                    }
                    else
                        if (ControlType == "ProductAutoComplete")
                    {
                        // The product, customer and vendor pickers are WinForms controls inside a
                        // WindowsFormsHost. The host is found by name and its Child is cast to the
                        // picker type.
                        cboProduct cbo = (cboProduct)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, ("Ctrl" + strSeqVal))).Child;
                        paramArray[i] = "@Value" + strSeqVal + "";
                        valuearray[i] = SwilConvert.ToString(cbo.SelectedValue);
                        i++;
                    }
                    else
                        if (ControlType == "CustomerAutoComplete")
                    {
                        cboCustomer cbo = (cboCustomer)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, ("Ctrl" + strSeqVal))).Child;
                        paramArray[i] = "@Value" + strSeqVal + "";
                        valuearray[i] = SwilConvert.ToString(cbo.SelectedValue);
                        i++;

                    }
                    else
                        if (ControlType == "VendorAutoComplete")
                    {
                        cboVendor cbo = (cboVendor)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, ("Ctrl" + strSeqVal))).Child;
                        paramArray[i] = "@Value" + strSeqVal + "";
                        valuearray[i] = SwilConvert.ToString(cbo.SelectedValue);
                        i++;
                    }
                    else if (ControlType == "PictureDialog")
                    {
                        // Dialog buttons keep their result in a property (PictureDefination,
                        // SetFont, strColor, Path or Data), which is turned into a string as it
                        // stands.
                        btnPictureDialog Pic = (btnPictureDialog)LogicalTreeHelper.FindLogicalNode(tblControls, ("Ctrl" + strSeqVal));
                        paramArray[i] = "@Value" + strSeqVal + "";
                        valuearray[i] = SwilConvert.ToString(Pic.PictureDefination);
                        i++;
                    }
                    else if (ControlType == "CaptureImage")
                    {
                        btnCaptureImage Pic = (btnCaptureImage)LogicalTreeHelper.FindLogicalNode(tblControls, ("Ctrl" + strSeqVal));
                        paramArray[i] = "@Value" + strSeqVal + "";
                        valuearray[i] = SwilConvert.ToString(Pic.PictureDefination);
                        i++;
                    }
                    else if (ControlType == "FontDialog")
                    {
                        btnFontDialog fnt = (btnFontDialog)LogicalTreeHelper.FindLogicalNode(tblControls, ("Ctrl" + strSeqVal));
                        paramArray[i] = "@Value" + strSeqVal + "";
                        valuearray[i] = SwilConvert.ToString(fnt.SetFont);
                        i++;
                    }
                    else if (ControlType == "ColorDialog")
                    {
                        btnColorDialog clr = (btnColorDialog)LogicalTreeHelper.FindLogicalNode(tblControls, ("Ctrl" + strSeqVal));
                        paramArray[i] = "@Value" + strSeqVal + "";
                        valuearray[i] = SwilConvert.ToString(clr.strColor);
                        i++;
                    }
                    else if (ControlType == "FolderDialog")
                    {
                        btnFolderDialog fldr = (btnFolderDialog)LogicalTreeHelper.FindLogicalNode(tblControls, ("Ctrl" + strSeqVal));
                        paramArray[i] = "@Value" + strSeqVal + "";
                        valuearray[i] = SwilConvert.ToString(fldr.Path);
                        i++;
                    }
                    else if (ControlType == "FilePathDialog")
                    {
                        btnFilePathDialog file = (btnFilePathDialog)LogicalTreeHelper.FindLogicalNode(tblControls, ("Ctrl" + strSeqVal));
                        paramArray[i] = "@Value" + strSeqVal + "";
                        valuearray[i] = SwilConvert.ToString(file.Path);
                        i++;
                    }
                    else if (ControlType == "FileDataDialog")
                    {
                        btnFileDataDialog fd = (btnFileDataDialog)LogicalTreeHelper.FindLogicalNode(tblControls, ("Ctrl" + strSeqVal));
                        paramArray[i] = "@Value" + strSeqVal + "";
                        valuearray[i] = SwilConvert.ToString(fd.Data);
                        i++;
                    }
                    else if (ControlType == "ExcelFileDataDialog")
                    {
                        btnExcelFileDataDialog fdEx = (btnExcelFileDataDialog)LogicalTreeHelper.FindLogicalNode(tblControls, ("Ctrl" + strSeqVal));
                        paramArray[i] = "@Value" + strSeqVal + "";
                        valuearray[i] = SwilConvert.ToString(fdEx.Data);
                        i++;
                    }
                }
            }
        }
        /// <summary>
        /// Returns one control's value as a string, using the same conversions as the array
        /// version. It has no branches for the picture, capture, font, color, folder, file or Excel
        /// dialogs, nor for Grid; all of these and any unknown type fall through to "".
        /// </summary>
        public string getControlValues(string SeqVal, string ControlType)
        {
            if (ControlType == "DropDownList" || ControlType == "UniqueIDDropDown" || ControlType == "SwilWebcmbEntryNo")
            {
                SwilComboBox cbo = (SwilComboBox)LogicalTreeHelper.FindLogicalNode(tblControls, ("Ctrl" + SeqVal));
                if (GetSelectedValue(cbo) != null)
                {
                    return SwilConvert.ToString(GetSelectedValue(cbo));
                }
                else
                {
                    // An unselected combo reads as "0", matching the parameter version.
                    return "0";
                }


            }
            else
                if (ControlType == "SwilCheckBox" || ControlType == "CheckBox")
            {
                SwilCheckBox Chkbox = (SwilCheckBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + SeqVal);
                return SwilConvert.ToString(Chkbox.IsChecked);
            }
            else
                if (ControlType == "TextBox" || ControlType == "BarcodeTextBox")
            {
                SwilTextBox txt = (SwilTextBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + SeqVal);

                return SwilConvert.ToString(txt.Text);
            }
            else if (ControlType == "EncryptedTextBox")
            {
                SwilTextBox txt = (SwilTextBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + SeqVal);

                return SwilConvert.ToString(SystemClass.General.Encrypt(txt.Text));
            }
            else
                if (ControlType == "Calendar")
            {
                SwilDatePicker dt = (SwilDatePicker)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + SeqVal);
                return SwilConvert.ToString(dt.SelectedDate);
            }
            else
                if (ControlType == "AutoComplete")
            {
                txtAutoComplete cbo = (txtAutoComplete)LogicalTreeHelper.FindLogicalNode(tblControls, ("Ctrl" + SeqVal));
                return SwilConvert.ToString(GetSelectedValue(cbo));
            }
            else
                if (ControlType == "ProductAutoComplete")
            {
                cboProduct cbo = (cboProduct)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, ("Ctrl" + SeqVal))).Child;

                return SwilConvert.ToString(cbo.SelectedValue);
            }
            else
                if (ControlType == "CustomerAutoComplete")
            {
                cboCustomer cbo = (cboCustomer)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, ("Ctrl" + SeqVal))).Child;

                return SwilConvert.ToString(cbo.SelectedValue);
            }
            else
                if (ControlType == "VendorAutoComplete")
            {
                cboVendor cbo = (cboVendor)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, ("Ctrl" + SeqVal))).Child;
                return SwilConvert.ToString(cbo.SelectedValue);
            }




            // Reached only for types with no branch above, e.g. "Grid" or "ColorDialog".
            return "";

        }
        /// <summary>
        /// Only the first non-FKUserID row whose type is Grid is handled; break stops the loop
        /// there, so later grids on the form are not filled by this method. ControlVal is handed to
        /// AddDataToGrid unchanged.
        /// </summary>
        public void SetControlValues()
        {
            foreach (drDynamicFrmDtl drCtrl in dsFormDetails.DynamicFrmDtl.Rows)
            {
                if (drCtrl["AttrLabel"].ToString() != "FKUserID")
                {
                    if (drCtrl.AttrControlType == "Grid")
                    {
                        // AttrSeqNumber goes through SwilConvert.ToString to build the same
                        // "Ctrl<seq>" name used for every control.
                        SwilTrueDbGrid gvGrid = (SwilTrueDbGrid)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + SwilConvert.ToString(drCtrl.AttrSeqNumber));

                        AddDataToGrid(drCtrl, gvGrid, SwilConvert.ToString(drCtrl.ValueSeq), ControlVal);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Copies each control's value into its column of dsMain, one table group at a time. It
        /// returns the caller's nullCount plus one for each required field found empty, so the
        /// count is added to, not replaced. A group is handled when a row's table name differs from
        /// the previous group's. Example: rows with tables A, A, B, A handle A at index 0, skip
        /// index 1, handle B at index 2, and handle A again at index 3.
        /// </summary>
        public int UpdateDataSet(int nullCount)
        {
            // Reset so the first row with a non-empty TableName always starts a new group.
            PrevTableName = "";
            for (int ind = 0; ind < dsFormDetails.DynamicFrmDtl.Rows.Count; ind++)
            {
                CurrTableName = dsFormDetails.DynamicFrmDtl[ind].TableName.ToString();

                // Rows with an empty or null TableName get no collection and are skipped.
                if (PrevTableName != null && CurrTableName != "" && CurrTableName != null)
                {
                    if (CurrTableName != PrevTableName)
                    {
                        // Select gathers every detail row of this table wherever it sits in the
                        // list, so the whole group is written on its first appearance.
                        drTableCollection = dsFormDetails.DynamicFrmDtl.Select("TableName='" + CurrTableName + "'");
                    }
                    else
                    {
                        // Same table as the last group, whose rows were already written, so
                        // nothing is repeated.
                        drTableCollection = null;
                    }
                }
                else
                {
                    drTableCollection = null;
                }
                if (drTableCollection != null)
                {
                    string TableName = "";
                    foreach (DataRow dr in drTableCollection)
                    {
                        TableName = SwilConvert.ToString(dr["TableName"]);


                        if (dr["AttrLabel"].ToString() != "FKUserID")
                        {
                            DataRow dr1 = null;
                            // With a positive SrNo and an SrNo column, the target is the dsMain
                            // row with that SrNo; otherwise the table's first row is written. If
                            // no row matches, dr1 stays null.
                            if (SwilConvert.ToInt64(SrNo) > 0 && dsMain.Tables[CurrTableName].Columns.Contains("SrNo"))
                            {
                                // SrNo values from 1000000 up on the Detail table are looked up in
                                // ReturnDtl instead. For example, SrNo 1000003 selects from
                                // ReturnDtl, while 999999 stays on Detail.
                                if (SwilConvert.ToInt64(SrNo) >= 1000000 && TableName == "Detail")
                                    TableName = "ReturnDtl";

                                DataRow[] CurRow = dsMain.Tables[TableName].Select("SrNo=" + SrNo);
                                if (CurRow.Length > 0)
                                {
                                    dr1 = CurRow[0];
                                }
                            }
                            else
                            {
                                // Rows[0] needs the table to hold at least one row; an empty table
                                // makes it throw IndexOutOfRangeException.
                                dr1 = dsMain.Tables[TableName].Rows[0];
                            }
                            // When AttrChkNull converts to false, an empty value below adds to
                            // nullCount. The value is still written either way.
                            string strSeqVal = dr["AttrSeqNumber"].ToString(); string ControlType = dr["AttrControlType"].ToString(); bool IsNullable = SwilConvert.ToBoolean(dr["AttrChkNull"].ToString());
                            switch (ControlType)
                            {
                                case "DropDownList":
                                case "UniqueIDDropDown":
                                case "SwilWebcmbEntryNo":
                                    SwilComboBox cbo = (SwilComboBox)LogicalTreeHelper.FindLogicalNode(tblControls, ("Ctrl" + strSeqVal));
                                    // A combo with no items is never counted as missing, even when
                                    // it is required.
                                    if (cbo.Items.Count > 0)
                                    {
                                        // GetSelectedValue gives null when nothing is selected.
                                        // The column then gets its default (DBNull where it has
                                        // none), and only the count records that it was missing.
                                        if (GetSelectedValue(cbo) == null && IsNullable == false)
                                            nullCount++;

                                    }
                                    dr1[SwilConvert.ToString(dr["ColumnName"])] = GetSelectedValue(cbo) ?? dr1.Table.Columns[SwilConvert.ToString(dr["ColumnName"])].DefaultValue;
                                    break;
                                case "CheckBox":
                                case "SwilCheckBox":
                                    SwilCheckBox Chkbox = (SwilCheckBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + strSeqVal);
                                    dr1[SwilConvert.ToString(dr["ColumnName"])] = Chkbox.IsChecked;
                                    break;
                                case "TextBox":
                                case "BarcodeTextBox":
                                    SwilTextBox txt = (SwilTextBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + strSeqVal);
                                    // Only an exact "" is counted; a text of spaces is not.
                                    if (txt.Text == "" && IsNullable == false)
                                        nullCount++;
                                    // GetValueByDataType takes the AttrDataType string and the raw
                                    // text and supplies the value stored in the column.
                                    dr1[SwilConvert.ToString(dr["ColumnName"])] = GetValueByDataType(SwilConvert.ToString(dr["AttrDataType"]), txt.Text);
                                    break;
                                case "EncryptedTextBox":
                                    SwilTextBox txtEncrypted = (SwilTextBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + strSeqVal);
                                    // Emptiness is tested on the plain text before encryption. The
                                    // stored value is the encrypted text passed through
                                    // GetValueByDataType.
                                    if (txtEncrypted.Text == "" && IsNullable == false)
                                        nullCount++;
                                    dr1[SwilConvert.ToString(dr["ColumnName"])] = GetValueByDataType(SwilConvert.ToString(dr["AttrDataType"]), SystemClass.General.Encrypt(txtEncrypted.Text));
                                    break;
                                case "Calendar":
                                    SwilDatePicker dt = (SwilDatePicker)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + strSeqVal);
                                    // The date is stored as the text from SwilConvert.ToString,
                                    // not as a DateTime.
                                    dr1[SwilConvert.ToString(dr["ColumnName"])] = SwilConvert.ToString(dt.SelectedDate);
                                    break;
                                case "AutoComplete":
                                    txtAutoComplete txt1 = (txtAutoComplete)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + strSeqVal);
                                    // As with the combos, a missing selection falls back to the
                                    // column's DefaultValue, but it is never counted toward
                                    // nullCount.
                                    dr1[SwilConvert.ToString(dr["ColumnName"])] = GetSelectedValue(txt1) ?? dr1.Table.Columns[SwilConvert.ToString(dr["ColumnName"])].DefaultValue;
                                    break;
                                case "ProductAutoComplete":
                                    cboProduct cbo1 = (cboProduct)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + strSeqVal)).Child;
                                    // The hosted picker's SelectedValue is written directly, with
                                    // no default fallback and no required check.
                                    dr1[SwilConvert.ToString(dr["ColumnName"])] = cbo1.SelectedValue;
                                    break;
                                case "CustomerAutoComplete":
                                    cboCustomer cbo2 = (cboCustomer)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + strSeqVal)).Child;
                                    dr1[SwilConvert.ToString(dr["ColumnName"])] = cbo2.SelectedValue;
                                    break;
                                case "VendorAutoComplete":
                                    cboVendor cbo3 = (cboVendor)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + strSeqVal)).Child;
                                    dr1[SwilConvert.ToString(dr["ColumnName"])] = cbo3.SelectedValue;
                                    break;
                                // Grid rows write nothing to dr1.
                                case "Grid":
                                    string strFillCmbQuery = dr["FillCmbQuery"].ToString();
                                    break;
                                case "PictureDialog":
                                    btnPictureDialog Pic = (btnPictureDialog)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + strSeqVal);
                                    // Dialog values are assigned as their property values stand,
                                    // so the column must accept that value type.
                                    dr1[SwilConvert.ToString(dr["ColumnName"])] = Pic.PictureDefination;
                                    break;
                                case "CaptureImage":
                                    btnCaptureImage CapPic = (btnCaptureImage)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + strSeqVal);
                                    dr1[SwilConvert.ToString(dr["ColumnName"])] = CapPic.PictureDefination;
                                    break;
                                case "FontDialog":
                                    btnFontDialog fnt = (btnFontDialog)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + strSeqVal);
                                    dr1[SwilConvert.ToString(dr["ColumnName"])] = fnt.SetFont;
                                    break;
                                case "ColorDialog":
                                    btnColorDialog clr = (btnColorDialog)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + strSeqVal);
                                    dr1[SwilConvert.ToString(dr["ColumnName"])] = clr.strColor;
                                    break;
                                case "FolderDialog":
                                    btnFolderDialog fldr = (btnFolderDialog)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + strSeqVal);
                                    dr1[SwilConvert.ToString(dr["ColumnName"])] = fldr.Path;
                                    break;
                                case "FilePathDialog":
                                    btnFilePathDialog file = (btnFilePathDialog)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + strSeqVal);
                                    dr1[SwilConvert.ToString(dr["ColumnName"])] = file.Path;
                                    break;
                                case "FileDataDialog":
                                    btnFileDataDialog fd = (btnFileDataDialog)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + strSeqVal);
                                    dr1[SwilConvert.ToString(dr["ColumnName"])] = fd.Data;
                                    break;
                                case "ExcelFileDataDialog":
                                    btnExcelFileDataDialog fdEx = (btnExcelFileDataDialog)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + strSeqVal);
                                    dr1[SwilConvert.ToString(dr["ColumnName"])] = fdEx.Data;
                                    break;
                                // Any other control type leaves its column unchanged.
                                default:
                                    break;
                            }
                        }
                    }
                    // Records the group just written. This equals CurrTableName, since every row
                    // in the collection was selected by that name.
                    PrevTableName = drTableCollection[0]["TableName"].ToString();
                }
            }
            return nullCount;
        }
        /// <summary>
        /// Returns SelectedValue unless the combo is non-null, bound, has a selection and still
        /// reports a null SelectedValue. Only in that case does it find the combo's detail row and
        /// read the AttrDataValField column of the row at SelectedIndex. A null Cmb gives null; a
        /// missing detail row, empty field name or absent column gives the null SelectedValue.
        /// </summary>
        public object GetSelectedValue(BrironexControlsWPF.BrironexComboBox Cmb) // SelectedValue can be null on a bound list, so the value is read from the data source
        {
            if (Cmb != null && Cmb.SelectedValue == null && Cmb.ItemsSource != null && Cmb.SelectedIndex != -1)
            {
                // The number that GetNumber takes from the combo's Name is matched against
                // AttrSeqNumber, tying a "Ctrl<seq>" control back to its detail row.
                string seqNumber = SystemClass.General.GetNumber(Cmb.Name).ToString();
                drDynamicFrmDtl[] drValue = dsFormDetails.DynamicFrmDtl.GetSelectedRows("AttrSeqNumber='" + seqNumber + "'");
                if (drValue.Length > 0)
                {
                    string DataValueField = SwilConvert.ToString(drValue[0]["AttrDataValField"]);
                    // ItemsSource must be a DataView here; any other bound type makes this cast
                    // throw InvalidCastException.
                    DataView dv = (DataView)Cmb.ItemsSource;

                    if (DataValueField != "" && dv.Table.Columns.Contains(DataValueField))
                    {
                        // SelectedIndex indexes dv.Table.Rows, which is the table's own row order
                        // rather than the view's rows.
                        return dv.Table.Rows[Cmb.SelectedIndex][DataValueField];
                    }
                    else
                    {
                        return Cmb.SelectedValue;
                    }
                }
                else
                {
                    return Cmb.SelectedValue;
                }
            }
            else
            {
                return Cmb != null ? Cmb.SelectedValue : null;
            }
        }

        public void DeleteData(bool CallServiceMethod = true)
        {
            string sqlQuery = "";
            // intLen stays 0 when DataSetHasValue is false, so no @pvalue pairs are built.
            int intLen = 0;
            if (DataSetHasValue(dsFormDetails))
            {
                intLen = dsFormDetails.DynamicFrmDtl.Rows.Count;
            }
            if (ID.ToString() == "1")
            {
                // With no detail rows the query and service steps are skipped, but the form is
                // still cleared and refreshed below.
                if (dsFormDetails.DynamicFrmDtl.Rows.Count > 0)
                {
                    // AddExtraParams receives the delete query, true, and the current getIDValue
                    // and getIDText, and its result is the SQL sent below.
                    sqlQuery = AddExtraParams(dsFormDetails.DynamicFrmTrn[0].DeleteQuery, true, getIDValue, getIDText);
                    // The arrays have one slot more than intLen, so the last pair is always null.
                    // Pairs whose PtControlSeq entry is null also stay null, leaving gaps at those
                    // indexes. PtControlSeq and PtPVal need at least intLen entries.
                    string[] paramArray = new string[intLen + 1];
                    string[] valuearray = new string[intLen + 1];
                    for (int i = 0; i < intLen; i++)
                    {
                        if (PtControlSeq[i] != null)
                        {
                            paramArray[i] = "@pvalue" + (PtControlSeq[i]).ToString() + "";
                            if (PtPVal[i] != null)
                            {
                                // A null PtPVal is sent as "" rather than null.
                                valuearray[i] = PtPVal[i];
                            }
                            else
                            {
                                valuearray[i] = "";
                            }
                        }
                    }
                    // The delete query runs before the service reference checks below, so any
                    // reference message there comes after this query has executed.
                    wsObjfrm.GetDataSetByQuery(sqlQuery, paramArray, valuearray);
                    if (CallServiceMethod && (dsFormDetails.DynamicFrmDtl[0].ServiceName != "" && dsFormDetails.DynamicFrmDtl[0].ServiceName != "0"))
                    {
                        // IsSubclassOf is false when objwsBase is exactly wsMaster or wsTran, so
                        // only derived service types take these branches.
                        if (objwsBase.GetType().IsSubclassOf(typeof(wsMaster)))
                        {
                            string strRefReturnVal = ((wsTrekkerWinServices.wsMaster)objwsBase).wsCheckReferences();
                            // A non-empty reply is shown as a message and the method returns,
                            // which skips wsDeleteData as well as the clearing and refresh below.
                            if (strRefReturnVal != "")
                            {
                                SystemClass.MessageClass.Show("Reference", strRefReturnVal, "");
                                return;
                            }
                            else
                            {
                                ((wsTrekkerWinServices.wsMaster)objwsBase).wsDeleteData();
                            }
                        }
                        else if (objwsBase.GetType().IsSubclassOf(typeof(wsTrekkerWinServices.wsTran)))
                        {
                            // When a parent grid, current row and key field are present, the
                            // grid's key replaces FKSeriesID and nUID. Without them, both keep
                            // their earlier values.
                            if (gvParentgrid != null)
                            {
                                if (gvParentgrid.CurrentRow != null)
                                {
                                    if (SwilConvert.ToString(gvParentgrid.DataKeyField) != "")
                                    {
                                        string strRecordKey = gvParentgrid.Columns[gvParentgrid.DataKeyField].GetCellText(gvParentgrid.CurrentRow).ToString();
                                        if (strRecordKey != "" && strRecordKey != "0")
                                        {
                                            // The key is split by position: for a 24-character
                                            // key, characters 0–11 go to FKSeriesID and 12–23 to
                                            // nUID. A key shorter than 24 characters makes
                                            // Substring throw ArgumentOutOfRangeException.
                                            FKSeriesID = SwilConvert.ToInt64(strRecordKey.Substring(0, 12));
                                            nUID = SwilConvert.ToInt64(strRecordKey.Substring(12, 12));
                                        }
                                        else
                                        {
                                            FKSeriesID = 0;
                                            nUID = 0;
                                        }
                                    }
                                }
                            }
                            string strRefReturnVal = "";
                            // A true result means references block the delete, and strRefReturnVal
                            // may then carry the text to show.
                            bool Retval = ((wsTran)objwsBase).wsCheckReferences(FKSeriesID, nUID, ref strRefReturnVal);
                            if (Retval == false)
                            {
                                // DATE_MODIFIED from the first row of dsMain's first table is
                                // passed as text along with the keys. A result of 0 or -1 shows a
                                // message; any other result passes silently.
                                long deleteResult = ((wsTrekkerWinServices.wsTran)objwsBase).wsDeleteData(FKSeriesID, nUID, objwsBase.dsMain.Tables[0].Rows[0]["DATE_MODIFIED"].ToString());
                                if (deleteResult == 0)
                                {
                                    SystemClass.MessageClass.Show("ProbDeleteData");
                                }
                                else if (deleteResult == -1)
                                {
                                    SystemClass.MessageClass.Show("AlreadyUpd");
                                }
                            }
                            else
                            {
                                if (strRefReturnVal != "")
                                {
                                    SystemClass.MessageClass.Show(strRefReturnVal);
                                }
                            }

                        }
                    }
                }
                // Unlike the master reference check, the transaction branch never returns early,
                // so every path that gets this far clears the controls.
                clearcontrols();
                if (IsFrmTranSaction || IsFrmMaster)
                {
                    // A non-blank recid refreshes the grid by nUID, which may have just been set
                    // from the parent key; a blank recid is passed on as it is.
                    if (recid.Trim().Length > 0) { GridView(nUID.ToString(), getIDText); }
                    else
                    { GridView(recid, getIDText); }
                }
                else
                {
                    // Other forms return to a new-record state. Because ID becomes "0", a second
                    // DeleteData call shows RecordToDel until ID is "1" again.
                    if (dsMain != null) { dsMain.Clear(); }
                    ID = "0";
                    SrNo = "0";
                    getIDValue = "0";
                    getIDText = "0";
                    recid = "0";
                    GridView(getIDValue, getIDText);
                    // Runs after the keys are zeroed, so the controls reload for record "0".
                    // SetControlValues then refills the first grid after objDynamicDetail has been
                    // cleared.
                    GetControlValues("0", "0", true);
                    objDynamicDetail = null;
                    SetControlValues();
                }

            }
            else
            {
                SystemClass.MessageClass.Show("RecordToDel");
            }
        }

    }
}
