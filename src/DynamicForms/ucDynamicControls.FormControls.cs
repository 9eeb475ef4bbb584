/*
 * Loads a dynamic form's definition and builds its layout grid, fills the generated controls from
 * a service dataset, and clears them again. GenerateControls takes the definition, hides
 * attributes the current user has no rights to, and then SetControlsInform adds grid rows and
 * columns, sets up the service object and creates each control. GetDataByWsUniqueGet walks the
 * same definition rows and finds each control by the name "Ctrl" plus its attribute sequence
 * number. It writes the matching data-row value into that control and records the value in the
 * PPvalue, PtPVal and PtControlSeq arrays. clearcontrols walks those rows again to reset every
 * control and sets ID back to "0".
 */
using DynamicForms.CustomControls;
using BrironexControlsWPF;
using BrironexDataControls.DataSets;
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Trekker07.Custom_Controls;
using wsTrekkerWinServices;
using DataTable = System.Data.DataTable;

namespace DynamicForms
{
    /// <summary>
    /// Interaction logic for ucDynamicControls.xaml
    /// </summary>
    public partial class ucDynamicControls
    {
        /// <summary>
        /// Fills every generated control from dsServiceData, one definition row at a time. The
        /// definition row's TableName and AttrColumn choose which table and column feed the
        /// control. Rows labelled FKUserID and rows with an empty TableName are skipped, so their
        /// slots in the value arrays stay null. This method can add rows to the caller's dataset as
        /// it goes.
        /// </summary>
        public void GetDataByWsUniqueGet(DataSet dsServiceData)
        {
            // The three arrays are reallocated on every call, so values from an earlier load are
            // dropped, and they are indexed by definition row position i, not by sequence number.
            PPvalue = new string[dsFormDetails.DynamicFrmDtl.Rows.Count];
            PtPVal = new string[dsFormDetails.DynamicFrmDtl.Rows.Count];
            PtControlSeq = new string[dsFormDetails.DynamicFrmDtl.Rows.Count];

            for (var i = 0; i < dsFormDetails.DynamicFrmDtl.Rows.Count; i++)
            {
                // FKUserID is never shown as a control; the user id is written into the data row
                // directly when a blank record is created below.
                if (dsFormDetails.DynamicFrmDtl[i].AttrLabel != "FKUserID")
                {
                    BrironexDataControls.DataSets.drDynamicFrmDtl drFormDtl = dsFormDetails.DynamicFrmDtl[i];
                    var controlNo = drFormDtl.AttrSeqNumber.ToString();
                    var controlType = drFormDtl.AttrControlType;
                    var attrName = drFormDtl.AttrColumn;
                    var attrTextField = drFormDtl.AttrDataTxtField; //on IsID Fields
                    var isPassWordField = drFormDtl.IsPassword;
                    var tableName = drFormDtl.TableName;
                    var AutoPostbck = drFormDtl.AttrAutoPostbck;
                    // get values by the Table name.
                    if (tableName != "")
                    {
                        // An empty table still gets one new row, so the controls are filled from a
                        // blank record. FKUserID and FKLocationID are pre-filled from the system
                        // defaults when those columns exist.
                        if (dsServiceData.Tables[tableName].Rows.Count == 0)
                        {
                            DataRow dr = dsServiceData.Tables[tableName].NewRow();
                            dsServiceData.Tables[tableName].Rows.Add(dr);
                            if (dsServiceData.Tables[tableName].Columns.Contains("FKUserID"))
                                dr["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                            if (dsServiceData.Tables[tableName].Columns.Contains("FKLocationID"))
                                dr["FKLocationID"] = SystemClass.General.objSystemDef.UserDefLocationID;
                        }

                        // In the normal case each table row is applied in turn, so for a table of
                        // 3 rows the control ends up holding row index 2's value and PPvalue[i]
                        // holds the same.
                        for (var n = 0; n < dsServiceData.Tables[tableName].Rows.Count; n++)
                        {
                            // When the table lacks the attribute's column, the control is left
                            // untouched and its recorded value is the empty string instead.
                            if (tableName != null && tableName != "" && dsServiceData.Tables[tableName].Columns.Contains(attrName))
                            {
                                DataRow ctlDr = null;
                                // SrNo is converted to a number, so an empty or non-numeric SrNo
                                // counts as 0 and falls through to the row-by-row case. The table
                                // must also have an SrNo column.
                                if (GeneralClass.BrironexConvert.ToInt64(SrNo) > 0 && dsServiceData.Tables[tableName].Columns.Contains("SrNo"))// for If Add To Grid Functions are Called
                                {
                                    // Serial numbers of 1000000 or more taken from the Detail
                                    // table are read from ReturnDtl instead. For example, SrNo
                                    // 1000003 uses ReturnDtl and SrNo 5 uses Detail. The changed
                                    // tableName remains for the rest of this definition row's
                                    // passes.
                                    if (GeneralClass.BrironexConvert.ToInt64(SrNo)>=1000000 && tableName=="Detail")
                                    {
                                        tableName="ReturnDtl";
                                    }
                                    // The filter is built as text, for example "SrNo=7", and only
                                    // the first matching row is used.
                                    var dr1 = dsServiceData.Tables[tableName].Select("SrNo=" + SrNo);
                                    if (dr1.Length > 0)
                                        ctlDr = dr1[0];
                                    else
                                    {
                                        // The row added carries the SrNo, so the later passes find it.
                                        DataRow dr = dsServiceData.Tables[tableName].NewRow();
                                        dr["SrNo"] = GeneralClass.BrironexConvert.ToInt64(SrNo);
                                        dsServiceData.Tables[tableName].Rows.Add(dr);
                                        // The new row is appended, so the last index is the row
                                        // just added.
                                        ctlDr = dsServiceData.Tables[tableName].Rows[dsServiceData.Tables[tableName].Rows.Count - 1];
                                    }
                                }
                                else // for Initial Functions on Get and Insert Functions
                                {
                                    // Uses row n of the table, so the control follows the loop
                                    // order.
                                    ctlDr = dsServiceData.Tables[tableName].Rows[n];
                                }
                                // The control type is compared in upper case, so the stored casing
                                // does not matter here. Types not listed leave the control alone,
                                // but PtPVal and PtControlSeq are still set below.
                                switch (controlType.ToUpper())
                                {
                                    case "UNIQUEIDDROPDOWN":
                                        // The unique-ID combo is filled from the service object's
                                        // main dataset, cast to the purchase dataset, using nUID
                                        // before its value is selected.
                                        CustomControls.cboUniqueID udll = (CustomControls.cboUniqueID)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                        var dsPurchaseMain = (BrironexDataControls.DataSets.dsPurchase)objwsBase.dsMain;
                                        udll.SetDropDown(dsPurchaseMain, 0, nUID);
                                        string ValSeqPostBack = dsFormDetails.DynamicFrmDtl[i].ValueSeq;
                                        SetSelectedValueOfCtrl(attrName, i, ctlDr, udll, ValSeqPostBack);
                                        break;

                                    // Plain drop-down lists go straight to SetSelectedValueOfCtrl,
                                    // which also handles dependent combos when ValueSeq names a
                                    // parent control.
                                    case "DROPDOWNLIST":
                                        BrironexComboBox ddl = (BrironexComboBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                        string ValSeqPb = dsFormDetails.DynamicFrmDtl[i].ValueSeq;
                                        SetSelectedValueOfCtrl(attrName, i, ctlDr, ddl, ValSeqPb);
                                        break;

                                    case "SWILWEBCMBENTRYNO":
                                        // The entry-number combo is filled with empty filters and
                                        // the current Tranalias before its selection is set.
                                        CustomControls.cboSeries cmbEntryNo = (CustomControls.cboSeries)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                        string ValSeqPb4 = dsFormDetails.DynamicFrmDtl[i].ValueSeq;
                                        cmbEntryNo.SetDropDown("", "", 0, "", 0, Tranalias);
                                        SetSelectedValueOfCtrl(attrName, i, ctlDr, cmbEntryNo, ValSeqPb4);
                                        break;

                                    case "CHECKBOX":
                                    case "SWILCHECKBOX":

                                        var checkbox = (BrironexCheckBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                        // The cell text is converted to a boolean for the tick
                                        // state, while PPvalue keeps the raw cell text.
                                        checkbox.IsChecked = GeneralClass.BrironexConvert.ToBoolean(ctlDr[attrName].ToString());
                                        PPvalue[i] = ctlDr[attrName].ToString();
                                        break;

                                    case "GRID":
                                        // Grids are filled by AddDataToGrid from the definition
                                        // row and ControlVal rather than from ctlDr, and no value
                                        // is recorded for them.
                                        var gridview = (BrironexTrueDbGrid)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                        AddDataToGrid(dsFormDetails.DynamicFrmDtl[i], gridview, dsFormDetails.DynamicFrmDtl[i].ValueSeq, ControlVal);
                                        break;

                                    case "TEXTBOX":
                                    case "BARCODETEXTBOX":
                                        var txt = (BrironexTextBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                        // The previous text is captured first so that a
                                        // value-changed event fires only on a real change.
                                        string oldText = GeneralClass.BrironexConvert.ToString(txt.Text);
                                        txt.Text = (ctlDr[attrName].ToString());
                                        // A non-blank Expression wins over the data value. The
                                        // evaluated result replaces the text just loaded, but
                                        // PPvalue still records the cell value.
                                        if (txt.Expression.Trim().Length > 0)
                                            txt.Text = GetEvaluatedValue(txt.Expression);

                                        // ValueChangeClick runs only when AttrAutoPostbck is set
                                        // and the text differs from what the box showed before.
                                        // Reloading "5" over "5" raises nothing.
                                        if (oldText != txt.Text && AutoPostbck == true)
                                            ValueChangeClick(txt);
                                        PPvalue[i] = ctlDr[attrName].ToString();
                                        break;

                                    case "ENCRYPTEDTEXTBOX":
                                        var txtenc = (BrironexTextBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                        string oldEncText = GeneralClass.BrironexConvert.ToString(txtenc.Text);
                                        // Stored values are decrypted before display, and PPvalue
                                        // below holds the decrypted cell value as well.
                                        txtenc.Text = (SystemClass.General.Decrypt(ctlDr[attrName].ToString()));
                                        if (txtenc.Expression.Trim().Length > 0)
                                        {
                                            // With an expression, the evaluated result is
                                            // decrypted and ValueChangeClick is raised whatever
                                            // the AttrAutoPostbck setting.
                                            txtenc.Text = SystemClass.General.Decrypt(GetEvaluatedValue(txtenc.Expression));
                                            ValueChangeClick(txtenc);
                                        }

                                        if (oldEncText != txtenc.Text && AutoPostbck == true)
                                            ValueChangeClick(txtenc);
                                        PPvalue[i] = SystemClass.General.Decrypt(ctlDr[attrName].ToString());
                                        break;

                                    case "CALENDAR":
                                        var oldDate = "";
                                        var c1Date = (BrironexDatePicker)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                        // The old date is formatted the same way as the comparison
                                        // below, so both sides are compared as strings. A
                                        // non-nullable picker is normalised through ToDateTime
                                        // first.
                                        if (c1Date.AllowNull)
                                            oldDate = GeneralClass.BrironexConvert.ToString(c1Date.SelectedDate);
                                        else
                                            oldDate = GeneralClass.BrironexConvert.ToString(GeneralClass.BrironexConvert.ToDateTime(c1Date.SelectedDate));

                                        // Only a nullable picker can be blanked: an empty cell
                                        // clears it, and any other value is parsed as a date.
                                        if (c1Date.AllowNull)
                                        {
                                            if (GeneralClass.BrironexConvert.ToString(ctlDr[attrName]).Length == 0)
                                                c1Date.SelectedDate = null;
                                            else
                                                c1Date.SelectedDate = GeneralClass.BrironexConvert.ToDateTime(ctlDr[attrName].ToString());
                                        }
                                        else
                                        {
                                            c1Date.SelectedDate = GeneralClass.BrironexConvert.ToDateTime(ctlDr[attrName].ToString());
                                        }

                                        // Change detection compares the formatted dates before and
                                        // after and needs AttrAutoPostbck, as with text boxes. No
                                        // PPvalue entry is written for calendars.
                                        if (oldDate != GeneralClass.BrironexConvert.ToString(c1Date.SelectedDate) && AutoPostbck == true)
                                            ValueChangeClick(c1Date);
                                        break;
                                    case "AUTOCOMPLETE":
                                        var autoCombo = (CustomControls.txtAutoComplete)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                        // When the attribute has an IDQuery, the query's single
                                        // result replaces both the ID value and the ID text. An
                                        // empty result falls back to getIDValue and getIDText, the
                                        // same pair used when there is no query.
                                        if (drFormDtl.IDQuery != "")
                                        {
                                            var paramname = new string[0];
                                            var paramvalue = new object[0];

                                            var _query = drFormDtl.IDQuery;

                                            // Extra parameters are merged into the query text
                                            // before it runs, so the parameter arrays passed with
                                            // it stay empty.
                                            _query = AddExtraParams(_query, true, getIDValue, getIDText);

                                            var result = GeneralClass.BrironexConvert.ToString(wsObjfrm.ExecuteClientQueryReturnObject(_query, paramname, paramvalue));
                                            if (result != "")
                                            {
                                                autoCombo.IDValue = result;
                                                autoCombo.IDText = result;
                                            }
                                            else
                                            {
                                                autoCombo.IDValue = getIDValue;
                                                autoCombo.IDText = getIDText;
                                            }
                                        }
                                        else
                                        {
                                            autoCombo.IDValue = getIDValue;
                                            autoCombo.IDText = getIDText;
                                        }

                                        // The drop-down is filled before SelectedValue is
                                        // assigned, so the stored value can be matched against
                                        // loaded items.
                                        autoCombo.SetDropDown();
                                        string autoComboValue = ctlDr[attrName].ToString();
                                        autoCombo.SelectedValue = autoComboValue;
                                        autoCombo.SetSelectedValueOnValueChange(autoComboValue);
                                        break;
                                    case "PRODUCTAUTOCOMPLETE":
                                        {
                                            // Product, customer and vendor pickers are hosted
                                            // controls: the node named Ctrl plus the sequence is
                                            // the host, and the picker is its Child.
                                            cboProduct cboprd = ((cboProduct)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo)).Child);
                                            // The product list is seeded with the text-field
                                            // value, while the selection uses the ID column and
                                            // the display text is set last.
                                            cboprd.SetDropDown(ctlDr[attrTextField].ToString());
                                            string cboprdValue = ctlDr[attrName].ToString();
                                            cboprd.SelectedValue = cboprdValue;
                                            cboprd.SetSelectedValueOnValueChange(cboprdValue);
                                            cboprd.Text = ctlDr[attrTextField].ToString();
                                            break;
                                        }

                                    case "CUSTOMERAUTOCOMPLETE":
                                        {
                                            cboCustomer cbocust = (cboCustomer)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo)).Child;
                                            // Unlike product and vendor, the customer list is
                                            // seeded with the ID column value, not the text field.
                                            cbocust.SetDropDown(ctlDr[attrName].ToString());
                                            string cbocustValue = ctlDr[attrName].ToString();
                                            cbocust.SelectedValue = cbocustValue;
                                            cbocust.SetSelectedValueOnValueChange(cbocustValue);
                                            cbocust.Text = ctlDr[attrTextField].ToString();
                                            break;
                                        }

                                    case "VENDORAUTOCOMPLETE":
                                        {
                                            cboVendor cboven = (cboVendor)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo)).Child;
                                            cboven.SetDropDown(ctlDr[attrTextField].ToString());
                                            string cbovenValue = ctlDr[attrName].ToString();
                                            cboven.SelectedValue = cbovenValue;
                                            cboven.SetSelectedValueOnValueChange(cbovenValue);
                                            cboven.Text = ctlDr[attrTextField].ToString();
                                            break;
                                        }

                                    // The file, folder, picture, font and colour controls receive
                                    // the raw cell text through their own property, and PPvalue
                                    // records the same text.
                                    case "PICTUREDIALOG":
                                        var PicDiag = (CustomControls.btnPictureDialog)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                        PicDiag.PictureDefination = ctlDr[attrName].ToString();
                                        PPvalue[i] = ctlDr[attrName].ToString();
                                        break;

                                    case "CAPTUREIMAGE":
                                        var ImgCap = (CustomControls.btnCaptureImage)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                        ImgCap.PictureDefination = ctlDr[attrName].ToString();
                                        PPvalue[i] = ctlDr[attrName].ToString();
                                        break;

                                    case "FONTDIALOG":
                                        var FntDiag = (CustomControls.btnFontDialog)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                        FntDiag.SetFont = GeneralClass.BrironexConvert.ToString(ctlDr[attrName]);
                                        PPvalue[i] = ctlDr[attrName].ToString();
                                        break;

                                    case "COLORDIALOG":
                                        var ClrDiag = (CustomControls.btnColorDialog)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                        ClrDiag.strColor = GeneralClass.BrironexConvert.ToString(ctlDr[attrName]);
                                        PPvalue[i] = ctlDr[attrName].ToString();
                                        break;

                                    case "FOLDERDIALOG":
                                        var FolderDiag = (CustomControls.btnFolderDialog)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                        FolderDiag.Path = GeneralClass.BrironexConvert.ToString(ctlDr[attrName]);
                                        PPvalue[i] = ctlDr[attrName].ToString();
                                        break;

                                    case "FILEPATHDIALOG":
                                        var filePath = (CustomControls.btnFilePathDialog)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                        filePath.Path = GeneralClass.BrironexConvert.ToString(ctlDr[attrName]);
                                        PPvalue[i] = ctlDr[attrName].ToString();
                                        break;

                                    case "FILEDATADIALOG":
                                        var filedata = (CustomControls.btnFileDataDialog)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                        filedata.Data = GeneralClass.BrironexConvert.ToString(ctlDr[attrName]);
                                        PPvalue[i] = ctlDr[attrName].ToString();
                                        break;

                                    case "EXCELFILEDATADIALOG":
                                        var excelFiledata = (CustomControls.btnExcelFileDataDialog)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                        excelFiledata.Data = GeneralClass.BrironexConvert.ToString(ctlDr[attrName]);
                                        PPvalue[i] = ctlDr[attrName].ToString();
                                        break;
                                }
                                // PtPVal copies whatever PPvalue holds at this point, which stays
                                // null for types that never set it, such as calendar, grid and
                                // autocomplete.
                                PtPVal[i] = PPvalue[i];
                                PtControlSeq[i] = controlNo; // attrSequence
                            }
                            else
                            {
                                // A missing column records an empty value without touching the
                                // control or PtControlSeq.
                                PPvalue[i] = "";
                            }
                        }
                    }//If it has TableName then data binding means table name is not empty means
                }
            }
        }

