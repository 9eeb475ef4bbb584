/*
 * Fills the generated controls of a dynamic form from a loaded data set, and handles the form's
 * filter dialogs, scheduled mails, report printing and grid menu. GetDataByGetQuery walks the
 * form's detail rows in order and finds each control by the name "Ctrl" plus its sequence number.
 * It sets the control from the matching column and records the shown value and sequence number at
 * the same index in PPvalue, PtPVal and PtControlSeq. The filter handlers pass shared tree and
 * filter fields into a modal dialog and copy the choices back, so later dialogs start from them.
 * SetScheduleParty walks the rows SetScheduleTran loads into dsScheduleTran, and may call SetPrint
 * and SetPrintData to leave a file in AttachmentFile before SetPartyTransactionMail sends it and
 * clears it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Markup;
using SystemClass;
using C1.WPF;
using GeneralClass;
using System.Windows.Controls.Primitives;
using System.Drawing;
using DynamicForms.CustomControls;
using System.Globalization;
using BaseForms;

namespace DynamicForms
{
    public partial class ucDynamicControls : System.Windows.Controls.UserControl, IComponentConnector
    {

        /// <summary>
        /// Copies one data row into the form's controls, one detail row at a time; when AutoUpdate
        /// is set it leaves the controls alone and writes evaluated expressions back instead. The
        /// counter i is the row's position in DynamicFrmDtl and indexes PPvalue, PtPVal and
        /// PtControlSeq, so those arrays must be at least as long as the detail table. Each control
        /// must exist in tblControls under "Ctrl" plus its AttrSeqNumber, with the type its
        /// AttrControlType implies, or the cast or the first member access throws.
        /// </summary>
        public void GetDataByGetQuery(DataSet dsGetData)
        {
            DataRow dr;
            int i;
            i = 0;
            foreach (SwilDataControls.DataSets.drDynamicFrmDtl drDetail in dsFormDetails.DynamicFrmDtl)
            {
                // Detail rows labelled FKUserID take no value here and leave their slots in the
                // arrays untouched, but i still advances for them at the end of the loop.
                if (drDetail.AttrLabel != "FKUserID")
                {
                    // When the first table has an SrNo column, the row for the current SrNo is
                    // used, and one is added if none matches. For example, with rows for SrNo 1
                    // and 2 and a current SrNo of 3, a new row is added with SrNo 3 and its other
                    // columns at their defaults, so every column read below comes from that new
                    // row.
                    if (dsGetData.Tables[0].Columns.Contains("SrNo"))
                    {
                        // The filter is built as text, so SrNo 3 gives "SRNo=3"; it still finds
                        // the SrNo column because DataTable looks up column names without regard
                        // to case unless two names differ only in case.
                        if (dsGetData.Tables[0].Select("SRNo=" + SrNo).Length > 0)
                        {
                            dr = dsGetData.Tables[0].Select("SRNo=" + SrNo)[0];
                            dsGetData.Tables[0].Rows.IndexOf(dr);
                        }
                        else
                        {
                            dr = dsGetData.Tables[0].NewRow();
                            dr["SrNo"] = SrNo;
                            dsGetData.Tables[0].Rows.Add(dr);
                            dsGetData.Tables[0].Rows.IndexOf(dr);
                        }
                    }
                    else
                    {
                        // Without an SrNo column the first row is always used, so the first table
                        // must hold at least one row or this indexer throws.
                        dr = dsGetData.Tables[0].Rows[0];
                    }
                    // The sequence number becomes the suffix of the control name looked up below,
                    // so 7 gives "Ctrl7".
                    string AttrSeqNumber = drDetail.AttrSeqNumber.ToString();
                    string AttrControlType = drDetail.AttrControlType;
                    string AttrColumn = drDetail.AttrColumn;
                    string AttrDataTxtField = drDetail.AttrDataTxtField;
                    SwilConvert.ToBoolean(drDetail.IsPassword);
                    // Detail rows with the same ValueSeq are handled as one group in the drop-down
                    // cases below; both "" and "0" mean the row is in no group.
                    string ValueSeq = drDetail.ValueSeq;

                    // A control is filled only when its column is in the data, except Grid rows,
                    // which go ahead even without a matching column. The single | evaluates both
                    // sides.
                    if (dsGetData.Tables[0].Columns.Contains(AttrColumn) | AttrControlType == "Grid")
                    {
                        // With AutoUpdate only rows with an Expression act: the evaluated value is
                        // stored through SetDataTods when it is non-empty, while RefreshDataSet
                        // receives it even when it is empty.
                        if (AutoUpdate)
                        {
                            if (drDetail.Expression != "")
                            {
                                string strValue = GetEvaluatedValue(drDetail.Expression);
                                if (SwilConvert.ToString(strValue) != "")
                                {
                                    SetDataTods(AttrColumn, strValue, drDetail.TableName);
                                }
                                RefreshDataSet(strValue, drDetail.TableName, drDetail.ColumnName);
                            }
                        }
                        else
                        {
                            // Each case reads dr[AttrColumn] into its control. Only the drop-down,
                            // entry-number and check-box cases put a value into PPvalue[i] for the
                            // copy into PtPVal below.
                            switch (AttrControlType)
                            {
                                case "DropDownList":
                                case "UniqueIDDropDown":
                                    {
                                        // AddDataToSwilComboBox runs before any selection is made;
                                        // if the list is still empty afterwards, "" is recorded
                                        // instead of a value.
                                        SwilControlsWPF.SwilComboBox objControl = (SwilControlsWPF.SwilComboBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + AttrSeqNumber);
                                        AddDataToSwilComboBox(AttrColumn, drDetail, objControl, ValueSeq);
                                        // In a group, every detail row sharing this ValueSeq, this
                                        // one included, has its own combo box set from its own
                                        // column. PPvalue[i] is overwritten on each pass. For
                                        // example, if rows 4 and 5 both have ValueSeq "4", each
                                        // box gets its own column's value and PPvalue[i] ends with
                                        // row 5's value.
                                        if (ValueSeq != "" & ValueSeq != "0")
                                        {
                                            objControl = (SwilControlsWPF.SwilComboBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + ValueSeq);
                                            // The filter is plain text, so ValueSeq "4" gives
                                            // ValueSeq='4'.
                                            SwilDataControls.DataSets.drDynamicFrmDtl[] drDynFrm = dsFormDetails.DynamicFrmDtl.GetSelectedRows("ValueSeq='" + ValueSeq + "'");
                                            for (int j = 0; j < drDynFrm.Length; j++)
                                            {
                                                SwilDataControls.DataSets.drDynamicFrmDtl drDynFrmSub = drDynFrm[j];
                                                objControl = (SwilControlsWPF.SwilComboBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + drDynFrmSub.AttrSeqNumber);
                                                if (objControl.Items.Count > 0)
                                                {
                                                    string vs = SwilConvert.ToString(dr[drDynFrmSub.AttrColumn.ToString()]);
                                                    objControl.SelectedValue = vs;
                                                    objControl.SetSelectedValueOnValueChange(vs);
                                                    PPvalue[i] = vs;
                                                }
                                                else
                                                {
                                                    PPvalue[i] = "";
                                                }

                                            }
                                        }
                                        else
                                        {
                                            // Outside a group only this control is set, and only
                                            // when its list has items.
                                            if (objControl.Items.Count > 0)
                                            {
                                                string vs = SwilConvert.ToString(dr[AttrColumn]);
                                                objControl.SelectedValue = vs;
                                                objControl.SetSelectedValueOnValueChange(vs);
                                                PPvalue[i] = vs;
                                            }
                                            else
                                            {
                                                PPvalue[i] = "";
                                            }
                                        }
                                        break;
                                    }

                                // The entry-number series control first has its drop-down filled
                                // for Tranalias. It then follows the same grouped or single
                                // selection as the combo box, except that in a group
                                // ValueChangeClick runs first on the control named by ValueSeq.
                                case "SwilWebcmbEntryNo":
                                    {
                                        cboSeries objControl = (cboSeries)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + AttrSeqNumber);
                                        objControl.SetDropDown("", "", 0, "", 0, Tranalias);
                                        if (ValueSeq != "" & ValueSeq != "0")
                                        {
                                            objControl = (cboSeries)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + ValueSeq);
                                            ValueChangeClick(objControl);
                                            SwilDataControls.DataSets.drDynamicFrmDtl[] drDynFrm = dsFormDetails.DynamicFrmDtl.GetSelectedRows("ValueSeq='" + ValueSeq + "'");
                                            for (int j = 0; j < drDynFrm.Length; j++)
                                            {
                                                SwilDataControls.DataSets.drDynamicFrmDtl drDynFrmSub = drDynFrm[j];
                                                objControl = (cboSeries)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + drDynFrmSub.AttrSeqNumber);
                                                if (objControl.Items.Count > 0)
                                                {
                                                    string vs = SwilConvert.ToString(dr[drDynFrmSub.AttrColumn.ToString()]);
                                                    objControl.SelectedValue = vs;
                                                    objControl.SetSelectedValueOnValueChange(vs);
                                                    PPvalue[i] = vs;
                                                }
                                                else
                                                {
                                                    PPvalue[i] = "";
                                                }

                                            }
                                        }
                                        else
                                        {
                                            if (objControl.Items.Count > 0)
                                            {
                                                string vs = SwilConvert.ToString(dr[AttrColumn]);
                                                objControl.SelectedValue = vs;
                                                objControl.SetSelectedValueOnValueChange(vs);
                                                PPvalue[i] = vs;
                                            }
                                            else
                                            {
                                                PPvalue[i] = "";
                                            }
                                        }
                                        break;
                                    }

                                case "CheckBox":
                                case "SwilCheckBox":
                                    {
                                        SwilControlsWPF.SwilCheckBox objControl = (SwilControlsWPF.SwilCheckBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + AttrSeqNumber);
                                        // The column text is converted to a bool for the tick, but
                                        // the raw text, not the bool, is recorded in PPvalue.
                                        objControl.IsChecked = SwilConvert.ToBoolean(dr[AttrColumn].ToString());
                                        PPvalue[i] = dr[AttrColumn].ToString();
                                        break;
                                    }

                                case "TextBox":
                                case "BarcodeTextBox":
                                    {
                                        SwilControlsWPF.SwilTextBox objControl = (SwilControlsWPF.SwilTextBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + AttrSeqNumber);
                                        // The old text is kept so that ValueChangeClick runs only
                                        // when loading changed what the box shows. A non-blank
                                        // Expression overrides the column value; for example, a
                                        // box showing "A" with a column of "A" and an expression
                                        // giving "B" ends with "B" and fires the event.
                                        string str = SwilConvert.ToString(objControl.Text);
                                        objControl.Text = dr[AttrColumn].ToString();
                                        if (objControl.Expression.Trim().Length > 0)
                                        {
                                            objControl.Text = GetEvaluatedValue(objControl.Expression);
                                        }
                                        if (str != objControl.Text)
                                        {
                                            ValueChangeClick(objControl);
                                        }
                                        break;
                                    }

                                case "EncryptedTextBox":
                                    {
                                        SwilControlsWPF.SwilTextBox objControl = (SwilControlsWPF.SwilTextBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + AttrSeqNumber);
                                        string str = SwilConvert.ToString(objControl.Text);
                                        // This works like the plain text box, but both the stored
                                        // column value and the evaluated expression pass through
                                        // SystemClass.General.Decrypt before they are shown and
                                        // compared.
                                        objControl.Text = SystemClass.General.Decrypt(dr[AttrColumn].ToString());
                                        if (objControl.Expression.Trim().Length > 0)
                                        {
                                            objControl.Text = SystemClass.General.Decrypt(GetEvaluatedValue(objControl.Expression));
                                        }
                                        if (str != objControl.Text)
                                        {
                                            ValueChangeClick(objControl);
                                        }
                                        break;
                                    }

                                case "Calendar":
                                    {
                                        // The shown date is captured as text in the same form used
                                        // in the comparison below, so only a real change of date
                                        // triggers ValueChangeClick.
                                        string str = "";
                                        SwilControlsWPF.SwilDatePicker objControl = (SwilControlsWPF.SwilDatePicker)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + AttrSeqNumber);
                                        // With AllowNull the raw SelectedDate, possibly null, is
                                        // captured; otherwise it passes through
                                        // SwilConvert.ToDateTime first, matching how the date is
                                        // set below.
                                        if (objControl.AllowNull)
                                        {
                                            str = SwilConvert.ToString(objControl.SelectedDate);
                                        }
                                        else
                                        {
                                            str = SwilConvert.ToString(SwilConvert.ToDateTime(objControl.SelectedDate));
                                        }
                                        if (objControl.AllowNull)
                                        {
                                            // With AllowNull an empty column clears the date;
                                            // without it, the column text always goes through
                                            // SwilConvert.ToDateTime, empty or not.
                                            if (SwilConvert.ToString(dr[AttrColumn]).Length == 0)
                                            {
                                                objControl.SelectedDate = null;
                                            }
                                            else
                                            {
                                                objControl.SelectedDate = SwilConvert.ToDateTime(dr[AttrColumn].ToString());
                                            }
                                        }
                                        else
                                        {
                                            objControl.SelectedDate = SwilConvert.ToDateTime(dr[AttrColumn].ToString());
                                        }

                                        if (str != SwilConvert.ToString(objControl.SelectedDate))
                                        {
                                            ValueChangeClick(objControl);
                                        }
                                        break;
                                    }

                                case "AutoComplete":
                                    {
                                        txtAutoComplete objControl = (txtAutoComplete)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + AttrSeqNumber);
                                        // When IDQuery is set, AddExtraParams adds the current
                                        // getIDValue and getIDText and the query runs through the
                                        // web service. A non-empty result becomes both IDValue and
                                        // IDText; otherwise the getIDValue and getIDText fields
                                        // are used. The ID values are set before SetDropDown and
                                        // the selection after it.
                                        if (drDetail.IDQuery != "")
                                        {
                                            string[] sParam = new string[0];
                                            object[] oParam = new object[0];
                                            string ExQry = drDetail.IDQuery;
                                            ExQry = AddExtraParams(ExQry, true, getIDValue, getIDText);
                                            string ReturnValue = SwilConvert.ToString(wsObjfrm.ExecuteClientQueryReturnObject(ExQry, sParam, oParam));
                                            if (ReturnValue != "")
                                            {
                                                objControl.IDValue = ReturnValue;
                                                objControl.IDText = ReturnValue;
                                            }
                                            else
                                            {
                                                objControl.IDValue = getIDValue;
                                                objControl.IDText = getIDText;
                                            }
                                        }
                                        else
                                        {
                                            objControl.IDValue = getIDValue;
                                            objControl.IDText = getIDText;
                                        }
                                        objControl.SetDropDown();
                                        string vs = SwilConvert.ToString(dr[AttrColumn].ToString());
                                        objControl.SelectedValue = vs;
                                        objControl.SetSelectedValueOnValueChange(vs);
                                        break;
                                    }

                                case "ProductAutoComplete":
                                    {
                                        // This control is a Windows Forms control inside a
                                        // WindowsFormsHost, so the host is found by name and its
                                        // Child is cast. Its list is built for the stored ID, the
                                        // ID is selected, and the text comes from the
                                        // AttrDataTxtField column, which must also be in the data
                                        // or the indexer throws.
                                        Trekker07.Custom_Controls.cboProduct objControl = (Trekker07.Custom_Controls.cboProduct)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + AttrSeqNumber)).Child;
                                        objControl.SetDropDown(dr[AttrColumn].ToString());
                                        string vs = SwilConvert.ToString(dr[AttrColumn].ToString());
                                        objControl.SelectedValue = SwilConvert.ToString(dr[AttrColumn]);
                                        objControl.SetSelectedValueOnValueChange(vs);
                                        objControl.Text = dr[AttrDataTxtField].ToString();
                                        break;
                                    }

                                case "CustomerAutoComplete":
                                    {
                                        // Same steps as the product control, for the customer
                                        // control hosted the same way.
                                        Trekker07.Custom_Controls.cboCustomer objControl = (Trekker07.Custom_Controls.cboCustomer)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + AttrSeqNumber)).Child;
                                        objControl.SetDropDown(dr[AttrColumn].ToString());
                                        string vs = SwilConvert.ToString(dr[AttrColumn].ToString());
                                        objControl.SelectedValue = SwilConvert.ToString(vs);
                                        objControl.SetSelectedValueOnValueChange(vs);
                                        objControl.Text = dr[AttrDataTxtField].ToString();
                                        break;
                                    }

                                case "VendorAutoComplete":
                                    {
                                        // Same steps as the product control, for the vendor
                                        // control hosted the same way.
                                        Trekker07.Custom_Controls.cboVendor objControl = (Trekker07.Custom_Controls.cboVendor)((System.Windows.Forms.Integration.WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + AttrSeqNumber)).Child;
                                        objControl.SetDropDown(dr[AttrColumn].ToString());
                                        string vs = SwilConvert.ToString(dr[AttrColumn].ToString());
                                        objControl.SelectedValue = vs;
                                        objControl.SetSelectedValueOnValueChange(vs);
                                        objControl.Text = dr[AttrDataTxtField].ToString();
                                        break;
                                    }

                                case "PictureDialog":
                                    {
                                        btnPictureDialog objControl = (btnPictureDialog)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + AttrSeqNumber);
                                        // The stored column text is handed to the picture button
                                        // unchanged.
                                        objControl.PictureDefination = dr[AttrColumn].ToString();
                                        break;
                                    }

                                case "CaptureImage":
                                    {
                                        btnCaptureImage objControl = (btnCaptureImage)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + AttrSeqNumber);
                                        // The stored column text is handed to the capture button
                                        // unchanged.
                                        objControl.PictureDefination = dr[AttrColumn].ToString();
                                        break;
                                    }

                                case "FontDialog":
                                    {
                                        btnFontDialog objControl = (btnFontDialog)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + AttrSeqNumber);
                                        // The raw font text is always stored on the button, but
                                        // SetFontStyle runs only for a non-empty value, since an
                                        // empty one has no parts to read.
                                        objControl.SetFont = SwilConvert.ToString(dr[AttrColumn]);
                                        if (SwilConvert.ToString(dr[AttrColumn]) != "")
                                        {
                                            SetFontStyle(objControl, SwilConvert.ToString(dr[AttrColumn]));
                                        }
                                        break;
                                    }

                                case "ColorDialog":
                                    {
                                        btnColorDialog objControl = (btnColorDialog)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + AttrSeqNumber);
                                        // The colour text is always stored as is; the background
                                        // is changed through SetColor only for a non-empty value.
                                        objControl.strColor = SwilConvert.ToString(dr[AttrColumn]);
                                        if (SwilConvert.ToString(dr[AttrColumn]) != "")
                                        {
                                            objControl.Background = SetColor(SwilConvert.ToString(dr[AttrColumn]));
                                        }
                                        break;
                                    }

                                case "Grid":
                                    {
                                        SwilControlsWPF.SwilTrueDbGrid dgGrid = (SwilControlsWPF.SwilTrueDbGrid)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + AttrSeqNumber);
                                        // Uses the row at index i of DynamicFrmDtl, which is only
                                        // the current drDetail while i stays in step with the foreach.
                                        AddDataToGrid(dsFormDetails.DynamicFrmDtl[i], dgGrid, dsFormDetails.DynamicFrmDtl[i].ValueSeq, ControlVal);
                                        break;
                                    }

                            }
                        }
                        // Every row with a matching column, and every grid, records PPvalue[i] and
                        // its sequence number at the same index. Cases that do not set PPvalue[i]
                        // (text boxes, dates, auto-completes, dialog buttons and grids) pass on
                        // whatever that slot already held.
                        PtPVal[i] = PPvalue[i];
                        PtControlSeq[i] = AttrSeqNumber;
                    }
                    else
                    {
                        // A row whose column is missing gets a blank value but keeps any earlier
                        // PtPVal and PtControlSeq entries.
                        PPvalue[i] = "";
                    }
                }
                // i advances for every detail row, including skipped ones, so it stays the row's
                // index in DynamicFrmDtl.
                i++;
            }

        }

        /// <summary>
        /// Applies a comma-separated font description to a control: part 0 is the family, part 1
        /// the size, part 2 a style after a seven-character prefix, and part 3 an extra style. For
        /// example, "Arial, 12pt, style=Bold, Italic" sets Arial, size 12, bold, then italic. Parts
        /// after the fourth are ignored.
        /// </summary>
        private void SetFontStyle(System.Windows.Controls.Control objControl, string Attrfontdisplay)
        {
            // A font with no style part is regular.
            objControl.FontWeight = System.Windows.FontWeights.Normal;
            objControl.FontStyle = System.Windows.FontStyles.Normal;
            string[] words = Attrfontdisplay.Split(',');
            int i = 0;
            foreach (string word in words)
            {
                if (i == 0)
                {
                    string str = words[0];
                    System.Windows.Media.FontFamilyConverter ffc = new System.Windows.Media.FontFamilyConverter();
                    System.Windows.Media.FontFamily NewFont = (System.Windows.Media.FontFamily)ffc.ConvertFromString(str);
                    objControl.FontFamily = NewFont;
                }
                else if (i == 1)
                {
                    // The size is the text before the first 'p', read with the invariant culture,
                    // so " 10.5pt" gives 10.5 in any locale and the leading space is allowed. A
                    // part with no 'p' makes IndexOf return -1, and Remove then throws.
                    int pos = words[1].IndexOf('p');
                    string fr = words[1].Remove(pos);
                    objControl.FontSize = Convert.ToDouble(fr, System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (i == 2)
                {
                    // Substring(7) drops the first seven characters, so " style=Bold" becomes
                    // "Bold"; a part shorter than seven characters throws. Both " B" and "B" are
                    // checked, so one leading space is tolerated.
                    string str = words[2].Substring(7);
                    if (str.StartsWith(" B") | str.StartsWith("B"))
                    {
                        objControl.FontWeight = System.Windows.FontWeights.Bold;
                    }
                    else if (str.StartsWith(" I") | str.StartsWith("I"))
                    {
                        objControl.FontStyle = System.Windows.FontStyles.Italic;
                    }
                    else
                    {
                        // Any style other than bold or italic resets both, even if the control had
                        // been styled before.
                        objControl.FontWeight = System.Windows.FontWeights.Normal;
                        objControl.FontStyle = System.Windows.FontStyles.Normal;
                    }
                }
                else if (i == 3)
                {
                    string str = words[3];
                    // A fourth part that is not italic (underline, strikeout) keeps the weight
                    // and style of part 2.
                    if (str.StartsWith("I") | str.StartsWith(" I"))
                    {
                        objControl.FontStyle = System.Windows.FontStyles.Italic;
                    }
                }
                i++;
            }
        }

        #region "Control Events

       private void btnAccount_Click(object sender, RoutedEventArgs e)
        {
            ActivateAccountFilter();
        }

        /// <summary>
        /// Opens the account filter dialog preloaded with the shared region, area, station,
        /// locality, account-group and referrer trees. After it closes, the filter text and all the
        /// trees except the referrer tree are read back.
        /// </summary>
        private void ActivateAccountFilter()
        {
            // The filter is cleared before the dialog opens, so whatever the dialog returns, empty
            // included, replaces the old one.
            strFilterAcc = "";
            frmFilterAccount frm = new frmFilterAccount();
            frm.RegionTree = RegionTree;
            frm.AreaTree = AreaTree;
            frm.StationTree = StationTree;
            frm.LocalityTree = LocalityTree;
            frm.AcGroupTree = AcGroupTree;
            frm.ReferByTree = ReferByTree;
            frm.ShowDialog(ParentForm);
            strFilterAcc = frm.strFilterParty;
            // btnAccFltr records whether a non-empty account filter came back.
            if (strFilterAcc != "")
            {
                btnAccFltr = true;
            }
            else
            {
                btnAccFltr = false;
            }
            RegionTree = frm.RegionTree;
            AreaTree = frm.AreaTree;
            StationTree = frm.StationTree;
            LocalityTree = frm.LocalityTree;
            AcGroupTree = frm.AcGroupTree;

        }

        private void btnCustomer_Click(object sender, RoutedEventArgs e)
        {

            // The customer, vendor and account dialogs use the same tree fields, so a choice made
            // in one is the starting point of the others. The result goes to strFilterParty, which
            // the vendor dialog also writes, so whichever of the two ran last decides it.
            frmFilterCustomer frm = new frmFilterCustomer();
            frm.RegionTree = RegionTree;
            frm.AreaTree = AreaTree;
            frm.StationTree = StationTree;
            frm.LocalityTree = LocalityTree;
            frm.AcGroupTree = AcGroupTree;
            frm.ReferByTree = ReferByTree;
            frm.ShowDialog(ParentForm);
            strFilterParty = frm.strFilterParty;
            RegionTree = frm.RegionTree;
            AreaTree = frm.AreaTree;
            StationTree = frm.StationTree;
            LocalityTree = frm.LocalityTree;
            AcGroupTree = frm.AcGroupTree;
            ReferByTree = frm.ReferByTree;
        }

        private void btnVendor_Click(object sender, RoutedEventArgs e)
        {

            // This mirrors the customer filter, including writing the shared strFilterParty and
            // all six trees back.
            frmFilterVendor frm = new frmFilterVendor();
            frm.RegionTree = RegionTree;
            frm.AreaTree = AreaTree;
            frm.StationTree = StationTree;
            frm.LocalityTree = LocalityTree;
            frm.AcGroupTree = AcGroupTree;
            frm.ReferByTree = ReferByTree;
            frm.ShowDialog(ParentForm);
            strFilterParty = frm.strFilterParty;
            RegionTree = frm.RegionTree;
            AreaTree = frm.AreaTree;
            StationTree = frm.StationTree;
            LocalityTree = frm.LocalityTree;
            AcGroupTree = frm.AcGroupTree;
            ReferByTree = frm.ReferByTree;
        }

        private void btnProduct_Click(object sender, RoutedEventArgs e)
        {
            ProductClick();
        }

        /// <summary>
        /// Runs the product filter with VendorID 0 and the current product filter, location filter
        /// and product trees. It copies the dialog's values back after it closes, so the next call
        /// reopens with the same selection.
        /// </summary>
        public void ProductClick()
        {

            frmFilterProduct frm = new frmFilterProduct();
            frm.VendorID = 0;
            frm.strFilterProduct = strFilterProduct;
            frm.strFilterLocationIDs = strFilterLocation;
            frm.CategoryTree = CategoryTree;
            frm.MarketingTree = MarketingTree;
            frm.BrandTree = BrandTree;
            frm.AttributeTree = AttributeTree;
            frm.ProductTree = ProductTree;
            frm.StrengthTree = StrengthTree;
            frm.ShowDialog(ParentForm);
            strFilterProduct = frm.strFilterProduct;
            strFilterLocation = frm.strFilterLocationIDs;
            CategoryTree = frm.CategoryTree;
            MarketingTree = frm.MarketingTree;
            BrandTree = frm.BrandTree;
            AttributeTree = frm.AttributeTree;
            ProductTree = frm.ProductTree;
            StrengthTree = frm.StrengthTree;
        }

        #endregion

        public string GetName()
        {

            // FormID is padded to 20 characters before StepID, so FormID 15 and StepID 2 give
            // "15", 18 spaces, then "2". A FormID of 20 or more characters gets no padding and
            // runs straight into the StepID.
            return FormID.ToString().PadRight(20) + StepID.ToString();
        }

        /// <summary>
        /// Loads the mail and SMS schedules for this form ('F' with FormID and an empty party list)
        /// into dsScheduleTran for SetScheduleParty. IsSchedule is set to true when rows exist and
        /// left as it was otherwise.
        /// </summary>
        public void SetScheduleTran()
        {

            string strSearchPartyIDs = "";
            dsScheduleTran = objSendSMS.wsGetMailSMSScheduleDetails('F', SwilConvert.ToInt64(FormID), strSearchPartyIDs);
            if (dsScheduleTran.Tables[0].Rows.Count > 0)
            {
                IsSchedule = true;
            }
        }

        /// <summary>
        /// For each schedule row whose MailFlag is 'E', builds the message from its template and
        /// mails it when the row has an e-mail address, printing an attachment first when the row
        /// asks for one.
        /// </summary>
        private void SetScheduleParty()
        {
            bool SendToList;
            string messageDetail, CompanyMobileNo, CompanyAddress, CompanyName, PKIDName;
            string reciverTo = "";
            string Subject;
            int StrIndex, EndIndex;
            string BccID = "";
            foreach (DataRow drParty in dsScheduleTran.Tables[0].Rows)
            {
                SendToList = SwilConvert.ToBoolean(drParty["SendToList"]);
                // A row is handled when it is not sent to a list, or when it is and has an
                // address; a row with no address is still dropped by the reciverTo check below.
                if ((SendToList == false) || ((SendToList == true) && (SwilConvert.ToString(drParty["EMailID"]).Length > 0)))
                {
                    if (SwilConvert.ToChar(drParty["MailFlag"]) == 'E')
                    {
                        messageDetail = SwilConvert.ToString(drParty["Message"]);
                        CompanyMobileNo = SystemClass.General.objSystemDef.Contact2;
                        CompanyAddress = SystemClass.General.objSystemDef.CompanyAdd;
                        CompanyName = SystemClass.General.objSystemDef.CompanyName;
                        // Each "Trn.<name>" placeholder is replaced by the value of the field
                        // of that name, as an expression "&name&" of the form gets it.
                        if (messageDetail.Contains("Trn.<"))
                        {
                            // Adding 5 skips the five characters of "Trn.<", so for "Dear
                            // Trn.<PartyName>," the name read is "PartyName". A "Trn.<" with no
                            // later ">" makes the length negative, and Substring throws.
                            StrIndex = messageDetail.IndexOf("Trn.<") + 5;
                            EndIndex = messageDetail.IndexOf(">", StrIndex);
                            PKIDName = messageDetail.Substring(StrIndex, EndIndex - StrIndex);
                        }
                        else
                        {
                            PKIDName = "";
                        }
                        // Each pass replaces every occurrence of the found placeholder and then
                        // looks for the next one, so "Trn.<A> and Trn.<B>" takes two passes. The
                        // loop ends once no "Trn.<" remains.
                        while (PKIDName != "")
                        {
                            messageDetail = messageDetail.Replace("Trn.<" + PKIDName + ">", GetEvaluatedValue("&" + PKIDName + "&"));
                            if (messageDetail.Contains("Trn.<"))
                            {
                                StrIndex = messageDetail.IndexOf("Trn.<") + 5;
                                EndIndex = messageDetail.IndexOf(">", StrIndex);
                                PKIDName = messageDetail.Substring(StrIndex, EndIndex - StrIndex);
                            }
                            else
                            {
                                PKIDName = "";
                            }

                        }

                        // Company placeholders are filled from the system definitions after the
                        // transaction fields.
                        messageDetail = messageDetail.Replace("<CompanyName>", CompanyName);
                        messageDetail = messageDetail.Replace("<CompanyAddress>", CompanyAddress);
                        messageDetail = messageDetail.Replace("<CompanyMobileNo>", CompanyMobileNo);


                        reciverTo = SwilConvert.ToString(drParty["EMailID"]);
                        Subject = SwilConvert.ToString(drParty["Subject"]);
                        BccID = SwilConvert.ToString(drParty["BCCID"]);
                        if (reciverTo != "")
                        {
                            // SetPrint must run before mailing, because it leaves the file path in
                            // AttachmentFile, which SetPartyTransactionMail reads and then clears.
                            if (SwilConvert.ToBoolean(drParty["SendAttachment"]) == true)
                            {
                                SetPrint(true, SwilConvert.ToString(drParty["AttachmentType"]));
                            }
                            SetPartyTransactionMail(SwilConvert.ToInt64(drParty["PKID"]), reciverTo, messageDetail, Subject, BccID);
                        }

                    }
                }

            }
        }

        /// <summary>
        /// Opens the mail dialog modally. When AttachmentFile is set, the file and the schedule ID
        /// are passed; otherwise only the address, message, subject and BCC are. AttachmentFile is
        /// cleared afterwards so the next mail does not pick up this file.
        /// </summary>
        public void SetPartyTransactionMail(long ScheduleID, string reciverTo, string messageDetail, string Subject, string BCCID)
        {
            frmMail objMail;
            if (AttachmentFile != "")
            {
                objMail = new frmMail(ScheduleID, reciverTo, messageDetail, AttachmentFile, true, Subject, BCCID);
            }
            else
            {
                objMail = new frmMail(reciverTo, messageDetail, Subject, BCCID);
            }
            objMail.SetSchedule = true;
            objMail.ShowDialog(ParentForm);
            AttachmentFile = "";
            objMail.Close();
            objMail = null;
        }

        /// <summary>
        /// Builds or reuses the report and prints it through SetPrintData. A new report is made
        /// only when none exists or the last one was disposed; SetParametrs first fills the
        /// dot-matrix, copies, page length, thermal and printer fields by ref, while the returned
        /// ReportPath is not kept.
        /// </summary>
        public void SetPrint(bool IsPrintPreview, string AttachmentType)
        {
            try
            {
                if (objReport == null || objReport.IsDisposed)
                {
                    string ReportPath = "";
                    objwsService.SetParametrs(SwilConvert.ToString(FormID), ref IsDotMatrix, ref NoOfCopies, ref PageLength, ref ReportPath, ref IsThermal, ref PrinterName);
                    objReport = new Report("DYNM", dsFormDetails.DynamicFrmTrn[0].AttrFormName, IsPrintPreview, IsDotMatrix, PageLength, IsThermal);
                    objReport.c1Report1.DataSource.ConnectionString = null;
                }

                // A missing format is reported with GetName as the format's name. A missing format
                // or a cancelled report is closed instead of printed.
                if (!objReport.IsFormatExist)
                {
                    MessageClass.Show("PrnPrewImpFrmt", GetName());
                }
                if (objReport.c1Report1.Cancel == false && objReport.IsFormatExist == true)
                {
                    SetPrintData(IsPrintPreview, AttachmentType);
                }
                else
                {
                    objReport.Close();
                }
            }
            catch (Exception exc)
            {
                MessageClass.ErrorHandling("NtConReqField", exc, true, "Format not Contain Required Fields", "SetPrint");
                // If creating the report threw, there is none to close.
                if (objReport != null)
                    objReport.Close();
            }

        }

        /// <summary>
        /// Passes the data set and report to PrintData.Print and, on success, turns the report into
        /// an attachment when a type is given.
        /// </summary>
        public void SetPrintData(bool IsPrintPreview, string AttachmentType)
        {
            bool IsTranService = false;
            // The web service goes to the print routine only when its type derives from wsTran.
            // IsSubclassOf is false for an object whose type is exactly wsTran, so such an object
            // is passed as null too.
            if (objwsBase != null)
            {
                IsTranService = objwsBase.GetType().IsSubclassOf(typeof(wsTrekkerWinServices.wsTran));
            }

            // When no data has been loaded, dsValue is printed instead, if there is one.
            if (dsGetData == null || dsGetData.Tables.Count == 0)
            {
                if (dsValue != null)
                {
                    dsGetData = dsValue;
                }
            }
            // A failed print closes the report. On success with a non-empty attachment type,
            // CreateAttachment gets the type and FormHeading, and its result is kept in
            // AttachmentFile for the mail step.
            if (!PrintData.Print(objReport, IsPrintPreview, "DYNM", NoOfCopies, PageLength, true, IsTranService ? (wsTrekkerWinServices.wsTran)objwsBase : null, AttachmentType, dsGetData, dsReport))
            {
                objReport.Close();
                return;
            }
            else
            {
                if (AttachmentType != "")
                {
                    AttachmentFile = objReport.CreateAttachment(AttachmentType, FormHeading);
                }
            }

        }

        #region "GridSetup"
        /// <summary>
        /// Gives a grid a context menu with three items: apply layout, save layout and export to
        /// Excel. The layout handlers act on all of tblControls.Children rather than only the grid
        /// that was clicked.
        /// </summary>
        private void CreateGridContextMenu(SwilControlsWPF.SwilTrueDbGrid dg)
        {
            System.Windows.Controls.ContextMenu cm = new System.Windows.Controls.ContextMenu();
            System.Windows.Controls.MenuItem mnu1 = new System.Windows.Controls.MenuItem();
            mnu1.Header = "Set Grid Layout";
            mnu1.Click += new System.Windows.RoutedEventHandler(mnuSetGridLayout_Click);

            System.Windows.Controls.MenuItem mnu3 = new System.Windows.Controls.MenuItem();
            mnu3.Header = "Save Layout";
            mnu3.Click += new System.Windows.RoutedEventHandler(mnuSaveGridLayout_Click);

            System.Windows.Controls.MenuItem mnu4 = new System.Windows.Controls.MenuItem();
            mnu4.Header = "Export To Excel";
            mnu4.Click += new System.Windows.RoutedEventHandler(mnuExport_Click);

            cm.Items.Add(mnu1);
            cm.Items.Add(mnu3);
            cm.Items.Add(mnu4);
            dg.ContextMenu = cm;
        }



        private void mnuExport_Click(object sender, RoutedEventArgs e)
        {
            // ParentForm must be a frmDynamic; when this control is hosted by any other form, the
            // cast throws InvalidCastException.
            Trekker07.Utilities.frmDynamic f = (Trekker07.Utilities.frmDynamic)this.ParentForm;
            f.ExportToExcel();
        }

        private void mnuSaveGridLayout_Click(object sender, RoutedEventArgs e)
        {
            // Saves the column settings of the grids first, then the form position, then shows the
            // LaySave confirmation.
            SaveGridColProperties(tblControls.Children);
            Trekker07.Utilities.frmDynamic f = (Trekker07.Utilities.frmDynamic)this.ParentForm;
            f.SetFormPosition();
            MessageClass.Show("LaySave", true);
        }

        private void mnuSetGridLayout_Click(object sender, RoutedEventArgs e)
        {
            SetGridLayout(tblControls.Children);
        }
        /// <summary>
        /// Only direct children of the collection are checked, so a grid nested inside another
        /// panel is not saved. Each grid found goes to the overload that takes a single grid.
        /// </summary>
        public void SaveGridColProperties(UIElementCollection conCollection)
        {
            foreach (object c in conCollection)
            {
                if (c is SwilControlsWPF.SwilTrueDbGrid)
                {
                    SwilControlsWPF.SwilTrueDbGrid dg = (SwilControlsWPF.SwilTrueDbGrid)c;
                    this.SaveGridColProperties(dg);
                }

            }

        }
        #endregion
    }

    
}
