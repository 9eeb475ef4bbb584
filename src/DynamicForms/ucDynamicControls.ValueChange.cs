/*
 * Handles user actions on the generated form controls: a button click opens another form with the
 * value of the control linked to it, and a value change reads the new value by control type,
 * writes it into the data set and refreshes the controls that hang on it. Each control is
 * described by a row in dsFormDetails.DynamicFrmDtl, keyed by AttrSeqNumber, and lives under
 * tblControls as "Ctrl" plus that number. ValueChangeClick drives RefreshDependentControl and
 * RefreshExpressionControl, and a text box whose text changes calls ValueChangeClick again, so one
 * edit can cascade through a chain of ValueSeq links. The fields ControlVal and ServiceName carry
 * state between these calls.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Serialization;
using C1.WPF.DataGrid;
using Trekker07.Custom_Controls;
using C1.Win.C1FlexGrid;
using System.Windows.Forms.Integration;
using SwilControlsWPF;
using GeneralClass;
using SwilDataControls.DataSets;
using wsTrekkerWinServices;
using DynamicForms.CustomControls;

namespace DynamicForms
{
    /// <summary>
    /// Interaction logic for ucDynamicControls.xaml
    /// </summary>
    public partial class ucDynamicControls : UserControl
    {
        /// <summary>
        /// Opens the form whose ID the clicked button carries. If the button also names a linked
        /// control through SeqVal, that control's value is passed on. When the button's form ID is
        /// zero or less, nothing happens.
        /// </summary>
        private void btnOnClick(object sender, RoutedEventArgs e)
        {
            long formID = SwilConvert.ToInt64(((SwilButton)sender).ButtonFormID);
            // Stays an empty string when the button has no SeqVal, so the branches below that test
            // for a non-empty value are skipped.
            object ctrlValue = "";
            if (formID > 0)
            {
                string ctrlType = "";
                if (SwilConvert.ToString(((SwilButton)sender).SeqVal) != "")
                {
                    // The control "Ctrl" + SeqVal must exist under tblControls, because its type
                    // name is read straight from the node that is found. That type name later
                    // picks the XML branch.
                    ctrlType = LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + ((SwilButton)sender).SeqVal).GetType().Name;
                    ctrlValue = GetValueOfControl(ref nullCount, ((SwilButton)sender).SeqVal, ctrlType, false, "");
                }

                // Call New Style Dynamic Form
                object frmInstance = null;
                // Form IDs above this bound are opened as frmDynamic with the value as text. All
                // other IDs are created through the main form.
                if (formID > 10000)
                {
                    frmInstance = new Trekker07.Utilities.frmDynamic(formID, SwilConvert.ToString(ctrlValue), getIDText);
                }
                else
                {
                    // Called through reflection. The main form must have a public GetFormInstance
                    // method taking a form ID string and a flag; otherwise method is null and
                    // Invoke throws.
                    Type t = SystemClass.General.gblMainForm.GetType();
                    MethodInfo method = t.GetMethod("GetFormInstance");
                    frmInstance = method.Invoke(SystemClass.General.gblMainForm, new object[] { formID.ToString(), true });

                    // A grid value is stored as DataSet XML (see the Grid case in
                    // RefreshDependentControl), and DataSet.GetXml wraps an unnamed data set in a
                    // NewDataSet root. The closing tag is therefore the test for a grid holding
                    // rows.
                    if (ctrlType == "SwilTrueDbGrid" && SwilConvert.ToString(ctrlValue) != "" && SwilConvert.ToString(ctrlValue).Contains("</NewDataSet>"))
                    {
                        t = SystemClass.General.gblMainForm.GetType();
                        method = t.GetMethod("ShowFormFromDynamic");
                        // ShowFormFromDynamic gets zero for both IDs here, and the object it
                        // returns replaces the instance that is shown.
                        frmInstance = method.Invoke(SystemClass.General.gblMainForm, new object[] { frmInstance, 0, 0, true, "", "", 0, 0 });

                        // The XML goes into a DynamicXML property when the form has one. Otherwise
                        // it goes into the first member of that name, which the cast requires to
                        // be a field.
                        PropertyInfo p1 = frmInstance.GetType().GetProperty("DynamicXML");
                        if (p1 != null)
                        {
                            p1.SetValue(frmInstance, ctrlValue);
                        }
                        else if (frmInstance.GetType().GetMember("DynamicXML").Count() > 0)
                        {
                            var memberInfo = (FieldInfo)frmInstance.GetType().GetMember("DynamicXML")[0];
                            if (memberInfo != null)
                                memberInfo.SetValue(frmInstance, ctrlValue);
                        }

                    }
                    else if (SwilConvert.ToString(ctrlValue) != "")
                    {
                        long li_Tranno, li_OurID;
                        // The value must be at least 24 characters long: characters 0–11 hold the
                        // OurID and characters 12–23 the Tranno, each padded and trimmed. For
                        // example, "          15          42" gives OurID 15 and Tranno 42. A
                        // shorter value makes Substring throw.
                        li_Tranno = SwilConvert.ToInt64(ctrlValue.ToString().Substring(12, 12).Trim());
                        li_OurID = SwilConvert.ToInt64(ctrlValue.ToString().Substring(0, 12).Trim());

                        t = SystemClass.General.gblMainForm.GetType();
                        method = t.GetMethod("ShowFormFromDynamic");
                        frmInstance = method.Invoke(SystemClass.General.gblMainForm, new object[] { frmInstance, li_Tranno, li_OurID, true, "", "", 0, 0 });
                    }
                }

                ((System.Windows.Forms.Form)frmInstance).ShowDialog(ParentForm);
            }
        }

        /// <summary>
        /// Adapter for C1 property-changed events. The event arguments are not used; only the
        /// sender matters.
        /// </summary>
        public void CtrlValueChange_Click(object sender, C1.WPF.PropertyChangedEventArgs<object> e)
        {
            ValueChangeClick(sender);
        }

        /// <summary>
        /// Reads the new value of the control that changed. It then stores that value in the data
        /// set, refreshes the data set and updates every control linked to this one.
        /// </summary>
        private void ValueChangeClick(object sender)
        {
            string ControlType = "";
            string ControlName = "";

            try
            {
                // WindowsFormsHost does not derive from the WPF Control class, so hosted Windows
                // Forms controls need the second, exact-type test. A subclass of WindowsFormsHost
                // matches neither test and leaves the name empty.
                if (sender.GetType().IsSubclassOf(typeof(Control)))
                {
                    ControlName = ((Control)sender).Name;
                }
                else if (sender.GetType() == typeof(WindowsFormsHost))
                {
                    ControlName = ((WindowsFormsHost)sender).Name;
                }
            }
            catch (Exception)
            {
                // When sender is null, GetType throws and the sequence kept in TimerValueSeq is
                // used as the control name instead.
                ControlName = this.TimerValueSeq;
            }

            // With no name, nothing is read or refreshed.
            if (ControlName.Trim().Length > 0)
            {
                string SequenceNo = SystemClass.General.GetNumber(ControlName).ToString();
                string ValueSeq = "";
                // Only the first matching detail row is used. Its ValueSeq names the control this
                // one feeds by expression.
                DataRow[] detailRows = dsFormDetails.DynamicFrmDtl.Select("AttrSeqNumber='" + SequenceNo + "'");
                if (detailRows.Length != 0)
                {
                    ValueSeq = SwilConvert.ToString(detailRows[0]["ValueSeq"]);
                    ControlType = detailRows[0]["AttrControlType"].ToString();
                    object ctrlVal;

                    // Stays "0" for types that set no value (the default case, a grid with no
                    // current row, or an entry-number box outside a transaction). In those cases
                    // dependents receive "0" as their parameter.
                    string getVal = "0";
                    switch (ControlType)
                    {
                        case "DropDownList":
                            ctrlVal = GetSelectedValue((SwilComboBox)LogicalTreeHelper.FindLogicalNode(tblControls, ControlName));
                            // A null selection is stored as "0", not as an empty string, so it is
                            // still written by SetDataTods below.
                            ControlVal = getVal = ctrlVal != null ? SwilConvert.ToString(ctrlVal) : "0";
                            if (detailRows[0]["AttrColumn"].ToString() == "ServiceName")
                            {
                                // Remembered so that RefreshDependentControl fills table and
                                // column combos from this service instead of running their
                                // queries.
                                ServiceName = ControlVal;
                            }
                            EnableQuery(ControlVal, ControlName);
                            break;
                        case "SwilWebcmbEntryNo":
                            // Applies only when the service object is a transaction service and
                            // dsMain holds data. The sender itself is cast to cboSeries rather
                            // than being looked up by name.
                            if (objwsBase.GetType().IsSubclassOf(typeof(wsTran)) && DataSetHasValue(dsMain))
                            {
                                ControlVal = getVal = SwilConvert.ToString(GetSelectedValue((DynamicForms.CustomControls.cboSeries)sender));
                                EnableQuery(ControlVal, ControlName);
                            }
                            break;
                        case "TextBox":
                        case "BarcodeTextBox":
                            ControlVal = getVal = SwilConvert.ToString(((SwilTextBox)LogicalTreeHelper.FindLogicalNode(tblControls, ControlName)).Text);
                            EnableQuery(ControlVal, ControlName);
                            break;
                        case "EncryptedTextBox":
                            // The stored value is the encrypted form of the typed text.
                            ControlVal = getVal = SwilConvert.ToString(SystemClass.General.Encrypt(((SwilTextBox)LogicalTreeHelper.FindLogicalNode(tblControls, ControlName)).Text));
                            EnableQuery(ControlVal, ControlName);
                            break;
                        case "CheckBox":
                        case "SwilCheckBox":
                            // Check boxes, calendars and the dialog buttons do not call
                            // EnableQuery; only the text, list and auto-complete types do.
                            ControlVal = getVal = SwilConvert.ToString(((SwilCheckBox)LogicalTreeHelper.FindLogicalNode(tblControls, ControlName)).IsChecked);
                            break;
                        case "Calendar":
                            // Nullable DateTime.ToString gives an empty string when no date is
                            // picked. The value written to the data set is then skipped, but the
                            // refresh still runs.
                            ControlVal = getVal = SwilConvert.ToString(((SwilDatePicker)LogicalTreeHelper.FindLogicalNode(tblControls, ControlName)).SelectedDate.ToString());
                            break;
                        case "AutoComplete":
                            ctrlVal = GetSelectedValue((DynamicForms.CustomControls.txtAutoComplete)LogicalTreeHelper.FindLogicalNode(tblControls, ControlName));
                            ControlVal = getVal = ctrlVal != null ? SwilConvert.ToString(ctrlVal) : "0";
                            EnableQuery(ControlVal, ControlName);
                            break;
                        case "ProductAutoComplete":
                            // The WindowsFormsHost must hold a cboProduct as its child; the next
                            // two cases follow the same pattern for customers and vendors.
                            ctrlVal = ((cboProduct)((WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, ControlName)).Child).SelectedValue;
                            ControlVal = getVal = SwilConvert.ToString(ctrlVal);
                            EnableQuery(ControlVal, ControlName);
                            break;
                        case "CustomerAutoComplete":
                            ctrlVal = ((cboCustomer)((WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, ControlName)).Child).SelectedValue;
                            ControlVal = getVal = SwilConvert.ToString(ctrlVal);
                            EnableQuery(ControlVal, ControlName);
                            break;
                        case "VendorAutoComplete":
                            ctrlVal = ((cboVendor)((WindowsFormsHost)LogicalTreeHelper.FindLogicalNode(tblControls, ControlName)).Child).SelectedValue;
                            ControlVal = getVal = SwilConvert.ToString(ctrlVal);
                            EnableQuery(ControlVal, ControlName);
                            break;
                        case "PictureDialog":
                            // The value is read from the existing control on the form.
                            ControlVal = getVal = SwilConvert.ToString(((btnPictureDialog)LogicalTreeHelper.FindLogicalNode(tblControls, ControlName)).PictureDefination);
                            break;
                        case "CaptureImage":
                            ControlVal = getVal = SwilConvert.ToString(((btnCaptureImage)LogicalTreeHelper.FindLogicalNode(tblControls, ControlName)).PictureDefination);
                            break;
                        case "FontDialog":
                            ControlVal = getVal = SwilConvert.ToString(((btnFontDialog)LogicalTreeHelper.FindLogicalNode(tblControls, ControlName)).SetFont);
                            break;
                        case "ColorDialog":
                            ControlVal = getVal = SwilConvert.ToString(((btnColorDialog)LogicalTreeHelper.FindLogicalNode(tblControls, ControlName)).strColor);
                            break;
                        case "Grid":
                            SwilTrueDbGrid dgDetail = ((SwilTrueDbGrid)LogicalTreeHelper.FindLogicalNode(tblControls, ControlName));
                            if (dgDetail.CurrentRow != null)
                            {
                                // The first column of the current grid row is the value passed on.
                                ControlVal = getVal = dgDetail.Columns[0].GetCellText(dgDetail.CurrentRow).ToString();
                            }
                            break;
                        default:
                            break;
                    }

                    // ControlVal is a field, so any case that does not assign it keeps the value
                    // from the previous change.
                    if (SwilConvert.ToString(ControlVal) != "")
                        SetDataTods(detailRows[0]["AttrColumn"].ToString(), ControlVal, detailRows[0]["TableName"].ToString());

                    // Runs even when the value is empty, so the data set is refreshed for cleared
                    // controls as well.
                    RefreshDataSet(ControlVal, detailRows[0]["TableName"].ToString(), detailRows[0]["ColumnName"].ToString());

                    // Rows whose ValueSeq points at this control are its dependents. Each one is
                    // refilled with getVal bound to the AttrValue parameter.
                    foreach (drDynamicFrmDtl drSeq in dsFormDetails.DynamicFrmDtl.GetSelectedRows("ValueSeq='" + SequenceNo + "'"))
                    {
                        SwilComboBox ddlParentControl, ddlChildControl;
                        RefreshDependentControl(SequenceNo, drSeq, out ddlParentControl, out ddlChildControl, getVal);
                    }
                    // The reverse link: this control's own ValueSeq names a single target whose
                    // expression is evaluated again.
                    if (ValueSeq != "")
                    {
                        foreach (DataRow drSeq in dsFormDetails.DynamicFrmDtl.Select("AttrSeqNumber='" + ValueSeq + "'"))
                        {
                            SwilComboBox ddlParentControl, ddlChildControl;
                            RefreshExpressionControl(SequenceNo, drSeq, out ddlParentControl, out ddlChildControl, getVal);

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Refills one dependent control (drSeq) after its parent, sequence AttrSeq, changed to
        /// AttrValue. How it refills depends on the dependent's control type. The out combos are
        /// set only in the drop-down case and are null otherwise.
        /// </summary>
        private void RefreshDependentControl(string AttrSeq, drDynamicFrmDtl drSeq, out SwilComboBox ddlParentControl,
out SwilComboBox ddlChildControl, object AttrValue)
        {

            // Stays empty when the row has no fill query. Several cases below then do nothing.
            string sqlQuery = "";
            if (drSeq["FillCmbQuery"].ToString() != "")
            {
                sqlQuery = AddExtraParams(drSeq["FillCmbQuery"].ToString(), true, getIDValue, getIDText);
            }
            bool isPassword = SwilConvert.ToBoolean(drSeq["IsPassword"]);
            string CtrlType = drSeq["AttrControlType"].ToString();

            ddlParentControl = null;
            ddlChildControl = null;

            switch (CtrlType)
            {
                case "DropDownList":
                    // The parent must itself be a SwilComboBox; otherwise the dependent list is
                    // left as it is.
                    if (LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + AttrSeq).GetType().Name.ToString() == "SwilComboBox")
                    {
                        ddlParentControl = (SwilComboBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + AttrSeq);
                        ddlChildControl = (SwilComboBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + drSeq["AttrSeqNumber"].ToString());

                        // A chosen service (not empty and not "0") takes priority over the row's
                        // query. The dependent is then filled with table names or column names,
                        // chosen by its AttrColumn.
                        if (ServiceName.ToString() != "" && ServiceName.ToString() != "0")
                        {
                            if (drSeq["AttrColumn"].ToString() == "TableName")
                            {
                                FillTableColumnCombo(true, ServiceName, ddlParentControl, ddlChildControl);
                            }
                            else if (drSeq["AttrColumn"].ToString() == "ColumnName")
                            {
                                FillTableColumnCombo(false, ServiceName, ddlParentControl, ddlChildControl);
                            }
                        }
                        else if (sqlQuery != "")
                        {
                            // The query gets the parent's value through the AttrValue parameter.
                            UIGeneralWPF.FillDropDown(sqlQuery, new string[] { "AttrValue" }, new object[] { AttrValue }, ddlChildControl,
                            drSeq["AttrDataTxtField"].ToString(), drSeq["AttrDataValField"].ToString(), "", "");
                        }
                    }
                    break;
                case "TextBox":
                case "BarcodeTextBox":
                    SwilTextBox tempTextBox = (SwilTextBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + drSeq["AttrSeqNumber"].ToString());
                    string evaReturnVal = "";
                    string prevText = SwilConvert.ToString(tempTextBox.Text);

                    // An expression, when present, wins over the fill query. The query runs only
                    // for boxes without one.
                    if (string.IsNullOrWhiteSpace(tempTextBox.Expression) && sqlQuery != "")
                    {
                        evaReturnVal = SwilConvert.ToString(wsObjfrm.ExecuteClientQueryReturnObject(sqlQuery, new string[] { "AttrValue" }, new object[] { AttrValue }));
                        // An empty result keeps the current text rather than clearing it.
                        tempTextBox.Text = evaReturnVal == "" ? tempTextBox.Text : evaReturnVal.ToString();

                    }
                    else if (!string.IsNullOrWhiteSpace(tempTextBox.Expression))
                    {
                        evaReturnVal = GetEvaluatedValue(tempTextBox.Expression);
                        tempTextBox.Text = evaReturnVal == "" ? tempTextBox.Text : evaReturnVal.ToString();
                    }
                    // A changed text is treated as a fresh user change, so its own dependents are
                    // refreshed recursively. An unchanged text stops the cascade here.
                    if (prevText != tempTextBox.Text)
                    {
                        ValueChangeClick(tempTextBox);
                    }
                    // Written even when the text did not change.
                    SetDataTods(drSeq["AttrColumn"].ToString(), tempTextBox.Text, drSeq.TableName);
                    break;
                case "EncryptedTextBox":
                    SwilTextBox tempEncrTextBox = (SwilTextBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + drSeq["AttrSeqNumber"].ToString());
                    string evaluatedEncrVal = "";
                    string prevEncrText = SwilConvert.ToString(tempEncrTextBox.Text);

                    // Same order as the plain text box, but the result is encrypted before it is
                    // shown and stored.
                    if (tempEncrTextBox.Expression.Trim() == string.Empty && sqlQuery != "")
                    {
                        evaluatedEncrVal = SwilConvert.ToString(wsObjfrm.ExecuteClientQueryReturnObject(sqlQuery, new string[] { "AttrValue" }, new object[] { AttrValue }));
                        tempEncrTextBox.Text = evaluatedEncrVal == "" ? tempEncrTextBox.Text : SystemClass.General.Encrypt(evaluatedEncrVal).ToString();
                    }
                    else if (tempEncrTextBox.Expression.Trim().Length > 0)
                    {
                        evaluatedEncrVal = GetEvaluatedValue(tempEncrTextBox.Expression);
                        tempEncrTextBox.Text = evaluatedEncrVal == "" ? tempEncrTextBox.Text : SystemClass.General.Encrypt(evaluatedEncrVal).ToString();
                    }
                    if (prevEncrText != tempEncrTextBox.Text)
                    {
                        ValueChangeClick(tempEncrTextBox);
                    }
                    SetDataTods(drSeq["AttrColumn"].ToString(), tempEncrTextBox.Text, drSeq.TableName);
                    // After storing, this box's own ValueSeq target is refreshed with the
                    // encrypted text as its parameter value.
                    if (SwilConvert.ToString(drSeq["ValueSeq"]) != "")
                    {
                        foreach (drDynamicFrmDtl drVSeq in dsFormDetails.DynamicFrmDtl.GetSelectedRows("AttrSeqNumber='" + drSeq["ValueSeq"] + "'"))
                        {
                            RefreshDependentControl(SwilConvert.ToString(drSeq["AttrSeqNumber"]), drVSeq, out ddlParentControl, out ddlChildControl, tempEncrTextBox.Text);
                        }
                    }
                    break;
                case "CheckBox":
                case "SwilCheckBox":
                    if (sqlQuery != "")
                    {
                        SwilCheckBox cbCheck = (SwilCheckBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + drSeq["AttrSeqNumber"].ToString());
                        string evaluatedCheckVal = SwilConvert.ToString(wsObjfrm.ExecuteClientQueryReturnObject(sqlQuery, new string[] { "AttrValue" }, new object[] { AttrValue }));
                        // Only the result "1" checks the box. Any other result, including an empty
                        // one, clears it.
                        cbCheck.IsChecked = evaluatedCheckVal == "1";
                    }
                    break;
                case "Grid":
                    SwilTrueDbGrid tempDetailGrid = (SwilTrueDbGrid)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + drSeq["AttrSeqNumber"].ToString());

                    // Loads the grid rows for the parent value. The grid's data is then stored as
                    // XML in the data set.
                    AddDataToGrid(drSeq, tempDetailGrid, "0", AttrValue);

                    if (tempDetailGrid.ItemsSource != null)
                    {
                        DataSet xmlDataSet = new DataSet();
                        // ItemsSource must be a DataView. Its rows are copied into a fresh,
                        // unnamed DataSet, so the XML has the NewDataSet root that btnOnClick
                        // checks for.
                        xmlDataSet.Tables.Add(((DataView)tempDetailGrid.ItemsSource).ToTable());
                        SetDataTods(drSeq["AttrColumn"].ToString(), xmlDataSet.GetXml(), drSeq.TableName);
                    }
                    // A grid filled through IDQuery alone is prepared for the next entry: it moves
                    // to the editable column of its last row and clears the parent text box.
                    if (drSeq.FillCmbQuery == string.Empty && drSeq.IDQuery != string.Empty)
                    {
                        // Skipped when there is no editable column or no rows, since BeginEdit
                        // needs a valid row and column index.
                        if (EditableCol != null && tempDetailGrid.Rows.Count > 0)
                        {
                            tempDetailGrid.Focus();
                            tempDetailGrid.BeginEdit(tempDetailGrid.Rows.Count - 1, tempDetailGrid.Columns.IndexOf(EditableCol));
                        }

                        if (LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + AttrSeq).GetType().Name.ToString() == "SwilTextBox")
                        {
                            ((SwilTextBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + AttrSeq)).Text = "";
                        }
                    }
                    break;
                case "Calendar":
                    if (sqlQuery != "")
                    {
                        SwilDatePicker dtCal = (SwilDatePicker)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + drSeq["AttrSeqNumber"].ToString());
                        string evaluatedDateVal = SwilConvert.ToString(wsObjfrm.ExecuteClientQueryReturnObject(sqlQuery, new string[] { "AttrValue" }, new object[] { AttrValue }));
                        // An empty result keeps the current date. Any other result is converted to
                        // a DateTime.
                        dtCal.SelectedDate = evaluatedDateVal == "" ? dtCal.SelectedDate : SwilConvert.ToDateTime(evaluatedDateVal);
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Evaluates again the expression of the control named by a changed control's ValueSeq.
        /// Only text and encrypted text boxes with a non-blank expression are handled. Unlike
        /// RefreshDependentControl, it runs no fill query and does not call ValueChangeClick. It
        /// passes the new text on to the target's own ValueSeq chain.
        /// </summary>
        private void RefreshExpressionControl(string AttrSeq, DataRow drSeq, out SwilComboBox ddlParentControl,
out SwilComboBox ddlChildControl, object AttrValue)
        {
            string sqlQuery = "";
            if (drSeq["FillCmbQuery"].ToString() != "")
            {
                sqlQuery = AddExtraParams(drSeq["FillCmbQuery"].ToString(), true, getIDValue, getIDText);
            }
            bool isPassword = SwilConvert.ToBoolean(drSeq["IsPassword"]);
            string CtrlType = drSeq["AttrControlType"].ToString();

            ddlParentControl = null;
            ddlChildControl = null;

            switch (CtrlType)
            {
                case "TextBox":
                case "BarcodeTextBox":
                    SwilTextBox tempTextBox = (SwilTextBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + drSeq["AttrSeqNumber"].ToString());
                    string evaReturnVal = "";
                    if (!string.IsNullOrWhiteSpace(tempTextBox.Expression))
                    {
                        evaReturnVal = GetEvaluatedValue(tempTextBox.Expression);
                        tempTextBox.Text = evaReturnVal == "" ? tempTextBox.Text : evaReturnVal.ToString();
                        // Stored even when the evaluation returned empty and the old text was
                        // kept.
                        SetDataTods(drSeq["AttrColumn"].ToString(), tempTextBox.Text, SwilConvert.ToString(drSeq["TableName"]));
                        if (SwilConvert.ToString(drSeq["ValueSeq"]) != "")
                        {
                            foreach (drDynamicFrmDtl drVSeq in dsFormDetails.DynamicFrmDtl.GetSelectedRows("AttrSeqNumber='" + drSeq["ValueSeq"] + "'"))
                            {
                                // Continues the chain: rows named by this box's ValueSeq are
                                // refilled with its new text as their parameter.
                                RefreshDependentControl(SwilConvert.ToString(drSeq["AttrSeqNumber"]), drVSeq, out ddlParentControl, out ddlChildControl, tempTextBox.Text);
                            }
                        }
                    }

                    break;
                case "EncryptedTextBox":
                    SwilTextBox tempEncrTextBox = (SwilTextBox)LogicalTreeHelper.FindLogicalNode(tblControls, "Ctrl" + drSeq["AttrSeqNumber"].ToString());
                    string evaluatedEncrVal = "";
                    if (!string.IsNullOrWhiteSpace(tempEncrTextBox.Expression))
                    {
                        evaluatedEncrVal = GetEvaluatedValue(tempEncrTextBox.Expression);
                        tempEncrTextBox.Text = evaluatedEncrVal == "" ? tempEncrTextBox.Text : SystemClass.General.Encrypt(evaluatedEncrVal).ToString();
                        // The text shown here is already encrypted, and it is stored as shown.
                        SetDataTods(drSeq["AttrColumn"].ToString(), tempEncrTextBox.Text, SwilConvert.ToString(drSeq["TableName"]));
                        if (SwilConvert.ToString(drSeq["ValueSeq"]) != "")
                        {
                            foreach (drDynamicFrmDtl drVSeq in dsFormDetails.DynamicFrmDtl.GetSelectedRows("AttrSeqNumber='" + drSeq["ValueSeq"] + "'"))
                            {
                                RefreshDependentControl(SwilConvert.ToString(drSeq["AttrSeqNumber"]), drVSeq, out ddlParentControl, out ddlChildControl, tempEncrTextBox.Text);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        #region GetColumnNames

        /// <summary>
        /// Gives the name of the column at index ColIndex in the first table; that index must be in
        /// range.
        /// </summary>
        private string GetColname(DataSet dsbindquery, int ColIndex)
        {
            string ColName = dsbindquery.Tables[0].Columns[ColIndex].ColumnName.ToString();
            return ColName;
        }

        #endregion

        private void btnUniqueID_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The service's main data set must be a purchase data set, or this cast throws.
            SwilDataControls.DataSets.dsPurchase objMain = (SwilDataControls.DataSets.dsPurchase)objwsBase.dsMain;


            // Cleared before the check, so the unique-ID rows are emptied even when no form opens.
            objMain.ProdUniqueMas.Clear();

            // Opens only when there is at least one detail row and its first row's
            // IsUniqueIDApplied is true. That column must hold a boolean, not DBNull.
            if (objMain.Detail.Rows.Count > 0 && (bool)objMain.Detail[0]["IsUniqueIDApplied"])
            {
                // Opened without waiting (Show, not ShowDialog). The data set's TranAlias extended
                // property must be set.
                BaseForms.frmUniqueID frmuniqueid = new BaseForms.frmUniqueID(objMain, false, 0, (wsTran)objwsBase, objMain.Detail, objMain.ExtendedProperties["TranAlias"].ToString(), nUID);
                frmuniqueid.Show();
            }
        }
        /// <summary>
        /// Returns the rows of the row's fill query, with the form's ID value and text added as
        /// parameters. Without a query, it returns dsCombo unchanged.
        /// </summary>
        private DataSet GetDataByQuery(DataRow drDetail, DataSet dsCombo)
        {
            if (drDetail["FillCmbQuery"].ToString() != "")
            {
                string sqlQuery = AddExtraParams(drDetail["FillCmbQuery"].ToString(), true, getIDValue, getIDText);
                dsCombo = wsObjfrm.GetDataSetByQuery(sqlQuery);
            }
            return dsCombo;
        }
        /// <summary>
        /// Same as the overload above, but it also binds the given parameter names to their values
        /// in the same order.
        /// </summary>
        private DataSet GetDataByQuery(DataRow drDetail, DataSet dsCombo, string[] ParamArray, object[] ValueArray)
        {
            if (drDetail["FillCmbQuery"].ToString() != "")
            {
                string sqlQuery = AddExtraParams(drDetail["FillCmbQuery"].ToString(), true, getIDValue, getIDText);
                dsCombo = wsObjfrm.GetDataSetByQuery(sqlQuery, ParamArray, ValueArray);
            }
            return dsCombo;
        }
    }
}
