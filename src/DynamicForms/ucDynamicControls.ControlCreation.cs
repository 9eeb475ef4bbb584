/*
 * Builds the WPF controls of a dynamic form, one detail row at a time, and wires their events back
 * into the form's shared change handling. CreateControl picks a control class from the row's
 * AttrControlType and hands the new control to SetCommonPartToCtrl. Data-bound types also get
 * their values loaded from the row and its ValueSeq. Selection, focus-loss and Enter-key events
 * all end in ValueChangeClick. The grid handlers open linked forms on double-click, turn a sort on
 * a checkbox column into a select-all toggle, and color rows or cells from a grid color
 * expression, using SetColor to turn color names into brushes.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using C1.WPF;
using GeneralClass;
using SwilControlsWPF;
using System.IO;
using Custom_Controls = Trekker07.Custom_Controls;
using DynamicForms.CustomControls;
using System.Windows.Media;
using static SystemClass.clsSQL;
namespace DynamicForms
{
    /// <summary>
    /// Interaction logic for ucDynamicControls.xaml
    /// </summary>
    public partial class ucDynamicControls : UserControl
    {
        /// <summary>
        /// Converts a color string into a WPF brush by parsing it with
        /// System.Drawing.ColorConverter, which accepts named and hex colors, and then rebuilding
        /// it as a WPF color. For example, "Red" parses to A=255, R=255, G=0, B=0 and becomes
        /// "#FFFF0000".
        /// </summary>
        public Brush SetColor(string Color)
        {
            System.Drawing.ColorConverter cc = new System.Drawing.ColorConverter();
            System.Drawing.Color MyColor = (System.Drawing.Color)cc.ConvertFromString(Color);
            // The parsed value is a System.Drawing color, which WPF cannot use, so its four ARGB
            // components are copied into a System.Windows.Media.Color.
            System.Windows.Media.Color MediaColor = System.Windows.Media.Color.FromArgb(MyColor.A, MyColor.R, MyColor.G, MyColor.B);
            BrushConverter c = new BrushConverter();
            // A WPF Color's ToString gives "#AARRGGBB", which BrushConverter reads back as a solid
            // color brush.
            return (Brush)c.ConvertFromString(MediaColor.ToString());
        }
        #region CreateControl
        /// <summary>
        /// Creates one control for a form detail row, chosen by exact, case-sensitive match on
        /// AttrControlType; a type with no case creates nothing. Each branch passes its control or
        /// host to SetCommonPartToCtrl with the same row. In the data-bound branches (combo,
        /// password, text box, grid) that call runs before data is loaded. The Timer branch creates
        /// no visual control at all.
        /// </summary>
        private void CreateControl(SwilDataControls.DataSets.drDynamicFrmDtl drDetail)
        {
            Control ctrl = null;
            string strControlType = drDetail.AttrControlType;
            string strColumn = drDetail.AttrColumn.ToString();
            bool chkBlank = drDetail.AttrChkNull;
            // ValueSeq is read through the row indexer as text and passed to the data-loading
            // helpers of combos, text boxes and grids.
            string strValueSeq = drDetail["ValueSeq"].ToString();

            switch (strControlType)
            {
                // Plain drop-down lists report a committed selection through
                // ComboCtrl_SelectionCommitted, which forwards the combo itself to
                // ValueChangeClick.
                case "DropDownList":
                    SwilComboBox objCombo = new SwilComboBox();
                    ctrl = objCombo;
                    SetCommonPartToCtrl(ctrl, drDetail);
                    AddDataToSwilComboBox(strColumn, drDetail, objCombo, strValueSeq);
                    objCombo.SelectionCommitted += new EventHandler<C1.WPF.PropertyChangedEventArgs<object>>(ComboCtrl_SelectionCommitted);
                    break;
                case "UniqueIDDropDown":
                    cboUniqueID objUniqueID = new cboUniqueID();
                    ctrl = objUniqueID;
                    SetCommonPartToCtrl(ctrl, drDetail);
                    AddDataToSwilComboBox(strColumn, drDetail, objUniqueID, strValueSeq);
                    // This combo reacts when its drop-down opens or closes, not when a selection
                    // is committed.
                    objUniqueID.IsDropDownOpenChanged += new EventHandler<PropertyChangedEventArgs<bool>>(objUniqueID_IsDropDownOpenChanged);
                    break;
                case "SwilWebcmbEntryNo":
                    cboSeries objCboSeries = new cboSeries();
                    // The series combo is set up with empty and zero arguments plus Tranalias.
                    // Unlike the other combos, it is not filled through AddDataToSwilComboBox.
                    objCboSeries.SetDropDown("", "", 0, "", 0, Tranalias);
                    objCboSeries.SelectionCommitted += new EventHandler<C1.WPF.PropertyChangedEventArgs<object>>(ComboCtrl_SelectionCommitted);
                    ctrl = objCboSeries;
                    SetCommonPartToCtrl(ctrl, drDetail);
                    break;
                case "CheckBox":
                case "SwilCheckBox":
                    ctrl = new SwilCheckBox();
                    SetCommonPartToCtrl(ctrl, drDetail);
                    break;
                case "TextBox":
                case "EncryptedTextBox":
                case "BarcodeTextBox":
                    // All three text types share this branch. IsPassword takes precedence over the
                    // multi-line flag. BarcodeTextBox only adds its registration and an Enter-key
                    // handler.
                    bool isMultiLine = SwilConvert.ToBoolean(drDetail["AttrChkMultiLineTextbox"].ToString());
                    bool isPassword = SwilConvert.ToBoolean(drDetail["IsPassword"]);
                    string strExp = SwilConvert.ToString(drDetail["Expression"]);
                    {
                        // A password row becomes a PasswordBox whatever its multi-line setting,
                        // and this break leaves the whole switch.
                        if(isPassword)
                        {
                            PasswordBox psd = new PasswordBox();
                            ctrl = psd;
                            SetCommonPartToCtrl(ctrl, drDetail);
                            AddDataToPasswordBox(drDetail, strValueSeq, psd);
                            psd.LostKeyboardFocus += new System.Windows.Input.KeyboardFocusChangedEventHandler(txtControl_LostFocus);
                            break;
                        }
                    }
                    if (isMultiLine)
                    {
                        SwilTextBox txt = new SwilTextBox();
                        txt.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                        txt.VerticalAlignment = VerticalAlignment.Stretch;
                        // AcceptsReturn lets Enter insert a new line in multi-line boxes instead
                        // of passing the key on.
                        txt.AcceptsReturn = true;
                        ctrl = txt;
                        // The expression is set before common setup and data loading, so it is
                        // already in place when the value is filled in.
                        txt.Expression = strExp;
                        SetCommonPartToCtrl(ctrl, drDetail);
                        AddDataToTextBox(drDetail, strValueSeq, txt);
                        txt.LostKeyboardFocus += new System.Windows.Input.KeyboardFocusChangedEventHandler(txtControl_LostFocus);
                        break;
                    }
                    else
                    {
                        SwilTextBox textBox = new SwilTextBox();
                        if ((isMultiLine).ToString() == "True")
                        {
                            textBox.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                            textBox.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                        }
                        textBox.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                        textBox.VerticalAlignment = VerticalAlignment.Stretch;
                        ctrl = textBox;
                        textBox.Expression = strExp;
                        SetCommonPartToCtrl(ctrl, drDetail);
                        AddDataToTextBox(drDetail, strValueSeq, textBox);
                        textBox.LostKeyboardFocus += new System.Windows.Input.KeyboardFocusChangedEventHandler(txtControl_LostFocus);
                        // BarcodeCtrl keeps only the most recent barcode text box created. Grids
                        // built later check it to decide whether to listen for keys.
                        if (strControlType == "BarcodeTextBox")
                        {
                            BarcodeCtrl = textBox;
                            // Pressing Enter in the barcode box runs txtControl_KeyDown, which
                            // reports the scanned value and then clears it.
                            textBox.KeyDown += txtControl_KeyDown;
                        }
                        break;
                    }
                case "UniqueIDPopUp":
                    // A unique-ID pop-up is a button whose click is handled by btnUniqueID_Click;
                    // no data is loaded into it here.
                    SwilButton objBtnUnid = new SwilButton();
                    ctrl = objBtnUnid;
                    SetCommonPartToCtrl(ctrl, drDetail);
                    objBtnUnid.Click += new RoutedEventHandler(btnUniqueID_Click);
                    break;
                case "Calendar":
                    SwilDatePicker dateCtrl = new SwilDatePicker();
                    // The date picker accepts an empty value only when the row's AttrChkNull flag
                    // is set.
                    if (chkBlank)
                        dateCtrl.AllowNull = true;
                    ctrl = dateCtrl;
                    SetCommonPartToCtrl(ctrl, drDetail);
                    dateCtrl.SelectedDateChanged += new SelectionChangedEventHandler(DateCtrl_SelectedDateChanged);
                    // A custom format is needed so the picker shows dates in the date format from
                    // the system definition rather than a built-in one.
                    dateCtrl.SelectedDateFormat = C1.WPF.DateTimeEditors.C1DatePickerFormat.Custom;
                    dateCtrl.CustomFormat = SystemClass.General.objSystemDef.DateFormat;
                    break;
                case "AutoComplete":
                    txtAutoComplete objTxtAutoComplete = new txtAutoComplete();
                    ctrl = objTxtAutoComplete;
                    SetCommonPartToCtrl(ctrl, drDetail);
                    objTxtAutoComplete.DisplayField = drDetail.DataTextField;
                    objTxtAutoComplete.ValueField = drDetail.DataValueField;
                    objTxtAutoComplete.TableName = drDetail.DataTableName;
                    objTxtAutoComplete.FilterExp = drDetail.WhereClause;
                    objTxtAutoComplete.OrderByExp = drDetail.OrderByClause;
                    // When the row carries an ID query, it is run with no parameters after
                    // AddExtraParams adds the current ID value and text. A non-empty result
                    // becomes both IDValue and IDText; for example, a result of "42" sets both to
                    // "42". An empty result, or no query at all, falls back to getIDValue and
                    // getIDText.
                    if (drDetail.IDQuery != "")
                    {
                        string[] pstrParamNames = new string[] { };
                        object[] pstrParamValues = new object[] { };
                        string strIDQuery = drDetail.IDQuery;
                        strIDQuery = AddExtraParams(strIDQuery, true, getIDValue, getIDText);
                        string strValue = SwilConvert.ToString(wsObjfrm.ExecuteClientQueryReturnObject(strIDQuery, pstrParamNames, pstrParamValues));
                        if (strValue != "")
                        {
                            objTxtAutoComplete.IDValue = strValue;
                            objTxtAutoComplete.IDText = strValue;
                        }
                        else
                        {
                            objTxtAutoComplete.IDValue = getIDValue;
                            objTxtAutoComplete.IDText = getIDText;
                        }
                    }
                    else
                    {
                        objTxtAutoComplete.IDValue = getIDValue;
                        objTxtAutoComplete.IDText = getIDText;
                    }
                    // SetDropDown runs only after the table, fields, filter, order and ID have
                    // been set, so it works with the full configuration.
                    objTxtAutoComplete.SetDropDown();
                    objTxtAutoComplete.SelectionCommitted += new EventHandler<C1.WPF.PropertyChangedEventArgs<object>>(ComboCtrl_SelectionCommitted);
                    break;
                case "ProductAutoComplete":
                    // Product, customer and vendor pickers are Windows Forms combos hosted in a
                    // WindowsFormsHost. The host, not the combo, gets the common setup. The
                    // combo's Host property lets its commit handler pass that host to
                    // ValueChangeClick.
                    System.Windows.Forms.Integration.WindowsFormsHost wfhproduct = new System.Windows.Forms.Integration.WindowsFormsHost();
                    Custom_Controls.cboProduct objcboProduct = new Trekker07.Custom_Controls.cboProduct();
                    SetCommonPartToCtrl(wfhproduct, drDetail);
                    wfhproduct.Child = objcboProduct;
                    objcboProduct.Host = wfhproduct;
                    objcboProduct.SetDropDown();
                    objcboProduct.SelectionChangeCommitted += new EventHandler(cboProduct_SelectionChangeCommitted);
                    break;
                case "CustomerAutoComplete":
                    System.Windows.Forms.Integration.WindowsFormsHost wfhcustomer = new System.Windows.Forms.Integration.WindowsFormsHost();
                    Custom_Controls.cboCustomer objcboCustomer = new Trekker07.Custom_Controls.cboCustomer();
                    SetCommonPartToCtrl(wfhcustomer, drDetail);
                    wfhcustomer.Child = objcboCustomer;
                    objcboCustomer.Host = wfhcustomer;
                    objcboCustomer.SetDropDown();
                    objcboCustomer.SelectionChangeCommitted += new EventHandler(cboCustomer_SelectionChangeCommitted);
                    break;
                case "VendorAutoComplete":
                    System.Windows.Forms.Integration.WindowsFormsHost wfhvendor = new System.Windows.Forms.Integration.WindowsFormsHost();
                    Custom_Controls.cboVendor objcboVendor = new Trekker07.Custom_Controls.cboVendor();
                    SetCommonPartToCtrl(wfhvendor, drDetail);
                    wfhvendor.Child = objcboVendor;
                    objcboVendor.Host = wfhvendor;
                    objcboVendor.SetDropDown();
                    objcboVendor.SelectionChangeCommitted += new EventHandler(cboVendor_SelectionChangeCommitted);
                    break;
                case "Grid":
                    // Context menu creation and handler wiring happen before common setup, and the
                    // grid's rows are loaded last, using ControlVal.
                    SwilTrueDbGrid dgCtrl = new SwilTrueDbGrid();
                    dgCtrl.MouseDoubleClick += new MouseButtonEventHandler(dgCtrl_MouseDoubleClick);
                    dgCtrl.SortChanging += DgCtrl_SortChanging;
                    ctrl = dgCtrl;
                    CreateGridContextMenu(dgCtrl);
                    SetCommonPartToCtrl(ctrl, drDetail);
                    AddDataToGrid(drDetail, dgCtrl, strValueSeq, ControlVal);
                    // The row's GridColorExp decides which presenter event to hook, matched
                    // case-insensitively. If it contains both "ROW" and "CELL", only row coloring
                    // is used. The handlers themselves read the expression from the first
                    // DynamicFrmTrn row.
                    if (drDetail.GridColorExp != string.Empty)
                    {
                        if (drDetail.GridColorExp.ToUpper().Contains("ROW"))
                            dgCtrl.LoadedRowPresenter += new EventHandler<C1.WPF.DataGrid.DataGridRowEventArgs>(dgCtrl_LoadedRowPresenter);
                        else if (drDetail.GridColorExp.ToUpper().Contains("CELL"))
                            dgCtrl.LoadedCellPresenter += new EventHandler<C1.WPF.DataGrid.DataGridCellEventArgs>(dgCtrl_LoadedCellPresenter);
                    }
                    // If any detail row of the same table is a grid whose ValueSeq equals this
                    // grid's AttrSeqNumber, the grid gets key and left-click handlers. Otherwise
                    // it gets the key handler only when a barcode text box was created earlier, so
                    // creation order matters.
                    if (drDetail.Table.Select("ValueSeq='" + drDetail.AttrSeqNumber + "' And AttrControlType='Grid'").Length > 0)
                    {
                        dgCtrl.KeyDown += dgCtrl_KeyDown;
                        dgCtrl.MouseLeftButtonUp += dgCtrl_MouseLeftButtonUp;
                    }
                    else if (BarcodeCtrl != null)
                        dgCtrl.KeyDown += dgCtrl_KeyDown;
                    break;
                case "Timer":
                    // The timer has no visual control. It is a System.Timers.Timer, which raises
                    // Elapsed on a thread-pool thread rather than the UI thread. Its interval in
                    // milliseconds is taken from AttrControlWidth.
                    System.Timers.Timer objTimer = new System.Timers.Timer();
                    objTimer.Elapsed += new System.Timers.ElapsedEventHandler(Timer_Elapsed);
                    objTimer.Interval = drDetail.AttrControlWidth;
                    objTimer.Enabled = true;
                    // The timer's final state is running unless the row's AttrChkDisable flag is
                    // set.
                    objTimer.Enabled = !drDetail.AttrChkDisable;
                    // The timer stops while the form is not shown and starts again when it is.
                    Unloaded += (s, e) => objTimer.Stop();
                    // Both lambdas capture the timer and the detail row, so they stay referenced
                    // for as long as these handlers stay attached to the control.
                    Loaded += (s, e) => objTimer.Enabled = !drDetail.AttrChkDisable;
                    // With sequence number 7 this stores "Ctrl7". Only one value is kept, so the
                    // last Timer row created wins.
                    TimerValueSeq = "Ctrl" + SwilConvert.ToString(drDetail.AttrSeqNumber);
                    break;
                case "PictureDialog":
                    ctrl = new btnPictureDialog();
                    SetCommonPartToCtrl(ctrl, drDetail);
                    break;
                case "CaptureImage":
                    ctrl = new btnCaptureImage();
                    SetCommonPartToCtrl(ctrl, drDetail);
                    break;
                case "FontDialog":
                    ctrl = new btnFontDialog();
                    SetCommonPartToCtrl(ctrl, drDetail);
                    break;
                case "ColorDialog":
                    ctrl = new btnColorDialog();
                    SetCommonPartToCtrl(ctrl, drDetail);
                    break;
                case "Blank Space":
                case "Line":
                case "Label":
                    // Blank Space, Line and Label rows all become a plain Label showing AttrLabel.
                    Label lbl = new Label();
                    lbl.Content = drDetail.AttrLabel;
                    // A mandatory field (AttrChkNull false) that spans one row gets a marker; for
                    // example, "Name" becomes " * Name" in red. Its BackColor is applied only in
                    // this case.
                    if (!drDetail.AttrChkNull && SwilConvert.ToInt16(drDetail["RowSpan"]) == 1)
                    {
                        lbl.Content = " * " + drDetail.AttrLabel;
                        lbl.Foreground = System.Windows.Media.Brushes.Red;
                        if (drDetail.BackColor.Length > 0)
                        {
                           lbl.Background = SetColor(drDetail.BackColor);
                        }

                    }
                    // NaN width and height let the label size itself automatically instead of
                    // using a fixed size.
                    lbl.Width = System.Double.NaN;
                    lbl.Height = System.Double.NaN;
                    lbl.IsTabStop = false;
                    lbl.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                    lbl.VerticalAlignment = VerticalAlignment.Stretch;
                    ctrl = lbl;
                    ctrl.IsTabStop = false;
                    SetCommonPartToCtrl(ctrl, drDetail);
                    // Font and color from the first DynamicFrmTrn row are applied after common
                    // setup, so they are the last values set on the label.
                    if (drDetail.IsLabelColor)
                        SetFontAndColor(ctrl, drDetail, dsFormDetails.DynamicFrmTrn[0]);
                    break;
                case "FolderDialog":
                    ctrl = new btnFolderDialog();
                    SetCommonPartToCtrl(ctrl, drDetail);
                    break;
                case "FilePathDialog":
                    ctrl = new btnFilePathDialog();
                    SetCommonPartToCtrl(ctrl, drDetail);
                    break;
                case "FileDataDialog":
                    ctrl = new btnFileDataDialog();
                    SetCommonPartToCtrl(ctrl, drDetail);
                    break;
                case "ExcelFileDataDialog":
                    ctrl = new btnExcelFileDataDialog();
                    SetCommonPartToCtrl(ctrl, drDetail);
                    break;
                case "Button":
                    // Each Button row overwrites the btnAddDetail field, so after all controls are
                    // built it holds the last button created. That field is later passed to the
                    // detail pop-up on grid double-click.
                    btnAddDetail = new SwilButton();
                    btnAddDetail.SeqVal = drDetail.ValueSeq;
                    // Only a label of exactly "Add Detail" gets the add-detail handler; any other
                    // button uses btnOnClick.
                    if (drDetail.AttrLabel == "Add Detail")
                        btnAddDetail.Click += new System.Windows.RoutedEventHandler(btnAddDetail_Click);
                    else
                        btnAddDetail.Click += new System.Windows.RoutedEventHandler(btnOnClick);
                    btnAddDetail.ButtonFormID = drDetail.ConnectFormID;
                    btnAddDetail.ControlType = strControlType;
                    // The fixed 15×20 size is set before common setup.
                    btnAddDetail.Width = 15;
                    btnAddDetail.Height = 20;
                    btnAddDetail.Content = drDetail.AttrLabel;
                    ctrl = btnAddDetail;
                    SetCommonPartToCtrl(ctrl, drDetail);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// On Enter, ValueChangeClick runs twice: first while the box still holds the scanned text,
        /// then again after the text is cleared. This order lets the form react to the scan and
        /// then to the empty box ready for the next scan.
        /// </summary>
        private void txtControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ValueChangeClick(sender);
                ((SwilTextBox)sender).Text = "";
                ValueChangeClick(sender);
            }
        }

        /// <summary>
        /// The Windows Forms combos report their host rather than themselves, so ValueChangeClick
        /// receives the WPF element that went through SetCommonPartToCtrl. The same holds for the
        /// two handlers below.
        /// </summary>
        private void cboVendor_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ValueChangeClick(((BaseForms.SwilComboBox)sender).Host);
        }

        private void cboCustomer_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ValueChangeClick(((BaseForms.SwilComboBox)sender).Host);
        }

        private void cboProduct_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ValueChangeClick(((BaseForms.SwilComboBox)sender).Host);
        }

        /// <summary>
        /// WPF combos, the series combo and auto-complete boxes pass themselves directly to
        /// ValueChangeClick.
        /// </summary>
        private void ComboCtrl_SelectionCommitted(object sender, C1.WPF.PropertyChangedEventArgs<object> e)
        {
            ValueChangeClick(sender);
        }

        #region dgCtrl_MouseDoubleClick
        /// <summary>
        /// The grid's sequence number is taken from the number in its control name and used to find
        /// its detail row. If that row links to a form and the current row is within range, the row
        /// opens in the detail pop-up. Otherwise a current column whose Tag holds a form ID opens
        /// that form, with the cell's XML handed to it.
        /// </summary>
        private void dgCtrl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            string strGridSeqNumber = SystemClass.General.GetNumber(((Control)sender).Name).ToString();
            SwilDataControls.DataSets.drDynamicFrmDtl[] drSelected = dsFormDetails.DynamicFrmDtl.GetSelectedRows("AttrSeqNumber='" + strGridSeqNumber + "'");
            // The check that the current row index is below Rows.Count makes sure the current row
            // has a data item to read.
            if (drSelected[0].ConnectFormID > 0 && ((SwilTrueDbGrid)sender).Rows.Count > ((SwilTrueDbGrid)sender).CurrentRow.Index)
            {
                SwilTrueDbGrid dgCtrl = (SwilTrueDbGrid)sender;
                DataRow dr = ((System.Data.DataRowView)(dgCtrl.Rows[dgCtrl.CurrentRow.Index].DataItem)).Row;
                // Rows whose ModeForm equals 2 do not open the pop-up.
                if (SwilConvert.ToInt64(dr["ModeForm"]) != 2)
                {
                    // The pop-up is created once and then reused. Later double-clicks only switch
                    // it to edit mode and set its SrNo to the clicked row's SrNo.
                    if(objDynamicDetail==null)
                        objDynamicDetail = new frmDynamicpopUp(drSelected[0].ConnectFormID, "0", objwsBase, SwilConvert.ToString(dr["SrNo"]), this,btnAddDetail);
                    objDynamicDetail.IsAdd = false;
                    objDynamicDetail.control.SrNo = SwilConvert.ToString(dr["SrNo"]);
                    objDynamicDetail.ShowDialog(ParentForm);

                }
            }
            else if (((SwilTrueDbGrid)sender).CurrentColumn != null && ((SwilTrueDbGrid)sender).CurrentColumn.Tag != null && ((SwilTrueDbGrid)sender).CurrentColumn.Tag.ToString() != "")
            {
                // Any text before the first "<NewDataSet>" is removed; for example,
                // "ref:<NewDataSet>…" becomes "<NewDataSet>…", so the value parses as a data set.
                var strXML = ((SwilTrueDbGrid)sender).CurrentCell.Value.ToString().Trim();
                if (strXML.Contains("<NewDataSet>") && !strXML.StartsWith("<NewDataSet>"))
                    strXML = strXML.Substring(strXML.IndexOf("<NewDataSet>"));

                // The column Tag is treated as a form ID. A value of zero or below, or one that
                // does not convert, opens nothing. The chosen form is then shown modally over
                // ParentForm and disposed once it closes.
                long pnFormID = SwilConvert.ToInt64(((SwilTrueDbGrid)sender).CurrentColumn.Tag);
                if (pnFormID > 0)
                {
                    //Checking dynamic form or normal form
                    object objVForm;
                    // IDs strictly between 10000 and 90000 open as a dynamic form with the current
                    // ID value and text. All others are created through the main form's
                    // GetFormInstance, called by reflection with the ID as text and false.
                    if (pnFormID > 10000 && pnFormID < 90000)
                    {
                        objVForm = new Trekker07.Utilities.frmDynamic(pnFormID,SwilConvert.ToString(getIDValue), getIDText);
                    }
                    else
                        objVForm = SystemClass.General.gblMainForm.GetType().GetMethod("GetFormInstance").Invoke(SystemClass.General.gblMainForm, new object[] { pnFormID.ToString(), false });

                    // The XML is handed over in this order of preference: a DynamicXML property,
                    // then a DynamicXML member, then the FKSeriesID and nUID members filled from
                    // the XML's first row, and finally a getIDValue member. A form with none of
                    // these gets no XML.
                    if (objVForm.GetType().GetProperty("DynamicXML") != null)
                        objVForm.GetType().GetProperty("DynamicXML").SetValue(objVForm, strXML);
                    else if (objVForm.GetType().GetMember("DynamicXML").Count() > 0)
                        ((System.Reflection.FieldInfo)objVForm.GetType().GetMember("DynamicXML")[0]).SetValue(objVForm, strXML);
                    else if (objVForm.GetType().GetMember("FKSeriesID").Count() > 0 && objVForm.GetType().GetMember("nUID").Count() > 0)
                    {
                        DataSet dsDocIDTemp = new DataSet();
                        // DTDs are ignored and no resolver is set, so reading the cell's XML does
                        // not load any external resource.
                        System.Xml.XmlReaderSettings xmlSettings = new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Ignore, XmlResolver = null };
                        using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(new System.IO.StringReader(strXML), xmlSettings))
                            dsDocIDTemp.ReadXml(xmlReader);
                        if (dsDocIDTemp.Tables.Count > 0 && dsDocIDTemp.Tables[0].Rows.Count > 0)
                        {
                            // Only the first row of the first table is used. Its FKID fills nUID,
                            // and also PKID when that member exists.
                            DataRow drDocIdTemp = dsDocIDTemp.Tables[0].Rows[0];
                            ((System.Reflection.FieldInfo)objVForm.GetType().GetMember("FKSeriesID")[0]).SetValue(objVForm, SwilConvert.ToInt64(drDocIdTemp["FKSeriesID"]));
                            ((System.Reflection.FieldInfo)objVForm.GetType().GetMember("nUID")[0]).SetValue(objVForm, SwilConvert.ToInt64(drDocIdTemp["FKID"]));
                            if (objVForm.GetType().GetMember("PKID").Count() > 0)
                                ((System.Reflection.FieldInfo)objVForm.GetType().GetMember("PKID")[0]).SetValue(objVForm, SwilConvert.ToInt64(drDocIdTemp["FKID"]));
                            // A form that has an IsAddMode member is also marked as opened from a
                            // report, and set to add mode.
                            if (objVForm.GetType().GetMember("IsAddMode").Count() > 0)
                            {
                                ((System.Reflection.FieldInfo)objVForm.GetType().GetMember("IsFromRpt")[0]).SetValue(objVForm, true);
                                ((System.Reflection.FieldInfo)objVForm.GetType().GetMember("IsAddMode")[0]).SetValue(objVForm, true);
                            }
                        }
                    }
                    else if (objVForm.GetType().GetMember("getIDValue").Count() > 0)
                    {
                        ((System.Reflection.FieldInfo)objVForm.GetType().GetMember("getIDValue")[0]).SetValue(objVForm, strXML);
                    }
                    ((System.Windows.Forms.Form)objVForm).ShowDialog(ParentForm);
                    ((System.Windows.Forms.Form)objVForm).Dispose();
                }
            }
        }
        #endregion

        /// <summary>
        /// Sorting on a checkbox column is cancelled and used instead as a toggle for the whole
        /// column. Every row is set to the opposite of the first row's value; for example, if the
        /// first row is checked, all rows become unchecked. The current row is read only to reach
        /// the underlying DataTable.
        /// </summary>
        private void DgCtrl_SortChanging(object sender, C1.WPF.DataGrid.DataGridSortChangingEventArgs e)
        {
            SwilTrueDbGrid dgCtrl = (SwilTrueDbGrid)sender;
            if (e.Column.GetType().Name == "DataGridCheckBoxColumn" && ((SwilTrueDbGrid)sender).Rows.Count > 0 && dgCtrl.CurrentRow != null)
            {
                System.Data.DataRowView drview = ((System.Data.DataRowView)(dgCtrl.Rows[dgCtrl.CurrentRow.Index].DataItem));
                DataRow dr = drview.Row;
                e.Cancel = true;
                Boolean chkVal = SwilConvert.ToBoolean(dr.Table.Rows[0][e.Column.Name]);
                for (int i = 0; i < dr.Table.Rows.Count; i++)
                    dr.Table.Rows[i][e.Column.Name] = !chkVal;

            }
        }

        /// <summary>
        /// Each time a cell presenter loads, the grid's DataView is copied into a new DataTable in
        /// view order. The form-level color expression is then applied to that cell.
        /// </summary>
        private void dgCtrl_LoadedCellPresenter(object sender, C1.WPF.DataGrid.DataGridCellEventArgs e)
        {
            System.Data.DataTable dtData = ((System.Data.DataView)(((SwilTrueDbGrid)sender).ItemsSource)).ToTable();
            SetColorOfCell(dsFormDetails.DynamicFrmTrn[0].GridColorExp, (SwilTrueDbGrid)sender, dtData, e);
        }

        #region dgCtrl_LoadedRowPresenter
        /// <summary>
        /// Each time a row presenter loads, the grid's DataView is copied into a new DataTable in
        /// view order, and the form-level color expression is applied to that row.
        /// </summary>
        private void dgCtrl_LoadedRowPresenter(object sender, C1.WPF.DataGrid.DataGridRowEventArgs e)
        {
            SwilTrueDbGrid C1Grid = (SwilTrueDbGrid)sender;
            System.Data.DataTable dtData = ((System.Data.DataView)(C1Grid.ItemsSource)).ToTable();
            string GridColorExp = dsFormDetails.DynamicFrmTrn[0].GridColorExp;
            SetLoadedRowPresenter(e, C1Grid, dtData, GridColorExp);
        }
        /// <summary>
        /// Colors one row presenter from the grid color expression. The background is cleared
        /// first, so a row that matches no rule, or whose index is past the copied table's last
        /// row, ends up with no background.
        /// </summary>
        private void SetLoadedRowPresenter(C1.WPF.DataGrid.DataGridRowEventArgs e, BrironexControlsWPF.BrironexTrueDbGrid C1Grid, System.Data.DataTable dtData, string GridColorExp)
        {
            e.Row.Presenter.Background = null;
            int rowIndex = e.Row.Index;
            if (dtData != null && dtData.Rows.Count > rowIndex)
            {
                string[,] colorExp; int ruleCount; string[] columnNames;
                //Execute Expressions
                ExecuteExprRowInArray(GridColorExp, dtData, out colorExp, out ruleCount, out columnNames);
                // Only the values of the columns named in the expression are read, from the row at
                // this presenter's index.
                object[] columnValues = SetColumnValue(columnNames, dtData, rowIndex);
            
                // Every rule is tried, and each one that yields a color overwrites the previous
                // one, so the last matching rule wins. For example, if rule 0 gives "Red" and rule
                // 2 gives "Yellow", the row is yellow.
                for (int i = 0; i < ruleCount; i++)
                {
                    string clr = SetColorOfRow(dtData, rowIndex, colorExp, columnValues, i);
                    if (clr != "")
                        e.Row.Presenter.Background = SetColor(clr);
                }
            }
        }
        #endregion
    }
}