        /// <summary>
        /// Sets the selection of a combo from drUpdate and records the chosen value in
        /// PPvalue[ControlCount]. It returns the last combo it touched. A combo with no items gets
        /// no selection and an empty recorded value.
        /// </summary>
        private System.Windows.Controls.Control SetSelectedValueOfCtrl(string AttrColumn, int ControlCount, DataRow drUpdate, System.Windows.Controls.Control ddlControl, string ValSeqPostBack)
        {
            // A ValueSeq other than "" or "0" names a parent control. In that case the dependent
            // combos are set from their own columns, not from AttrColumn.
            if (ValSeqPostBack != "" && ValSeqPostBack != "0")
            {
                // The parent is found by the same name scheme. Its value-changed handler runs
                // before any dependent is assigned.
                ddlControl = (BrironexComboBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + ValSeqPostBack);
                ValueChangeClick(ddlControl);
                // Every definition row whose ValueSeq equals this one is a dependent. For example,
                // with ValueSeq "4", a row with sequence 7 and column Colour sets Ctrl7 to
                // drUpdate["Colour"].
                var rowSelected = dsFormDetails.DynamicFrmDtl.GetSelectedRows("ValueSeq='" + ValSeqPostBack + "'");
                foreach (DataRow row in rowSelected)
                {
                    ddlControl = (BrironexComboBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + row["AttrSeqNumber"].ToString());
                    string colval = GeneralClass.BrironexConvert.ToString(drUpdate[GeneralClass.BrironexConvert.ToString(row["AttrColumn"])]);
                    // A dependent whose list is still empty is skipped and records "".
                    if (((BrironexComboBox)ddlControl).Items.Count > 0)
                    {
                        ((BrironexComboBox)ddlControl).SelectedValue = colval;
                        ((BrironexComboBox)ddlControl).SetSelectedValueOnValueChange(colval);
                        // All dependents write to the same PPvalue slot, so the last one processed
                        // decides the recorded value.
                        PPvalue[ControlCount] = colval;
                    }
                    else
                    {
                        PPvalue[ControlCount] = "";
                    }
                }
            }
            else if (((BrironexComboBox)ddlControl).Items.Count > 0)
            {
                // Without a parent, the value comes from the attribute's own column in drUpdate.
                string colval = drUpdate[AttrColumn].ToString();
                ((BrironexComboBox)ddlControl).SelectedValue = colval;
                ((BrironexComboBox)ddlControl).SetSelectedValueOnValueChange(colval);
                PPvalue[ControlCount] = colval;
            }
            else
            {
                PPvalue[ControlCount] = "";
            }
            // The returned control is the parent's last dependent when ValueSeq is set, otherwise
            // the control passed in.
            return ddlControl;
        }

