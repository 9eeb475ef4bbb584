/*
 * Copies the values of dynamically generated input controls into the form's data and saves that
 * data through a web-service object. Each control is found under tblControls by the name "Ctrl"
 * plus its sequence number and is read according to its control-type string. CallwsSaveData drives
 * a save. It picks a path from the runtime type of objwsBase and lets SaveDataSet (ID "0") or
 * UpdateDataSet (ID "1") fill dsMain while counting empty fields. It then runs server-side and
 * form-level checks before calling wsSaveData. Shared fields such as recid, getIDText, nullCount
 * and dsMessages carry results between these steps, and GridView is called at the end when no
 * empty fields were counted.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using SystemClass;
using GeneralClass;
using SwilDataControls.DataSets;
using BaseForms;
using DynamicForms.CustomControls;
using SwilControlsWPF;
using Trekker07.Custom_Controls;
using SwilComboBox = SwilControlsWPF.SwilComboBox;

namespace DynamicForms
{
     /// <summary>
    /// Interaction logic for ucDynamicControls.xaml
    /// </summary>
    /// 
    public partial class ucDynamicControls : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Reads the current value of the control registered under sequence SeqVal and returns it
        /// as an object, using the cast and property that ControlType selects. Unknown control
        /// types return null and leave getIDText untouched. As a side effect it stores a text form
        /// of the value in the shared field getIDText, which later feeds AddExtraParams and
        /// GridView. nullCount goes up by one only for the combo-box and text-box types, and only
        /// when the value is empty while CheckNull is false; the other types never change it.
        /// </summary>
        private object GetValueOfControl(ref int nullCount, string SeqVal, string ControlType,
                                        bool CheckNull, string ValSeq)
        {
            object Retval = null;
            switch (ControlType)
            {
                // The four combo-style types share one reading path: the value is whatever
                // GetSelectedValue returns for the combo.
                case "UniqueIDDropDown":
                case "DropDownList":
                case "SwilWebcmbEntryNo":
                case "SwilComboBox":
                    {
                        // FindLogicalNode searches the logical tree under tblControls by element
                        // name. If no element has that name the result is null and the member
                        // access below throws NullReferenceException; an element of another type
                        // makes the cast throw InvalidCastException.
                        SwilComboBox cboControl = (SwilComboBox)System.Windows.LogicalTreeHelper.
                                            FindLogicalNode(this.tblControls, "Ctrl" + SeqVal);

                        // A combo with no items is never counted as empty. With items but no
                        // selection, and CheckNull false, the count goes up by one.
                        if (cboControl.Items.Count > 0 && GetSelectedValue(cboControl) == null && CheckNull == false)
                        {
                            nullCount = nullCount + 1;
                        }
                        Retval = GetSelectedValue(cboControl);
                        // getIDText takes the displayed text, not the selected value, so a combo
                        // showing "Cash" with value 3 returns 3 but leaves "Cash" in getIDText.
                        getIDText = cboControl.Text;
                        break;
                    }
                case "TextBox":
                case "SwilTextBox":
                case "BarcodeTextBox":
                    {
                        SwilTextBox txtControl = (SwilTextBox)LogicalTreeHelper.
                                            FindLogicalNode(tblControls, "Ctrl" + SeqVal);

                        // The empty check looks at the raw Text even when an Expression is set, so
                        // a blank box with an expression still counts as empty.
                        if (txtControl.Text == "" && CheckNull == false) { nullCount = nullCount + 1; }
                        // A non-blank Expression replaces the typed text: the value is whatever
                        // GetEvaluatedValue computes from it.
                        if (txtControl.Expression.Trim() == string.Empty)
                        {
                            Retval = txtControl.Text;
                            getIDText = txtControl.Text;
                        }
                        else
                        {
                            Retval = GetEvaluatedValue(txtControl.Expression);   
                            // getIDText becomes the evaluated result's ToString, which throws if
                            // GetEvaluatedValue returned null.
                            getIDText = Retval.ToString();
                        }
                        break;
                    }
                case "EncryptedTextBox":
                    {

                        SwilTextBox txtControl = (SwilTextBox)LogicalTreeHelper.
                                            FindLogicalNode(tblControls, "Ctrl" + SeqVal);

                        if (txtControl.Text == "" && CheckNull == false) { nullCount = nullCount + 1; }
                        // Both branches encrypt. With an Expression, the evaluated result is
                        // encrypted instead of the typed text.
                        if (txtControl.Expression.Trim() == string.Empty)
                        {
                            Retval = SystemClass.General.Encrypt(txtControl.Text);
                            getIDText = SystemClass.General.Encrypt(txtControl.Text);   
                        }
                        else
                        {

                            Retval = SystemClass.General.Encrypt(GetEvaluatedValue(txtControl.Expression));
                            // Retval is already the encrypted string, so getIDText holds the
                            // encrypted form rather than plain text, as in the branch above.
                            getIDText = Retval.ToString();
                        }
                        break;
                    }
                case "Calendar":
                    {
                        SwilDatePicker datPicker = (SwilDatePicker)LogicalTreeHelper.
                                            FindLogicalNode(tblControls, "Ctrl" + SeqVal);
                        // SelectedDate is read only after FinalizeEditing, so anything that call
                        // commits is included in the returned date.
                        datPicker.FinalizeEditing();
                        Retval = datPicker.SelectedDate;

                        getIDText = GeneralClass.SwilConvert.ToString(datPicker.SelectedDate);
                        break;
                    }
                case "AutoComplete":
                    {
                        txtAutoComplete txtControl = (txtAutoComplete)LogicalTreeHelper.
                                            FindLogicalNode(tblControls, "Ctrl" + SeqVal);
                        // The value comes from GetSelectedValue while getIDText keeps the
                        // control's text; AutoComplete values are never counted as empty.
                        Retval = GetSelectedValue(txtControl);
                        getIDText = txtControl.Text;
                        break;
                    }
                case "ProductAutoComplete":
                    {
                        Trekker07.Custom_Controls.cboProduct cboControl;
                        // Product, customer and vendor pickers are Windows Forms controls hosted
                        // in a WindowsFormsHost. The named node is therefore the host, and the
                        // actual picker is its Child.
                        cboControl = (Trekker07.Custom_Controls.cboProduct)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.
                                            FindLogicalNode(tblControls, "Ctrl" + SeqVal)).Child;
                        // SelectedValue is returned and Text goes to getIDText; none of the three
                        // hosted pickers is counted as empty.
                        Retval = cboControl.SelectedValue;
                        getIDText = cboControl.Text;
                        break;
                    }
                case "CustomerAutoComplete":
                    {
                        Trekker07.Custom_Controls.cboCustomer cboControl;
                        cboControl = (Trekker07.Custom_Controls.cboCustomer)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.
                                            FindLogicalNode(tblControls, "Ctrl" + SeqVal)).Child;
                        Retval = cboControl.SelectedValue;
                        getIDText = cboControl.Text;
                        break;
                    }
                case "VendorAutoComplete":
                    {
                        Trekker07.Custom_Controls.cboVendor cboControl;
                        cboControl = (Trekker07.Custom_Controls.cboVendor)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.
                                            FindLogicalNode(tblControls, "Ctrl" + SeqVal)).Child;
                        Retval = cboControl.SelectedValue;
                        getIDText = cboControl.Text;
                        break;
                    }
                case "CheckBox":
                case "SwilCheckBox":
                    {
                        SwilCheckBox chkControl = (SwilCheckBox)LogicalTreeHelper.
                                            FindLogicalNode(tblControls, "Ctrl" + SeqVal);
                        // IsChecked is returned as it stands; check boxes never add to nullCount.
                        Retval = chkControl.IsChecked;
                        getIDText = SwilConvert.ToString(chkControl.IsChecked);
                        break;
                    }
                // The picture, capture, font, color, folder, file-path and file-data dialogs are
                // buttons that keep their chosen value in a property. Each case returns that
                // property and puts its SwilConvert.ToString form in getIDText, with no empty
                // check.
                case "PictureDialog":
                    {
                        btnPictureDialog btnPicture = (btnPictureDialog)LogicalTreeHelper.
                                            FindLogicalNode(tblControls, "Ctrl" + SeqVal);
                        Retval = btnPicture.PictureDefination;
                        getIDText = SwilConvert.ToString(btnPicture.PictureDefination);

                        break;
                    }
                case "CaptureImage":
                    {
                        btnCaptureImage btnPicture = (btnCaptureImage)LogicalTreeHelper.
                                            FindLogicalNode(tblControls, "Ctrl" + SeqVal);
                        Retval = btnPicture.PictureDefination;
                        getIDText = SwilConvert.ToString(btnPicture.PictureDefination);

                        break;
                    }
                case "FontDialog":
                    {
                        btnFontDialog btnFont = (btnFontDialog)LogicalTreeHelper.
                                            FindLogicalNode(tblControls, "Ctrl" + SeqVal);
                        Retval = btnFont.SetFont;
                        getIDText = SwilConvert.ToString(btnFont.SetFont);

                        break;
                    }
                case "ColorDialog":
                    {
                        btnColorDialog btnColor = (btnColorDialog)LogicalTreeHelper.
                                            FindLogicalNode(tblControls, "Ctrl" + SeqVal);
                        Retval = btnColor.strColor;
                        getIDText = SwilConvert.ToString(btnColor.strColor);

                        break;
                    }
                case "FolderDialog":
                    {
                        btnFolderDialog btnFolder = (btnFolderDialog)LogicalTreeHelper.
                                            FindLogicalNode(tblControls, "Ctrl" + SeqVal);
                        Retval = btnFolder.Path;
                        getIDText = SwilConvert.ToString(btnFolder.Path);

                        break;
                    }
                case "FilePathDialog":
                    {
                        btnFilePathDialog btnFile = (btnFilePathDialog)LogicalTreeHelper.
                                            FindLogicalNode(tblControls, "Ctrl" + SeqVal);
                        Retval = btnFile.Path;
                        getIDText = SwilConvert.ToString(btnFile.Path);

                        break;
                    }

                case "FileDataDialog":
                    {
                        btnFileDataDialog btnFileData = (btnFileDataDialog)LogicalTreeHelper.
                                            FindLogicalNode(tblControls, "Ctrl" + SeqVal);
                        Retval = btnFileData.Data;
                        getIDText = SwilConvert.ToString(btnFileData.Data);

                        break;
                    }
                case "ExcelFileDataDialog":
                    {
                        btnExcelFileDataDialog btnFileData = (btnExcelFileDataDialog)LogicalTreeHelper.
                                            FindLogicalNode(tblControls, "Ctrl" + SeqVal);
                        Retval = btnFileData.Data;
                        getIDText = SwilConvert.ToString(btnFileData.Data);

                        break;
                    }
                case "Grid":
                case "SwilTrueDbGrid":
                    {
                        SwilControlsWPF.SwilTrueDbGrid GrdBindGrid = (SwilControlsWPF.SwilTrueDbGrid)LogicalTreeHelper.
                                            FindLogicalNode(tblControls, "Ctrl" + SeqVal);

                        
                        // A grid with no ItemsSource yields an empty string. Otherwise ItemsSource
                        // must be a DataView or the cast throws InvalidCastException. ToTable
                        // copies the view's rows, as filtered and sorted, into a new DataSet whose
                        // XML text is returned.
                        if (GrdBindGrid.ItemsSource != null)
                        {
                            DataSet tempdsCurr = new DataSet() { Tables = { ((DataView)GrdBindGrid.ItemsSource).ToTable() } };
                            Retval = tempdsCurr.GetXml();
                        }
                        else
                        {
                            Retval = "";
                        }
                        // getIDText gets the same XML string, or empty text for an unbound grid.
                        getIDText = SwilConvert.ToString(Retval);

                       
                        break;
                    }

            }
            return Retval;
        }


        /// <summary>
        /// Runs the form's validation query against the entered values. It returns true when the
        /// query returns no rows. Any rows returned are treated as validation failures: they are
        /// shown through ShowValidateMessage, and the method returns false.
        /// </summary>
        private Boolean CallFormValidData()
        { 
            string valcmd = "";

            // dsTemp starts as an empty DataSet and is replaced only when the query runs, so a
            // skipped query reaches DataSetHasValue with this empty set.
            System.Data.DataSet dsTemp = new System.Data.DataSet();

            // PtNewVal is reset to a two-slot array before GetParamValueArray runs; the loop below
            // reads PtNewVal and PtControlSeq as they stand after that call.
            PtNewVal = new string[2];
            // The validation command is built from the form's ValidateQuery, the current recid and
            // the getIDText left by the last control read.
            valcmd = AddExtraParams(dsFormDetails.DynamicFrmTrn[0].ValidateQuery,true, recid.ToString(),getIDText);

            Int64 ParamMaxCnt;
            int ParamNullCnt;
            // ParamMaxCnt gives the highest parameter index the loop visits. The query is sent
            // only when ParamNullCnt comes back zero.
            GetParamValueArray(out ParamMaxCnt, out ParamNullCnt);
            if (ParamNullCnt == 0)
            {
                // Only an ID of "0" runs the validation query; for any other ID dsTemp stays
                // empty.
                if (ID.ToString() == "0")
                {
                    // The arrays hold ParamMaxCnt + 2 slots while the loop fills indices 0 through
                    // ParamMaxCnt, so the last slot stays null. For ParamMaxCnt = 3 the arrays
                    // have 5 entries and indices 0 to 3 are candidates.
                    string[] Params = new string[ParamMaxCnt + 2];
                    // ParVals is typed object[] but created as string[]. Array covariance allows
                    // this, and only strings are stored, so no ArrayTypeMismatchException arises.
                    object[] ParVals = new string[ParamMaxCnt + 2];
                    for (Int64 cntParams = 0; cntParams <= ParamMaxCnt; cntParams++)
                    {
                        // A slot whose PtControlSeq entry is null is left null in both arrays.
                        if (PtControlSeq[cntParams] != null)
                        {
                            // Each parameter is named from its control sequence, so
                            // PtControlSeq[1] = 12 gives "@value12". Its value is the matching
                            // PtNewVal entry, or an empty string when that entry is null.
                            Params[cntParams] = "@value" + PtControlSeq[cntParams].ToString();
                            if (PtNewVal[cntParams] != null)
                            {
                                ParVals[cntParams] = PtNewVal[cntParams];
                            }
                            else
                            {
                                ParVals[cntParams] = "";

                            }
                        }
                    }
                    // The parameters are registered with objQueryDesigner before the query runs on
                    // wsObjfrm.
                    objQueryDesigner.wsSetQueryStatement(Params, ParVals);
                    dsTemp = wsObjfrm.GetDataSetByQuery(valcmd, Params, ParVals);
                }
			}


            if (DataSetHasValue(dsTemp))
            {
                ShowValidateMessage(dsTemp);
                return false;
            }
            else
            {
                return true;
            }


        }

        /// <summary>
        /// Saves the form's data through objwsBase and returns true once GridView has been called.
        /// Master services validate with their own wsValidData. Transaction services also go
        /// through CallFormValidData and the form service's checks. Failed checks return false,
        /// most after showing a dialog or message; only the recid &lt;= 0 check comes after
        /// wsSaveData. When objwsBase is a transaction service and IsFrmTranSaction is true,
        /// nothing is saved here and the method goes straight to GridView with the current recid.
        /// </summary>
        private bool CallwsSaveData(string WebService,bool IsFromDraft)
        {
            string projectname = "";
            // nullCount is a field; it is reset here and then replaced by the save helper's return
            // value. Any non-zero result ends the method with the "FilMandField" message at the
            // bottom.
            nullCount = 0;

            // IsSubclassOf is strict, so an objwsBase whose runtime type is exactly wsMaster or
            // exactly wsTran matches neither branch. In that case no save runs and, with nullCount
            // still zero, the method reaches GridView and returns true.
            if (objwsBase.GetType().IsSubclassOf(typeof(wsTrekkerWinServices.wsMaster)))
            {
                // ID "0" goes through SaveDataSet, which also zeroes the key columns, and ID "1"
                // through UpdateDataSet. Any other ID skips both and leaves nullCount at zero.
                if (ID.ToString() == "0")
                {
                    nullCount = SaveDataSet(nullCount);
                }
                else if (ID.ToString() == "1")
                {
                    nullCount = UpdateDataSet(nullCount);
                }

                if (nullCount == 0)
                {
                    // Server-side checks run only after dsMain has been filled. Any message row
                    // stops the save, and the dialog is shown modally over ParentForm.
                    dsMessages = ((wsTrekkerWinServices.wsMaster)objwsBase).wsValidData();

                    if (dsMessages.Messages.Rows.Count > 0)
                    {
                        BaseForms.frmDetailGridmsg ms = new BaseForms.frmDetailGridmsg(dsMessages, "Save not allowed in this case");
                        ms.ShowDialog(this.ParentForm);
                        return false;
                    }
                    // The service's result is stored in recid as text. The service may also fill
                    // projectname, which is shown when not empty.
                    recid = ((wsTrekkerWinServices.wsMaster)objwsBase).wsSaveData(ref projectname).ToString();
                    if (!string.IsNullOrEmpty(projectname))
                    {
                        // The returned text is shown with gblstrRGProductName as the second
                        // argument.
                        SystemClass.MessageClass.Show(projectname, SystemClass.General.gblstrRGProductName);
                    }

                }

            }
            else if (objwsBase.GetType().IsSubclassOf(typeof(wsTrekkerWinServices.wsTran))) // check save base as frmTran
            {
                // With IsFrmTranSaction set, this whole block is skipped. Otherwise the draft flag
                // is written to the first Transaction row before the dataset is filled, so
                // objwsBase.dsMain must be a dsPurchase with at least one Transaction row.
                if (IsFrmTranSaction == false)
                {
                    ((dsPurchase)objwsBase.dsMain).Transaction[0].DraftMode = IsFromDraft;


                    if (ID.ToString() == "0")
                    {
                        nullCount = SaveDataSet(nullCount);
                    }
                    else if (ID.ToString() == "1")
                    {
                        nullCount = UpdateDataSet(nullCount);
                    }

                    if (nullCount == 0)
                    {

                        // Form-level validation applies only when dsFormDetails has more than one
                        // table. A form with no DynamicFrmDtl rows returns false at once, since &&
                        // stops before CallFormValidData, and a CallFormValidData failure also
                        // returns false.
                        if (dsFormDetails.Tables.Count > 1)
                        {
                            if ((dsFormDetails.DynamicFrmDtl.Rows.Count > 0) && CallFormValidData())
                            {
                                // wsObjfrm checks the transaction service's data, with nDevMode
                                // passed through, and its result replaces dsMessages.
                                dsMessages = wsObjfrm.wsValidData(((wsTrekkerWinServices.wsTran)objwsBase), nDevMode);
                                if (dsMessages.Messages.Rows.Count > 0)
                                {
                                    BaseForms.frmDetailGridmsg ms = new BaseForms.frmDetailGridmsg(dsMessages, SystemClass.MessageClass.GetMessage("SaveNtAllow"));
                                    ms.ShowDialog(this.ParentForm);
                                    return false;
                                }
                                else if (dsMessages.StockMessage.Rows.Count > 0)
                                {
                                    // Stock messages do not stop the save. They are shown with
                                    // extra dialog options, then wsSetLotQtyRates(true) runs on
                                    // objwsBase, which must be a wsSales for that cast to succeed,
                                    // and saving continues.
                                    BaseForms.frmDetailGridmsg ms = new BaseForms.frmDetailGridmsg(dsMessages, SystemClass.MessageClass.GetMessage("ChkStkProd"), true, true, dsMessages.StockMessage.TableName);
                                    ms.ShowDialog(this.ParentForm);
                                    ((wsTrekkerWinServices.wsSales)objwsBase).wsSetLotQtyRates(true);
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }

                        // The && opens the Yes/No warnings dialog only when warning rows exist. A
                        // false result from that dialog aborts the save.
                        if ((dsMessages.Warnings.Rows.Count > 0) && (new frmDetailGridmsg().Show(
                            dsMessages.Warnings, SystemClass.MessageClass.GetMessage("SelToSave"),
                            "Warnings", frmDetailGridmsg.SwilMessageBoxButtons.YesNo, ParentForm) == false))
                        {
                            return false;
                        }


                        //assign fkuser id to each table
                        foreach (DataTable dt in objwsBase.dsMain.Tables)
                        {

                            // Only the first row of each table gets the current user's ID; tables
                            // without an FKUserID column or without rows are left as they are.
                            // SaveDataSet skips controls labelled FKUserID, so on that path this
                            // loop supplies the value.
                            if (dt.Columns.Contains("FKUserID") && (dt.Rows.Count > 0))
                            {
                                dt.Rows[0]["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                            }
                        }

                        // The returned key goes into recid as text; projectname may again be
                        // filled by the service.
                        recid = ((wsTrekkerWinServices.wsTran)objwsBase).wsSaveData(true, ref projectname).ToString();

                        if (!string.IsNullOrEmpty(projectname))
                        {
                            SystemClass.MessageClass.Show(projectname, SystemClass.General.gblstrRGProductName);
                        }
                        // A result that converts to 0 or less counts as a failed save and returns
                        // false, with no message shown by this method.
                        if (SwilConvert.ToInt64(recid) <= 0)
                        {
                            return false;
                        }


                    }
                }
            }

            // Both service paths end here. A non-zero count of empty fields shows the
            // "FilMandField" message and returns false instead of calling GridView.
            if (nullCount != 0)
            {
                SystemClass.MessageClass.Show("FilMandField"); return false;
            }
            // GridView receives the current recid and getIDText.
            GridView(recid.ToString(), getIDText);
            return true;
        }

        /// <summary>
        /// Copies control values into the first row of the matching dsMain tables and returns the
        /// incoming nullCount plus the empty fields found; the parameter shadows the field of the
        /// same name. DynamicFrmDtl is walked in order, and each table is handled once per run of
        /// adjacent rows. For rows Inv, Inv, Det, the first handles every Inv field, the second is
        /// skipped, and the third handles Det. For Inv, Det, Inv, the Inv fields are handled twice
        /// and their empties counted twice.
        /// </summary>
        private int SaveDataSet(int nullCount)
        {
            // Starting from an empty name guarantees that the first non-empty table name differs
            // from PrevTableName.
            PrevTableName = "";

            // In transaction mode, recid and FKSeriesID are taken from the first Transaction row,
            // so objwsBase.dsMain must be a dsPurchase with that row.
            if (IsFrmTranSaction)
            {
               recid =((dsPurchase)objwsBase.dsMain).Transaction[0].PKInvID.ToString();
                FKSeriesID = ((dsPurchase)objwsBase.dsMain).Transaction[0].FKSeriesID;
            }

            // With dsMain null nothing is copied and the incoming count is returned unchanged.
            if (dsMain != null)
            {
                for (int i = 0; i < dsFormDetails.DynamicFrmDtl.Rows.Count; i++)
                {
                    CurrTableName = dsFormDetails.DynamicFrmDtl[i].TableName.ToString();
                    // Detail rows whose table name is empty or "0" are not bound to a table and
                    // are passed over.
                    if (CurrTableName != "" && CurrTableName != "0")
                    {
                        if (PrevTableName != null && CurrTableName != "" && CurrTableName != null)
                        {
                            // A new table name opens that table. A name equal to the previous one
                            // sets drTableCollection to null, so its fields are not processed
                            // again.
                            if (CurrTableName != PrevTableName)
                            {
                                // Key columns present in the table's first row (PKID, PKInvID,
                                // FKInvID, ID) are zeroed; tables with no rows are left alone.
                                // Only row 0 is touched, so any other rows keep their keys.
                                if (dsMain.Tables[CurrTableName].Rows.Count > 0)
                                {
                                    if (dsMain.Tables[CurrTableName].Columns.Contains("PKID") == true)
                                    {
                                        dsMain.Tables[CurrTableName].Rows[0]["PKID"] = 0;
                                    }
                                    if (dsMain.Tables[CurrTableName].Columns.Contains("PKInvID") == true)
                                    {
                                        dsMain.Tables[CurrTableName].Rows[0]["PKInvID"] = 0;
                                    }
                                    if (dsMain.Tables[CurrTableName].Columns.Contains("FKInvID") == true)
                                    {
                                        dsMain.Tables[CurrTableName].Rows[0]["FKInvID"] = 0;
                                    }
                                    if (dsMain.Tables[CurrTableName].Columns.Contains("ModeForm") == true)
                                    {
                                        // ModeForm is rewritten only when it already converts to
                                        // 0. A value such as 2 stays 2, while one that converts to
                                        // 0 is stored as the number 0.
                                        if (SwilConvert.ToInt64(dsMain.Tables[CurrTableName].Rows[0]["ModeForm"]) == 0)
                                        {
                                            dsMain.Tables[CurrTableName].Rows[0]["ModeForm"] = 0;
                                        }
                                    }
                                    if (dsMain.Tables[CurrTableName].Columns.Contains("ID") == true)
                                    {
                                        dsMain.Tables[CurrTableName].Rows[0]["ID"] = 0;
                                    }
                                }
                                // Select returns every DynamicFrmDtl row for this table, wherever
                                // it sits, so all of the table's fields are handled when its name
                                // starts a run.
                                drTableCollection = dsFormDetails.DynamicFrmDtl.Select(
                                            "TableName='" + CurrTableName + "'");
                            }
                            else
                            {
                                drTableCollection = null;
                            }
                        }
                        else
                        {
                            drTableCollection = null;
                        }
                        if (drTableCollection != null)
                        {
                            foreach (DataRow dr in drTableCollection)
                            {
                                // FKUserID controls are skipped; CallwsSaveData writes that column
                                // for transaction saves.
                                if (dr["AttrLabel"].ToString() != "FKUserID")
                                {
                                    string SeqVal = dr["AttrSeqNumber"].ToString();
                                    string ControlType = dr["AttrControlType"].ToString();
                                    // AttrChkNull false makes an empty value count toward
                                    // nullCount. AttrAutoPostbck true means the value is not
                                    // written to dsMain here.
                                    bool chkNull = GeneralClass.SwilConvert.ToBoolean(dr["AttrChkNull"].ToString());
                                    bool PostBack = GeneralClass.SwilConvert.ToBoolean(dr["AttrAutoPostbck"].ToString());

                                    // Only the dropdown and text-box cases count empty values.
                                    // ControlType values not listed, such as "SwilComboBox" or
                                    // "SwilTextBox", which GetValueOfControl accepts, are neither
                                    // written nor counted here.
                                    switch (ControlType)
                                    {
                                        case "DropDownList":
                                        case "UniqueIDDropDown":
                                        case "SwilWebcmbEntryNo":
                                            {
                                                SwilComboBox cboControl;
                                                cboControl = (SwilComboBox)System.Windows.LogicalTreeHelper.
                                                                    FindLogicalNode(this.tblControls, "Ctrl" + SeqVal);
                                                // As in GetValueOfControl, a dropdown with no items
                                                // is never counted as empty.
                                                if (cboControl.Items.Count > 0 && GetSelectedValue(cboControl) == null && chkNull == false)
                                                {
                                                    nullCount++;
                                                }
                                                if (PostBack == false)
                                                {
                                                    // RefreshDataSet receives the value, the table name
                                                    // and the row's ColumnName; GetSelectedValue is
                                                    // called again to supply the value.
                                                    RefreshDataSet(GetSelectedValue(cboControl), CurrTableName, SwilConvert.ToString(dr["ColumnName"]));
                                                }
                                                break;
                                            }
                                        case "SwilCheckBox":
                                        case "CheckBox":
                                            {
                                                SwilCheckBox chkControl;
                                                chkControl = (SwilCheckBox)System.Windows.LogicalTreeHelper.
                                                                    FindLogicalNode(this.tblControls, "Ctrl" + SeqVal);
                                                if (PostBack == false)
                                                {
                                                    RefreshDataSet(chkControl.IsChecked,
                                                        CurrTableName, SwilConvert.ToString(dr["ColumnName"]));
                                                }
                                                break;
                                            }
                                        case "TextBox":
                                        case "BarcodeTextBox":
                                            {
                                                SwilTextBox txtControl;
                                                txtControl = (SwilTextBox)LogicalTreeHelper.
                                                                    FindLogicalNode(tblControls, "Ctrl" + SeqVal);

                                                // Text boxes write their raw Text. Any Expression on
                                                // the control is not evaluated on this path.
                                                if (txtControl.Text == "" && chkNull == false) { nullCount++; }
                                                if (PostBack == false)
                                                {
                                                    RefreshDataSet(txtControl.Text,
                                                        CurrTableName, SwilConvert.ToString(dr["ColumnName"]));
                                                }
                                                break;
                                            }
                                        case "EncryptedTextBox":
                                            {
                                                SwilTextBox txtControl;
                                                txtControl = (SwilTextBox)LogicalTreeHelper.
                                                                    FindLogicalNode(tblControls, "Ctrl" + SeqVal);

                                                if (txtControl.Text == "" && chkNull == false) { nullCount++; }
                                                if (PostBack == false)
                                                {
                                                    // Only the encrypted text is written. No Expression
                                                    // is evaluated, and the empty check above looks at
                                                    // the unencrypted Text.
                                                    RefreshDataSet(SystemClass.General.Encrypt(txtControl.Text),
                                                        CurrTableName, SwilConvert.ToString(dr["ColumnName"]));
                                                }
                                                break;
                                            }
                                        case "Calendar":
                                            {
                                                SwilDatePicker datPicker;
                                                datPicker = (SwilDatePicker)LogicalTreeHelper.
                                                                    FindLogicalNode(tblControls, "Ctrl" + SeqVal);
                                                if (PostBack == false)
                                                {
                                                    RefreshDataSet(datPicker.SelectedDate,
                                                    CurrTableName, SwilConvert.ToString(dr["ColumnName"]));
                                                }
                                                break;
                                            }
                                        case "AutoComplete":
                                            {
                                                txtAutoComplete txtControl;
                                                txtControl = (txtAutoComplete)LogicalTreeHelper.
                                                                    FindLogicalNode(tblControls, "Ctrl" + SeqVal);
                                                if (PostBack == false)
                                                {
                                                    RefreshDataSet(GetSelectedValue(txtControl),
                                                        CurrTableName, SwilConvert.ToString(dr["ColumnName"]));
                                                }
                                                break;
                                            }
                                        case "ProductAutoComplete":
                                            {
                                                // The hosted Windows Forms pickers write their
                                                // SelectedValue. The named node must be a
                                                // WindowsFormsHost whose Child is the expected
                                                // picker type, and none of these pickers is counted
                                                // as empty.
                                                Trekker07.Custom_Controls.cboProduct cboControl = (Trekker07.Custom_Controls.cboProduct)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + SeqVal)).Child;
                                                if (PostBack == false)
                                                {
                                                    RefreshDataSet(cboControl.SelectedValue,
                                                        CurrTableName, SwilConvert.ToString(dr["ColumnName"]));
                                                }
                                                break;
                                            }
                                        case "CustomerAutoComplete":
                                            {
                                                Trekker07.Custom_Controls.cboCustomer cboControl = (Trekker07.Custom_Controls.cboCustomer)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + SeqVal)).Child;
                                                if (PostBack == false)
                                                {
                                                    RefreshDataSet(cboControl.SelectedValue,
                                                        CurrTableName, SwilConvert.ToString(dr["ColumnName"]));
                                                }
                                                break;
                                            }
                                        case "VendorAutoComplete":
                                            {
                                                Trekker07.Custom_Controls.cboVendor cboControl = (Trekker07.Custom_Controls.cboVendor)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + SeqVal)).Child;
                                                if (PostBack == false)
                                                {
                                                    RefreshDataSet(cboControl.SelectedValue,
                                                        CurrTableName, SwilConvert.ToString(dr["ColumnName"]));
                                                }
                                                break;
                                            }
                                        case "Grid":
                                            {
                                                string GridFillCmb = dsFormDetails.DynamicFrmDtl[i].FillCmbQuery.ToString();
                                                break;

                                            }
                                        case "PictureDialog":
                                            {
                                                btnPictureDialog btnPicture;
                                                btnPicture = (btnPictureDialog)LogicalTreeHelper.
                                                                    FindLogicalNode(tblControls, "Ctrl" + SeqVal);

                                                if (PostBack == false)
                                                {
                                                    // Dialog buttons write the property that holds their
                                                    // chosen value; none of them is counted as empty.
                                                    RefreshDataSet(btnPicture.PictureDefination,
                                                        CurrTableName, SwilConvert.ToString(dr["ColumnName"]));
                                                }
                                                break;
                                            }
                                        case "CaptureImage":
                                            {
                                                btnCaptureImage btnPicture;
                                                btnPicture = (btnCaptureImage)LogicalTreeHelper.
                                                                    FindLogicalNode(tblControls, "Ctrl" + SeqVal);

                                                if (PostBack == false)
                                                {
                                                    RefreshDataSet(btnPicture.PictureDefination,
                                                        CurrTableName, SwilConvert.ToString(dr["ColumnName"]));
                                                }
                                                break;
                                            }
                                        case "FontDialog":
                                            {
                                                btnFontDialog btnFont;
                                                btnFont = (btnFontDialog)LogicalTreeHelper.
                                                                    FindLogicalNode(tblControls, "Ctrl" + SeqVal);

                                                if (PostBack == false)
                                                {
                                                    RefreshDataSet(btnFont.SetFont,
                                                        CurrTableName, SwilConvert.ToString(dr["ColumnName"]));
                                                }
                                                break;
                                            }
                                        case "ColorDialog":
                                            {
                                                btnColorDialog btnColor;
                                                btnColor = (btnColorDialog)LogicalTreeHelper.
                                                                    FindLogicalNode(tblControls, "Ctrl" + SeqVal);
                                                if (PostBack == false)
                                                {
                                                    RefreshDataSet(btnColor.strColor,
                                                        CurrTableName, SwilConvert.ToString(dr["ColumnName"]));
                                                }
                                                break;
                                            }
                                        case "FolderDialog":
                                            {
                                                btnFolderDialog btnFolder;
                                                btnFolder = (btnFolderDialog)LogicalTreeHelper.
                                                                    FindLogicalNode(tblControls, "Ctrl" + SeqVal);

                                                if (PostBack == false)
                                                {
                                                    RefreshDataSet(btnFolder.Path,
                                                        CurrTableName, SwilConvert.ToString(dr["ColumnName"]));
                                                }
                                                break;
                                            }
                                        case "FilePathDialog":
                                            {
                                                btnFilePathDialog btnFile;
                                                btnFile = (btnFilePathDialog)LogicalTreeHelper.
                                                                    FindLogicalNode(tblControls, "Ctrl" + SeqVal);
                                                if (PostBack == false)
                                                {
                                                    RefreshDataSet(btnFile.Path,
                                                        CurrTableName, SwilConvert.ToString(dr["ColumnName"]));
                                                }
                                                break;
                                            }

                                        case "FileDataDialog":
                                            {
                                                btnFileDataDialog btnFileData;
                                                btnFileData = (btnFileDataDialog)LogicalTreeHelper.
                                                                    FindLogicalNode(tblControls, "Ctrl" + SeqVal);
                                                if (PostBack == false)
                                                {
                                                    RefreshDataSet(btnFileData.Data,
                                                        CurrTableName, SwilConvert.ToString(dr["ColumnName"]));
                                                }
                                                break;
                                            }
                                        case "ExcelFileDataDialog":
                                            {
                                                btnExcelFileDataDialog btnFileData;
                                                btnFileData = (btnExcelFileDataDialog)LogicalTreeHelper.
                                                                    FindLogicalNode(tblControls, "Ctrl" + SeqVal);
                                                if (PostBack == false)
                                                {
                                                    RefreshDataSet(btnFileData.Data,
                                                        CurrTableName, SwilConvert.ToString(dr["ColumnName"]));
                                                }
                                                break;
                                            }
                                    }
                                }
                            }
                            // PrevTableName is taken from the first selected row, which carries
                            // the current table name. Row i itself matches the filter, so index 0
                            // exists.
                            PrevTableName = drTableCollection[0]["TableName"].ToString();
                        }

                    }

                }
            }
            // The returned total replaces the caller's nullCount field, and CallwsSaveData refuses
            // the save for any non-zero value.
            return nullCount;

        }

    }
}