        /// <summary>
        /// Resets every generated control to its empty state when the form is not
        /// transaction-driven, and always resets ID to "0".
        /// </summary>
        public void clearcontrols()
        {
            // Transaction forms keep their control values, and only ID is reset.
            if (!IsFrmTranSaction)
            {
                for (int b = 0; b < dsFormDetails.DynamicFrmDtl.Rows.Count; b++)
                {
                    BrironexDataControls.DataSets.drDynamicFrmDtl r = dsFormDetails.DynamicFrmDtl[b];

                    if (r.AttrLabel != "FKUserID")
                    {
                        var controlNo = r.AttrSeqNumber.ToString();
                        var controlType = r.AttrControlType;
                        // ReSharper disable once UnusedVariable
                        var isPassWordField = GeneralClass.BrironexConvert.ToBoolean(r.IsPassword);

                        // Control types are matched here with their exact stored casing, unlike
                        // the upper-case match used when loading.
                        switch (controlType)
                        {
                            case "DropDownList":
                            case "UniqueIDDropDown":
                                var ddlControl1 = (BrironexComboBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                ddlControl1.SelectedIndex = -1;
                                ddlControl1.Text = "";
                                break;
                            case "SwilWebcmbEntryNo":
                                var ddlControl2 = (BrironexComboBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                ddlControl2.SelectedIndex = -1;
                                ddlControl2.Text = "";
                                break;
                            case "CheckBox":
                            case "SwilCheckBox":
                                var checkbox = (BrironexCheckBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                checkbox.IsChecked = false;
                                break;

                            case "TextBox":
                            case "BarcodeTextBox":
                                var txt = (BrironexTextBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                txt.Text = "";
                                break;

                            case "EncryptedTextBox":
                                var txt1 = (BrironexTextBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                txt1.Text = "";
                                break;

                            case "Calendar":
                                var c1Date = (BrironexDatePicker)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                // A non-nullable date picker cannot be blank, so it is reset to
                                // the current date and time instead.
                                if (c1Date.AllowNull)
                                    c1Date.SelectedDate = null;
                                else
                                    c1Date.SelectedDate = DateTime.Now;
                                break;

                            case "AutoComplete":
                                var acCmbBx = (CustomControls.txtAutoComplete)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                acCmbBx.SelectedIndex = -1;
                                acCmbBx.Text = "";
                                break;

                            case "ProductAutoComplete":
                                Trekker07.Custom_Controls.cboProduct cboprd = ((Trekker07.Custom_Controls.cboProduct)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo)).Child);
                                cboprd.SelectedIndex = -1;
                                cboprd.Text = "";
                                break;
                            case "CustomerAutoComplete":
                                Trekker07.Custom_Controls.cboCustomer cbocust = ((Trekker07.Custom_Controls.cboCustomer)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo)).Child);
                                cbocust.SelectedIndex = -1;
                                cbocust.Text = "";
                                break;

                            case "VendorAutoComplete":
                                Trekker07.Custom_Controls.cboVendor cboven = ((Trekker07.Custom_Controls.cboVendor)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo)).Child);
                                cboven.SelectedIndex = -1;
                                cboven.Text = "";
                                break;

                            case "PictureDialog":
                                var PicDiag = (CustomControls.btnPictureDialog)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                PicDiag.Content = "..";
                                break;

                            case "CaptureImage":
                                var ImgCap = (CustomControls.btnCaptureImage)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                ImgCap.Content = "...";
                                break;

                            case "FontDialog":
                                CustomControls.btnFontDialog FntDiag = (CustomControls.btnFontDialog)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                break;

                            case "ColorDialog":
                                CustomControls.btnColorDialog ClrDiag = (CustomControls.btnColorDialog)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);
                                break;

                            case "Grid":
                                var dg = (BrironexTrueDbGrid)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + controlNo);

                                // A grid that was never bound is left alone; otherwise its
                                // underlying table is emptied in place.
                                if (dg.ItemsSource != null)
                                {
                                    ((DataView)dg.ItemsSource).Table.Clear();
                                    DataTable dt = ((DataView)dg.ItemsSource).Table;
                                    // Resetting the SrNo seed to 1 makes rows added after the
                                    // clear number from 1 again.
                                    if (dt.Columns.Contains("SrNo"))
                                        dt.Columns["SrNo"].AutoIncrementSeed = 1;
                                }

                                break;
                        }
                    }
                }
            }

            // Runs in both branches, so the next save is treated as a new record.
            ID = "0";
        }

        /// <summary>
        /// Lets the control grid scroll in both directions as needed, and stretches it to fill its
        /// container only when rbnBaseHeight is non-zero.
        /// </summary>
        private void CreateBaseControls()
        {
            ScrollViewer.SetVerticalScrollBarVisibility(tblControls, ScrollBarVisibility.Auto);
            ScrollViewer.SetHorizontalScrollBarVisibility(tblControls, ScrollBarVisibility.Auto);
            ScrollViewer.SetCanContentScroll(tblControls, true);
            if (rbnBaseHeight != 0)
            {
                tblControls.HorizontalAlignment = HorizontalAlignment.Stretch;
                tblControls.VerticalAlignment = VerticalAlignment.Stretch;
            }
        }

        /// <summary>
        /// Builds the whole form: the definition is requested first, then checked, then user rights
        /// are applied, controls created and sizing applied. Forms opened from a report are filled
        /// with their initial values at the end.
        /// </summary>
        public void GenerateControls()
        {
            // This request runs before any of the definition tables are examined below.
            wsObjfrm.wsDynamicFrmGet(FormID);
            if (IsValidfrmDef())
            {
                BeginTran = dsFormDetails.DynamicFrmTrn[0].BeginTran;
                // A FormDtl row's Parameters value, converted to a boolean, decides RetValReq;
                // with no FormDtl rows it keeps its current value.
                if (dsFormDetails.FormDtl.Count > 0)
                    RetValReq = GeneralClass.BrironexConvert.ToBoolean(dsFormDetails.FormDtl[0].Parameters);
                // The rights check runs only when the rights table has rows at all; otherwise
                // every attribute keeps its visibility.
                if (dsFormDetails.FormAttrUser_Rights.Count > 0)
                {
                    foreach (BrironexDataControls.DataSets.drDynamicFrmDtl drControl in dsFormDetails.DynamicFrmDtl.Rows)
                    {
                        // An attribute with no rights entries is open to everyone. One with
                        // entries is hidden unless an entry also matches the current user's id.
                        if (dsFormDetails.FormAttrUser_Rights.GetSelectedRows("FKAttrID = " + drControl["PkAttrID"]).Length > 0)
                        {
                            if (dsFormDetails.FormAttrUser_Rights.GetSelectedRows("FKAttrID = " + drControl["PkAttrID"] + "and FKUserID =" + SystemClass.General.objSystemDef.UserID).Length == 0)
                                drControl.IsVisible = false;
                        }
                    }
                }
                // Visibility has to be settled before controls are created, because creation reads
                // each definition row.
                SetControlsInform();
                SetFormSize();

                // Only forms opened from a report with a non-empty InitQuery load their values
                // right away, using getIDValue and getIDText.
                if (IsFromRpt == true && dsFormDetails.DynamicFrmTrn.Count > 0)
                {
                    if (dsFormDetails.DynamicFrmTrn[0].InitQuery != "")
                    {
                        GetControlValues(getIDValue, getIDText, true);
                    }
                }
            }
            else
            {
                SystemClass.MessageClass.Show("Form Definition Not Defined Proper", GetName());
            }
        }

        /// <summary>
        /// Returns true when the definition has a header row and at least one detail row. It also
        /// returns true for a header row whose GridQuery is non-blank and passes the IsDigit check.
        /// </summary>
        private bool IsValidfrmDef()
        {
            // The && operators bind before ||. A header row with no detail rows is valid only when
            // GridQuery is non-blank and IsDigit accepts it.
            if (((dsFormDetails.DynamicFrmTrn.Rows.Count > 0 && dsFormDetails.DynamicFrmDtl.Rows.Count > 0) || (dsFormDetails.DynamicFrmTrn.Rows.Count > 0 && dsFormDetails.DynamicFrmTrn[0].GridQuery.Trim() != string.Empty) && SystemClass.General.IsDigit(dsFormDetails.DynamicFrmTrn[0].GridQuery)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the header row's grid width and height, and only when the form is not opened from
        /// a report.
        /// </summary>
        public void SetFormSize()
        {
            if (!IsFromRpt)
            {
                var drTrn = dsFormDetails.DynamicFrmTrn[0];
                var intClientWidth = drTrn.GridWidth;
                var intClientHeight = drTrn.GridHeight;
            }
        }

        /// <summary>
        /// Sets the form name, adds grid rows and columns from the stored dimensions, creates the
        /// service object once if needed and builds each control.
        /// </summary>
        private void SetControlsInform()
        {
            var drFormTrn = dsFormDetails.DynamicFrmTrn[0];
            FormName = drFormTrn.AttrFormName;

            // FormRows and FormColumns come from row 0 of the dataset's first table and are
            // converted to 16-bit integers.
            var intClientHeight = GeneralClass.BrironexConvert.ToInt16(dsFormDetails.Tables[0].Rows[0]["FormRows"]);
            var intClientWidth = GeneralClass.BrironexConvert.ToInt16(dsFormDetails.Tables[0].Rows[0]["FormColumns"]);
            // These place the control grid itself at that row and column of its parent grid.
            Grid.SetRow(tblControls, intClientHeight);
            Grid.SetColumn(tblControls, intClientWidth);

            // The loops run from 0 through the value inclusive, so FormColumns 3 gives 4 columns
            // and FormRows 5 gives 6 rows.
            for (var i = 0; i <= intClientWidth; i++)
            {
                AddColumn();
            }
            for (var i = 0; i <= intClientHeight; i++)
            {
                AddRow();
            }
            var createControls = true;
            // An auto-updating form that already holds controls does not get a second set, though
            // its rows and columns are still added.
            if (AutoUpdate == true && tblControls != null && tblControls.Children.Count > 0)
            {
                createControls = false;
            }
            foreach (SwilDataControls.DataSets.drDynamicFrmDtl r in dsFormDetails.DynamicFrmDtl.Rows)
            {
                if (r.AttrLabel != "FKUserID")
                {
                    ServiceName = r.ServiceName;
                    // ServiceName keeps the value of the last definition row processed.
                    if (IsFrmTranSaction || (ServiceName != "" && ServiceName != "0" && ServiceName != null))//Grid Need this service
                    {
                        // The service object is created only once, from the first row that
                        // qualifies, and later rows reuse it.
                        if (objwsBase == null)
                            InitDynamicObj(ServiceName);
                    }
                    // FKUserID rows are never turned into controls, matching the skip in the load
                    // and clear methods.
                    if (createControls == true)
                        CreateControl(r);
                }
            }
        }

        /// <summary>
        /// Every column gets the same star weight, so the available width is split evenly whatever
        /// the number 500 is.
        /// </summary>
        private void AddColumn()
        {
            var column = new ColumnDefinition();
            column.Width = new GridLength(500, GridUnitType.Star);
            tblControls.ColumnDefinitions.Add(column);
        }

        private void AddColumn(Grid tbl)
        {
            var column = new ColumnDefinition();
            column.Width = new GridLength(500, GridUnitType.Star);
            tbl.ColumnDefinitions.Add(column);
        }

        /// <summary>
        /// Rows have a fixed height of tblRowHeight pixels, so extra rows add to the total height
        /// and scroll rather than shrink.
        /// </summary>
        private void AddRow(Grid tbl)
        {
            var row1 = new RowDefinition();
            row1.Height = new GridLength(tblRowHeight);
            tbl.RowDefinitions.Add(row1);
        }

        private void AddRow()
        {
            var row1 = new RowDefinition();
            row1.Height = new GridLength(tblRowHeight);
            tblControls.RowDefinitions.Add(row1);
        }
    }
}
