/*
 * Builds, fills and saves a form whose controls are described by rows of dsFormDetails. Detail
 * rows give each control's grid cell, font, colours and fill query, and the first transaction row
 * supplies the validate, add and update queries. Saving reads every control into the
 * position-matched arrays PtNewVal and PtControlSeq through GetParamValueArray and turns them into
 * @value parameters, plus @pvalue ones when ID is "1". It then runs the validate query and, only
 * if that returns no rows, the add or update query through wsObjfrm. ID, recid, SrNo, getIDValue
 * and getIDText are shared state: they choose insert or update, feed AddExtraParams, and are reset
 * to "0" by SaveData before the form reloads for a new entry.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Data.SqlClient;
using GeneralClass;
using C1.WPF;
using BaseForms;
using C1.WPF.DataGrid;
using SwilDataControls.DataSets;
using SwilControlsWPF;
using System.Windows.Forms.Integration;
using wsTrekkerWinServices;
using SystemClass;
using System.Net.Mail;
using System.Timers;

using C1.C1Report;
using C1.Win.C1FlexGrid;





namespace DynamicForms
{
    /// <summary>
    /// Interaction logic for ucDynamicControls.xaml
    /// </summary>
    public partial class ucDynamicControls : System.Windows.Controls.UserControl
    {
        #region AddColumntoGrid
        /// <summary>
        /// Prepares a detail table for grid editing by adding two bookkeeping columns only when
        /// they are missing, so calling it again on the same table changes nothing.
        /// </summary>
        private void AddColumnToGridTable(DataTable dt)
        {
            if (!dt.Columns.Contains("SrNo"))
            {
                // SrNo numbers rows from 1 in steps of 1; rows added later are numbered by the
                // column itself.
                dt.Columns.Add("SrNo", System.Type.GetType("System.Int32"));
                dt.Columns["SrNo"].AutoIncrement = true;
                dt.Columns["SrNo"].AutoIncrementSeed = 1;
                dt.Columns["SrNo"].AutoIncrementStep = 1;

                // When a record is loaded (getIDValue not blank), existing rows need numbers now.
                // Rows whose SrNo converts to 0 get 1, 2, 3 in table order. With three such rows,
                // SrNo ends as "4", the number the next row would take.
                if (getIDValue.Trim() != "")
                {
                    int i = 1;
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (SwilConvert.ToInt64(dr["SrNo"]) == 0)
                        {
                            dr["SrNo"] = i; i = i + 1;
                        }
                    }
                    SrNo = i.ToString();

                }
            }
            // ModeForm defaults to 0 for rows added from now on, while rows already present in a
            // loaded record are marked 1, which tells them apart from rows entered afterwards.
            if (!dt.Columns.Contains("ModeForm"))
            {
                dt.Columns.Add("ModeForm", System.Type.GetType("System.Int32"));
                dt.Columns["ModeForm"].DefaultValue = 0;
                if (getIDValue.Trim() != "")
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        dr["ModeForm"] = 1;
                    }
                }
            }
        } 
        #endregion

        #region "Set Grid to Dynamic grid"
        /// <summary>
        /// Shows one table of dsCtrl in the given grid; nothing happens when the data set is null
        /// or has no tables.
        /// </summary>
        public void SetDatatoGrid(BrironexControlsWPF.BrironexTrueDbGrid dgGrid, DataSet dsCtrl, string TableName)
        {

            if (dsCtrl != null && dsCtrl.Tables.Count > 0)
            {
                DataView dvGrid = new DataView(dsCtrl.Tables[TableName]);
                
                // Columns are generated before ItemsSource is assigned, so the grid binds to the
                // prepared column set instead of whatever it would build itself.
                GenerateColumns(dgGrid, dsCtrl, TableName);
               
                dgGrid.ItemsSource = dvGrid;
                dgGrid.Visibility = SetVisibility(true);
            }
          
        }
        #endregion

        #region AddData
        /// <summary>
        /// Fills a text box from the scalar result of the detail row's FillCmbQuery, after
        /// AddExtraParams has put the current record's id and text into the query.
        /// </summary>
        private void AddDataToTextBox(DataRow drDetail, string ValSeq, SwilControlsWPF.SwilTextBox txtControl)
        {
            string QueryText = "";
            if (SwilConvert.ToString(drDetail["FillCmbQuery"]) != "")
            {
                 QueryText = AddExtraParams(SwilConvert.ToString(drDetail["FillCmbQuery"]), true, getIDValue, getIDText);

                if (QueryText != "")
                {
                    string[] ptParamNames = new string[0];
                    object[] ptParamValues = new object[0];

                    // The query runs only when ValSeq is blank or "0"; any other value leaves the
                    // box untouched. It runs with empty parameter arrays because all values were
                    // already written into the text.
                    if (ValSeq == "" || ValSeq == "0")
                    {
                        string sqlval = SwilConvert.ToString(wsObjfrm.ExecuteClientQueryReturnObject(QueryText,ptParamNames,ptParamValues));
                        txtControl.Text = sqlval;
                    }
                }
            }
        }



        /// <summary>
        /// Same steps as AddDataToTextBox, but the scalar result goes into the Password property,
        /// since a PasswordBox has no Text to set.
        /// </summary>
        private void AddDataToPasswordBox(DataRow drDetail, string ValSeq, System.Windows.Controls.PasswordBox txtControl)
        {
            string QueryText = "";
            if (SwilConvert.ToString(drDetail["FillCmbQuery"]) != "")
            {
                QueryText = AddExtraParams(SwilConvert.ToString(drDetail["FillCmbQuery"]), true, getIDValue, getIDText);

                if (QueryText != "")
                {
                    string[] ptParamNames = new string[0];
                    object[] ptParamValues = new object[0];

                    if (ValSeq == "" || ValSeq == "0")
                    {
                        string sqlval = SwilConvert.ToString(wsObjfrm.ExecuteClientQueryReturnObject(QueryText, ptParamNames, ptParamValues));
                        txtControl.Password = sqlval;
                    }
                }
            }
        }



        /// <summary>
        /// Chooses where a combo box gets its items: a column named "ServiceName" lists the classes
        /// found by GetAllClasses with fixed ItemText/ItemValue fields; any other column runs the
        /// row's own query and uses the field names from AttrDataTxtField and AttrDataValField.
        /// </summary>
        private void AddDataToSwilComboBox(string column, DataRow drDetail, SwilControlsWPF.SwilComboBox ComboCtrl, string ValSeq)
        {
            DataSet dsData = null;
            string TxtField = "";
            string ValField = "";
            if (column == "ServiceName")
            {
                dsData = GetAllClasses("wsTrekkerWinServices");
                TxtField = "ItemText";
                ValField = "ItemValue";
            }
            else
            {
                // Outside the ServiceName case the combo is filled only when ValSeq is blank or
                // "0"; otherwise dsData stays null and the check below skips binding.
                if (ValSeq == "" || ValSeq == "0")
                {
                    dsData = GetDataByQuery(drDetail,dsData);
                    TxtField = SwilConvert.ToString(drDetail["AttrDataTxtField"]);
                    ValField = SwilConvert.ToString(drDetail["AttrDataValField"]);
                }
            }

            if (dsData != null && dsData.Tables.Count > 0)
            {
                // SetData takes the value field before the text field; only the first table of the
                // result is bound.
                ComboCtrl.SetData(dsData.Tables[0], ValField, TxtField);
            }
            
        }


        #endregion

        #region SetCommonProperty
        /// <summary>
        /// Places a WPF control in the tblControls grid using the layout columns of its detail row
        /// and applies the row's enabled state, visibility, font and colours.
        /// </summary>
        private void SetCommonPartToCtrl(System.Windows.Controls.Control objControl, SwilDataControls.DataSets.drDynamicFrmDtl drDetail)
        {
            if (objControl != null)
            {
                string AttrSeqNo;
                bool ChkDisable;
                bool Visble = true;
                // Indexing Table.Rows with IndexOf(drDetail) yields the same row as drDetail, so
                // these four values are read from that row's RowNo, ColumnNo, RowSpan and
                // ColumnSpan columns.
                int RowNo = SwilConvert.ToInt16(drDetail.Table.Rows[drDetail.Table.Rows.IndexOf(drDetail)]["RowNo"]);
                int ColNo = SwilConvert.ToInt16(drDetail.Table.Rows[drDetail.Table.Rows.IndexOf(drDetail)]["ColumnNo"]);
                int RowSpan = SwilConvert.ToInt16(drDetail.Table.Rows[drDetail.Table.Rows.IndexOf(drDetail)]["RowSpan"]);
                int ColSpan = SwilConvert.ToInt16(drDetail.Table.Rows[drDetail.Table.Rows.IndexOf(drDetail)]["ColumnSpan"]);
                // CurrTableName is overwritten as a side effect, so after building, it holds the
                // table name of the last control placed.
                CurrTableName = drDetail.TableName;
                AttrSeqNo = drDetail.AttrSeqNumber.ToString();
                ChkDisable = drDetail.AttrChkDisable;
                Visble = drDetail.IsVisible;
                SwilDataControls.DataSets.drDynamicFrmTrn drForm = dsFormDetails.DynamicFrmTrn[0];
                SetFontAndColor(objControl, drDetail, drForm);
                // The name ties the control to its AttrSeqNumber, e.g. sequence 12 gives "Ctrl12".
                objControl.Name = "Ctrl" + AttrSeqNo;

                objControl.IsEnabled = !ChkDisable;
                objControl.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                objControl.VerticalAlignment = VerticalAlignment.Stretch;
                objControl.Margin = new System.Windows.Thickness(2d);
                // Only the first enabled control placed through this overload is kept, so the
                // order of calls decides which control is recorded.
                if (FirstEditableControl == null && objControl.IsEnabled)
                {
                    FirstEditableControl = objControl;
                }

                // Hidden, not Collapsed, keeps the grid cell's space reserved, so the layout does
                // not shift when a field is invisible.
                objControl.Visibility = Visble ? Visibility.Visible : Visibility.Hidden;
                System.Windows.Controls.Grid.SetColumn(objControl, ColNo);
                System.Windows.Controls.Grid.SetRow(objControl, RowNo);
                // A span of 0 from the detail row is turned into 1, because a WPF Grid span must
                // be at least 1.
                System.Windows.Controls.Grid.SetColumnSpan(objControl, ColSpan == 0 ? 1 : ColSpan);
                System.Windows.Controls.Grid.SetRowSpan(objControl, RowSpan == 0 ? 1 : RowSpan);
                tblControls.Children.Add(objControl);

            }
        }

        /// <summary>
        /// Same placement as the Control overload for a hosted Windows Forms control, but it
        /// applies no font or colours and does not take part in choosing FirstEditableControl.
        /// </summary>
        private void SetCommonPartToCtrl(System.Windows.Forms.Integration.WindowsFormsHost objControl, SwilDataControls.DataSets.drDynamicFrmDtl drDetail)
        {
            if (objControl != null)
            {
                string AttrSeqNo;
                bool ChkDisable;
                bool Visble = true;
                int RowNo = SwilConvert.ToInt16(drDetail.Table.Rows[drDetail.Table.Rows.IndexOf(drDetail)]["RowNo"]);
                int ColNo = SwilConvert.ToInt16(drDetail.Table.Rows[drDetail.Table.Rows.IndexOf(drDetail)]["ColumnNo"]);
                int RowSpan = SwilConvert.ToInt16(drDetail.Table.Rows[drDetail.Table.Rows.IndexOf(drDetail)]["RowSpan"]);
                int ColSpan = SwilConvert.ToInt16(drDetail.Table.Rows[drDetail.Table.Rows.IndexOf(drDetail)]["ColumnSpan"]);
                CurrTableName = drDetail.TableName;
                AttrSeqNo = drDetail.AttrSeqNumber.ToString();
                ChkDisable = drDetail.AttrChkDisable;
                Visble = drDetail.IsVisible;
                SwilDataControls.DataSets.drDynamicFrmTrn drForm = dsFormDetails.DynamicFrmTrn[0];
              
                objControl.Name = "Ctrl" + AttrSeqNo;

                objControl.IsEnabled = !ChkDisable;
                objControl.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                objControl.VerticalAlignment = VerticalAlignment.Stretch;
                objControl.Margin = new System.Windows.Thickness(2d);

                objControl.Visibility = Visble ? Visibility.Visible : Visibility.Hidden;
                System.Windows.Controls.Grid.SetColumn(objControl, ColNo);
                System.Windows.Controls.Grid.SetRow(objControl, RowNo);
                System.Windows.Controls.Grid.SetColumnSpan(objControl, ColSpan == 0 ? 1 : ColSpan);
                System.Windows.Controls.Grid.SetRowSpan(objControl, RowSpan == 0 ? 1 : RowSpan);
                tblControls.Children.Add(objControl);

            }
        }
        #endregion

        #region Common Function
        /// <summary>
        /// Maps false to Hidden rather than Collapsed, so hidden elements keep their layout space.
        /// </summary>
        private System.Windows.Visibility SetVisibility(bool IsVisible)
        {
            if (IsVisible == false)
            {
                return System.Windows.Visibility.Hidden;
            }
            else
            {
                return System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// Applies font, foreground and background from the detail row one by one; an empty string
        /// for any of them leaves that property at its current value.
        /// </summary>
        private void SetFontAndColor(System.Windows.Controls.Control objCtrl, SwilDataControls.DataSets.drDynamicFrmDtl drDetail, SwilDataControls.DataSets.drDynamicFrmTrn drTrn)
        {

            if (drDetail != null && drDetail.Font != string.Empty)
            {
                String font = drDetail.Font;

                SetFontStyle(objCtrl, font);

            }
            if (drDetail != null && drDetail.ForeColor != string.Empty)
            {
                
                System.Windows.Media.Brush foreground = SetColor(drDetail.ForeColor);
                objCtrl.Foreground = foreground;

            }
            if (drDetail != null && drDetail.BackColor != string.Empty)
            {
               
 
                System.Windows.Media.Brush background = SetColor(drDetail.BackColor);
                objCtrl.Background = background;
            }
           

        }


        /// <summary>
        /// Replaces every &amp;name&amp; token in Expression with a value, then evaluates the
        /// result. For example, "&amp;Qty&amp; * &amp;Rate&amp;" with Qty 3 and Rate 2.5 becomes "3
        /// * 2.5" and returns "7.5".
        /// </summary>
        private string GetEvaluatedValue(string Expression)
        {
            string strtext = "";
            string strval = "";
            string Tablename = "";
            SwilDataControls.DataSets.drDynamicFrmDtl[] fil;
            System.Data.DataRow[] drFind;
            double retval = 0;

            while (Expression.Contains("&"))
            {
                // start is just past the first '&', and end is the length up to the next '&', so
                // strtext is the name between the pair.
                int start = Expression.IndexOf('&') + 1;
                int end = Expression.IndexOf('&', start) - start;
                strtext = Expression.Substring(start, end).Replace('&', ' ').Trim();
                strval = "";

                // Lookup order for a name: first the first row of dsGetData's first table, then
                // the detail row whose AttrColumn matches it, then the CallingTableName table in
                // dsMain.
                if (dsGetData != null && dsGetData.Tables.Count > 0 && dsGetData.Tables[0].Columns.Contains(strtext) && dsGetData.Tables[0].Rows.Count > 0)
                {
                    strval = SwilConvert.ToString(dsGetData.Tables[0].Rows[0][strtext]);
                }
                else
                {
                    // A matching detail row gives the table that holds the column; its first row's
                    // TableName is used when several match.
                    fil = dsFormDetails.DynamicFrmDtl.GetSelectedRows("AttrColumn='" + strtext + "'");
                    if (fil.Length > 0)
                    {
                        Tablename = fil[0]["TableName"].ToString();
                        if (dsMain != null && dsMain.Tables.Contains(Tablename) && dsMain.Tables[Tablename].Columns.Contains(strtext))
                        {
                            // When SrNo is above 0 the row with that SRNO is read, so values come
                            // from the grid row being edited; otherwise the first row is used.
                            if (SwilConvert.ToInt64(SrNo) > 0)
                            {
                                drFind = dsMain.Tables[Tablename].Select("SRNO=" + SwilConvert.ToInt64(SrNo).ToString());
                                if (drFind.Length > 0)
                                {
                                    strval = drFind[0][strtext].ToString();
                                }
                            }
                            else
                            {
                                if (dsMain.Tables[Tablename].Rows.Count > 0)
                                {
                                    strval = dsMain.Tables[Tablename].Rows[0][strtext].ToString();
                                }
                            }
                        }
                        else
                        {
                            // If dsMain has no such table or column, the value is read straight
                            // from the control, found by its sequence number and control type.
                            strval = getControlValues(SwilConvert.ToString(fil[0].AttrSeqNumber), fil[0].AttrControlType);
                        }

                    }
                    else
                    {
                        if (dsMain != null && dsMain.Tables.Contains(CallingTableName) && dsMain.Tables[CallingTableName].Columns.Contains(strtext))
                        {

                            if (SwilConvert.ToInt64(SrNo) > 0)
                            {
                                drFind = dsMain.Tables[CallingTableName].Select("SRNO=" + SwilConvert.ToInt64(SrNo).ToString());
                                if (drFind.Length > 0)
                                {
                                    strval = drFind[0][strtext].ToString();
                                }
                            }
                            else
                            {
                                if (dsMain.Tables[CallingTableName].Rows.Count > 0)
                                {
                                    strval = dsMain.Tables[CallingTableName].Rows[0][strtext].ToString();
                                }
                            }
                        }
                    }
                }

                // An unresolved name counts as "0", so the expression stays numeric.
                if (strval == "")
                    strval = "0";
                // Replace removes every copy of this token at once; the loop ends when no '&'
                // remains.
                Expression = Expression.Replace("&" + strtext + "&", strval);

            }
            retval = BaseForms.UIGeneral.ProcessExpression(Expression);
            // Non-negative results are returned as numbers, NaN becomes "0.00", and any negative
            // result returns the substituted expression text rather than a number.
            if (retval >= 0)
            {
                return retval.ToString();
            }
            else
            {
                if (retval.ToString() == "NaN")
                {

                    return "0.00";
                }
                else
                {
                    return Expression;
                }
            }

        }
        #endregion

        #region SaveControl
        /// <summary>
        /// Saves the current record and returns whether the save succeeded. For scheduled forms,
        /// not saved from draft, the upload step runs before saving and SetScheduleParty runs only
        /// after a successful save.
        /// </summary>
        public bool SaveData(object sender,bool IsFromDraft, bool Continue = true)
        {

            if (IsSchedule && !IsFromDraft)
            {
                SetDataToUpLoad();
            }
            if (SaveControlsValue(IsFromDraft))
            {
                if (IsSchedule && !IsFromDraft)
                {
                    SetScheduleParty();
                }

                // With Continue true the form is reset for a new entry: controls and dsMain are
                // cleared, and every key is set to "0" before GridView and GetControlValues
                // reload. The keys must be reset first, because those reloads read them.
                if (Continue == true)
                {
                    clearcontrols();

                    if (dsMain != null)
                    {
                        dsMain.Clear();
                    }

                    ID = "0";
                    SrNo = "0";
                    getIDValue = "0";
                    getIDText = "0";
                    recid = "0";
                    nUID = 0;
                    FKSeriesID = 0;
                    GridView(getIDValue, getIDText);
                    GetControlValues("0", "0", true);
                    this.objDynamicDetail = null;
                    SetControlValues();
                }

                return true;
            }
            else
            {
                return false;
            }
        }



        /// <summary>
        /// Moves a scheduled query to its next step. It reads the current StepID from dsReport and
        /// looks up the row for StepID + 1 in dsQueryList's second table. If dsReport's first row
        /// has StepID 2 and QueryID is 7, the filter is "FKQueryID = 7 And StepID = 3".
        /// </summary>
        public void SetDataToUpLoad()
        {
            try
            {
                if (DataSetHasValue(dsReport) && dsQueryList != null)
                {
                    StepID = SwilConvert.ToInt16(dsReport.Tables[0].Rows[0]["StepID"]);
                    System.Data.DataRow[] dr = dsQueryList.Tables[1].Select("FKQueryID = " + QueryID.ToString() + " And StepID = " + (StepID + 1).ToString());
                    if (dr.Length>0)                    
                    {
                        // A next step with a WebAPI value is handed to wsCallWebAPI. A step with
                        // no form (FKFormID 0) instead takes its record count and step number and
                        // loads the grid. Other steps do nothing.
                        if ((SwilConvert.ToString(dr[0]["WebAPI"]) != ""))  
                        {
                            wsObjfrm.wsCallWebAPI(dsReport, dsQueryList, StepID, QueryID, IsSchedule);
                        }
                        else if (SwilConvert.ToInt64(dr[0]["FKFormID"]) == 0)
                        {
                            NoOfRec = SwilConvert.ToInt16(dr[0]["NoOfRecord"]);
                            StepID = SwilConvert.ToInt16(dr[0]["StepID"]);
                            GetDataToGrid();
                        }
                        
                    }
                }

            }
            catch (WebException webEx)
            {
                // Without a response there is no body to read, so the exception message is
                // reported; otherwise the server's response text is reported in its place.
                if (webEx.Response == null)
                {
                    MessageClass.ErrorHandling(100, webEx, true, webEx.Message, "ucDynamicControls_SetDataToUpload_WebException");
                }
                else
                {
                    using (Stream stream = webEx.Response.GetResponseStream())
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        MessageClass.ErrorHandling(100, null, true, reader.ReadToEnd(), "ucDynamicControls_SetDataToUpload_WebException");
                    }
                }

            }
            catch (Exception ex)
            {
                MessageClass.ErrorHandling(100, ex, true, ex.Message, "ucDynamicControls_SetDataToUpload");
            }


        }
        #endregion
        #region Validate Data
        /// <summary>
        /// Runs only the form's validate query with the same parameters a save would use and
        /// returns false if it yields any row or a mandatory value is missing. It also stores
        /// FKSeriesID and nUID and rebuilds recid as a side effect.
        /// </summary>
        public bool Validate(bool IsFromDraft, long FKSeriesID, long nUID, string wsBaseName, string AddData)
        {
            bool Validated = true;

            string SQLValidateQuery = "";
            DataSet dsValidate=new DataSet();
            this.FKSeriesID = FKSeriesID;
            this.nUID = nUID;
            if (nUID > 0)
            {
                // recid joins both numbers, each padded to 12 characters: FKSeriesID 5 and nUID 42
                // give "5" plus 11 spaces, then "42" plus 10 spaces, 24 characters in all.
                recid = FKSeriesID.ToString().PadRight(12) + nUID.ToString().PadRight(12);
            }
            else
            {
                recid = "0";
            }
            try
            {
                if (dsFormDetails.DynamicFrmTrn.Rows.Count > 0)
                {
                 
                    // Placeholder only; GetParamValueArray replaces PtNewVal when the form has
                    // detail rows.
                    PtNewVal = new string[2];
                    SQLValidateQuery = AddExtraParams(dsFormDetails.DynamicFrmTrn[0].ValidateQuery, true, recid.ToString(), getIDText);
                    long PCtlcount;
                    int nullCount;
                    GetParamValueArray(out PCtlcount, out nullCount);
                    // With no detail rows PCtlcount is 0 and no query runs, so validation passes.
                    if (PCtlcount > 0)
                    {
                        // nullCount is raised by GetValueOfControl, and any count above zero stops
                        // validation with the mandatory-field message.
                        if (nullCount == 0)
                        {
                            int index = 0;
                            // ID "0" is the insert case: one @value parameter per control, at the
                            // same index as its detail row.
                            if (ID.ToString() == "0")
                            {
                                string[] ptParamNames = new string[PCtlcount + 3];
                                object[] ptParamValues = new object[PCtlcount + 3];
                                // For transaction forms the arrays are enlarged so that
                                // FKSeriesID, FKID and AddData sit in the last three slots; with
                                // PCtlcount 3 that is indexes 5, 6 and 7 of 8.
                                if (IsFrmTranSaction)
                                {
                                    ptParamNames = new string[PCtlcount + 5];
                                    ptParamValues = new object[PCtlcount + 5];
                                    ptParamNames[PCtlcount + 2] = "FKSeriesID";
                                    ptParamNames[PCtlcount + 3] = "FKID";
                                    ptParamValues[PCtlcount + 2] = FKSeriesID;
                                    ptParamValues[PCtlcount + 3] = nUID;
                                    ptParamNames[PCtlcount + 4] = "AddData";
                                    ptParamValues[PCtlcount + 4] = AddData;
                                }
                                index = 0;
                                // The loop runs to PCtlcount inclusive because PtControlSeq has
                                // one extra slot. Entries for the last slot and for skipped rows
                                // are null, so the null check passes over them.
                                for (int i = 0; i <= PCtlcount; i++)
                                {
                                    if (PtControlSeq[i] != null)
                                    {
                                        ptParamNames[i] = "@value" + PtControlSeq[i].ToString();
                                        if (PtNewVal[i] != null)
                                        {
                                            ptParamValues[i] = PtNewVal[i];
                                        }
                                        else
                                        {
                                            ptParamValues[i] = "";
                                        }
                                    }
                                }

                                
                                dsValidate = wsObjfrm.GetDataSetByQuery(SQLValidateQuery, ptParamNames, ptParamValues);

                                // Any returned row means validation failed; the first row's
                                // message is shown.
                                if (DataSetHasValue(dsValidate))
                                {
                                    ShowValidateMessage(dsValidate);
                                    Validated = false;
                                }
                            }
                            else if (ID.ToString() == "1")
                            {
                                // ID "1" is the update case: each control gets a @value parameter
                                // and a @pvalue parameter, packed side by side through index.
                                // Sequence numbers 10 and 11 give @value10, @pvalue10, @value11,
                                // @pvalue11.
                                string[] ptParamNames = new string[PCtlcount + PCtlcount + 3];
                                object[] ptParamValues = new object[PCtlcount + PCtlcount + 3];
                                index = 0;
                                if (IsFrmTranSaction)
                                {
                                    // Transaction forms put FKSeriesID, FKID and AddData at
                                    // 2×PCtlcount+3 to +5; with PCtlcount 3 that is slots 9, 10
                                    // and 11 of 12.
                                    ptParamNames = new string[PCtlcount + PCtlcount + 6];
                                    ptParamValues = new object[PCtlcount + PCtlcount + 6];
                                    ptParamNames[PCtlcount + PCtlcount + 3] = "FKSeriesID";
                                    ptParamNames[PCtlcount + PCtlcount + 4] = "FKID";
                                    ptParamValues[PCtlcount + PCtlcount + 3] = FKSeriesID;
                                    ptParamValues[PCtlcount + PCtlcount + 4] = nUID;
                                    ptParamNames[PCtlcount + PCtlcount + 5] = "AddData";
                                    ptParamValues[PCtlcount + PCtlcount + 5] = AddData;
                                }

                                for (int i = 0; i <= PCtlcount; i++)
                                {

                                    if (PtControlSeq[i] != null)
                                    {
                                        ptParamNames[index] = "@value" + PtControlSeq[i].ToString();
                                        if (PtNewVal[i] != null)
                                        {
                                            ptParamValues[index] = PtNewVal[i];
                                        }
                                        else
                                        {
                                            ptParamValues[index] = "";
                                        }
                                        index++;
                                        ptParamNames[index] = "@pvalue" + PtControlSeq[i].ToString();
                                        // A null PtPVal entry is sent as an empty string, just as
                                        // a null new value is.
                                        if (PtPVal[i] != null)
                                        {
                                            ptParamValues[index] = PtPVal[i];
                                        }
                                        else
                                        {
                                            ptParamValues[index] = "";
                                        }
                                        index++;
                                    }

                                }
                                dsValidate = wsObjfrm.GetDataSetByQuery(SQLValidateQuery, ptParamNames, ptParamValues);
                                if (DataSetHasValue(dsValidate))
                                {
                                    ShowValidateMessage(dsValidate);
                                    Validated = false;
                                }
                            }

                        }
                        else
                        {
                            SystemClass.MessageClass.Show("FilMandField");
                            Validated = false;
                        }

                    }
                    // Returns the result of the checks above; reaching the last return means the
                    // form had no transaction row.
                    return Validated;
                }

            }
            catch (Exception ex)
            {

                SystemClass.MessageClass.Show("ErrorIs", ex.Message + ex.StackTrace, "");
                return false;
            }
            return true;
        }


        /// <summary>
        /// Shows the ValidateMessage of the first returned row in a modal dialog owned by
        /// ParentForm. dsMessages is replaced on every call, so only this one message is listed.
        /// </summary>
        private void ShowValidateMessage(DataSet dsValidate)
        {
            dsMessages = new SwilDataControls.DataSets.dsMessage();
            SwilDataControls.DataSets.drMessage drMsg = dsMessages.Messages.GetNewRow();
            drMsg.MessageCenter = FormName;
            drMsg.Message = dsValidate.Tables[0].Rows[0]["ValidateMessage"].ToString();
            dsMessages.Messages.AddRow(drMsg);
            frmDetailGridmsg frmMsg = new BaseForms.frmDetailGridmsg(dsMessages,FormName);
            frmMsg.ShowDialog(ParentForm);
        }
        #endregion

        #region Insert Controls Values to Database

        /// <summary>
        /// Saves through the external service named in the first detail row's ServiceName before
        /// saving the form's own data. The form data is saved only if that service call succeeds,
        /// and a blank or "0" service name skips the service.
        /// </summary>
        public bool SaveControlsValue(bool IsFromDraft)
        {
          
            try
            {

                 if (dsFormDetails.DynamicFrmTrn.Rows.Count > 0)
                {
                    string strService = "";
                    if (dsFormDetails.DynamicFrmDtl.Rows.Count > 0)
                    {
                        strService = dsFormDetails.DynamicFrmDtl[0].ServiceName;
                    }
                    if (strService != "" && strService != "0")
                    {
                        if (CallwsSaveData(strService, IsFromDraft))
                        {
                            return CallFormSaveData(dsFormDetails);
                        }
                        else
                        { return false; }
                    }
                    else
                    { 
                        return CallFormSaveData(dsFormDetails); 
                    }
               }
            }
            catch (Exception ex)
            {
                SystemClass.MessageClass.Show("ErrorIs", ex.Message + ex.StackTrace, "");
                return false;
            }

            // Reached only when there is no transaction row, in which case nothing is saved and
            // true is returned.
            return true;
        }

        /// <summary>
        /// Like the one-argument overload, but it first sets FKSeriesID, nUID and recid in the same
        /// way Validate does. It also skips the service call when the detail row names wsBaseName
        /// itself.
        /// </summary>
        public bool SaveControlsValue(bool IsFromDraft, long FKSeriesID, long nUID, string wsBaseName)
        {
            this.FKSeriesID = FKSeriesID;
            this.nUID = nUID;
            if (nUID > 0)
            {
                recid = FKSeriesID.ToString().PadRight(12) + nUID.ToString().PadRight(12);
            }
            else
            {
                recid = "0";
            }
            try
            {
                if (dsFormDetails.DynamicFrmTrn.Rows.Count > 0)
                {
                    string strService = dsFormDetails.DynamicFrmDtl[0].ServiceName;
                    if (strService != "" && strService != "0")
                    {
                        if (strService == wsBaseName)
                        {
                            return CallFormSaveData(dsFormDetails);
                        }
                        else
                        {
                            if (CallwsSaveData(strService, IsFromDraft))
                            {
                                return CallFormSaveData(dsFormDetails);
                            }
                            else
                            { return false; }
                        }
                    }
                    else
                    {
                        return CallFormSaveData(dsFormDetails);
                    }
                }
            }
            catch (Exception ex)
            {
                SystemClass.MessageClass.Show("ErrorIs", ex.Message + ex.StackTrace, "");
                return false;
            }

            return true;
        }



        /// <summary>
        /// Same service routing as the overload above, without changing FKSeriesID, nUID or recid,
        /// so the values already set on the control are used.
        /// </summary>
        public bool SaveControlsValue(bool IsFromDraft, string wsBaseName)
        {
            try
            {
                if (dsFormDetails.DynamicFrmTrn.Rows.Count > 0)
                {
                    string strService = dsFormDetails.DynamicFrmDtl[0].ServiceName;
                    if (strService != "" && strService != "0")
                    {
                        if (strService == wsBaseName)
                        {
                            return CallFormSaveData(dsFormDetails);
                        }
                        else
                        {
                            if (CallwsSaveData(strService, IsFromDraft))
                            {
                                return CallFormSaveData(dsFormDetails);
                            }
                            else
                            { return false; }
                        }
                    }
                    else
                    {
                        return CallFormSaveData(dsFormDetails);
                    }
                }
            }
            catch (Exception ex)
            {
                SystemClass.MessageClass.Show("ErrorIs", ex.Message + ex.StackTrace, "");
                return false;
            }

            return true;
        }
        /// <summary>
        /// Builds the parameters, checks them with the validate query and, only if that returns
        /// nothing, runs AddQuery (ID "0") or UpdateQuery (ID "1") through wsSaveData. The '0' or
        /// '1' passed there matches the mode. On success the grid is reloaded for recid.
        /// </summary>
        private bool CallFormSaveData(DataSet dsGetAttributes)
        {

            bool SaveReturn = true;

            try
            {
                string SQLQuery = "";




                string SQLValidateQuery = "";
                DataSet dsValidate=new DataSet();

                // Placeholder only; GetParamValueArray replaces it as soon as the form has detail
                // rows.
                PtNewVal = new string[2];
                SQLValidateQuery = AddExtraParams(dsFormDetails.DynamicFrmTrn[0].ValidateQuery,true, recid.ToString(), getIDText);
                long PCtlcount;
                int nullCount;
                GetParamValueArray(out PCtlcount, out nullCount);
                if (PCtlcount > 0)
                {
                    if (nullCount == 0)
                    {
                        int index = 0;
                        if (ID.ToString() == "0")
                        {
                            SQLQuery = AddExtraParams(dsFormDetails.DynamicFrmTrn[0].AddQuery, true, recid.ToString(), getIDText);
                            // Insert layout: @value parameters keep their detail-row indexes, with
                            // two spare slots at the end of the arrays.
                            string[] ptParamNames = new string[PCtlcount + 2];
                            object[] ptParamValues = new object[PCtlcount + 2];

                            // Transaction forms send the whole of objwsBase.dsMain as XML in the
                            // AddData slot, after FKSeriesID and FKID.
                            if (IsFrmTranSaction)
                            {
                                ptParamNames = new string[PCtlcount + 5];
                                ptParamValues = new object[PCtlcount + 5];
                                ptParamNames[PCtlcount + 2] = "FKSeriesID";
                                ptParamNames[PCtlcount + 3] = "FKID";
                                ptParamValues[PCtlcount + 2] = FKSeriesID;
                                ptParamValues[PCtlcount + 3] = nUID;
                                ptParamNames[PCtlcount + 4] = "AddData";
                                ptParamValues[PCtlcount + 4] = objwsBase.dsMain.GetXml();

                            }
                            index = 0;
                            for (int i = 0; i <= PCtlcount; i++)
                            {
                                if (PtControlSeq[i] != null)
                                {
                                    ptParamNames[i] = "@value" + PtControlSeq[i].ToString();
                                    if (PtNewVal[i] != null)
                                    {
                                        ptParamValues[i] = PtNewVal[i];
                                    }
                                    else
                                    {
                                        ptParamValues[i] = "";
                                    }
                                }
                            }

                            // The same parameter arrays go to both the validate and the save
                            // query, so both must use the same @value names.
                            dsValidate = wsObjfrm.GetDataSetByQuery(SQLValidateQuery, ptParamNames, ptParamValues);
                            if (DataSetHasValue(dsValidate))
                            {
                                ShowValidateMessage(dsValidate);
                                SaveReturn = false;
                            }
                            else
                            {
                                SaveReturn = wsObjfrm.wsSaveData(SQLQuery, ptParamNames, ptParamValues, '0', FormID, BeginTran, RetValReq);
                            }
                        }
                        else if (ID.ToString() == "1")
                        {
                            SQLQuery = AddExtraParams(dsFormDetails.DynamicFrmTrn[0].UpdateQuery, true, recid.ToString(), getIDText);
                            // Update layout: paired @value/@pvalue entries packed from index 0,
                            // taking 2×PCtlcount slots in the worst case, then the transaction
                            // extras at the end.
                            string[] ptParamNames = new string[PCtlcount + PCtlcount + 3];
                            object[] ptParamValues = new object[PCtlcount + PCtlcount + 3];
                            index = 0;
                            if (IsFrmTranSaction)
                            {
                                ptParamNames = new string[PCtlcount + PCtlcount + 6];
                                ptParamValues = new object[PCtlcount + PCtlcount + 6];
                                ptParamNames[PCtlcount + PCtlcount + 3] = "FKSeriesID";
                                ptParamNames[PCtlcount + PCtlcount + 4] = "FKID";
                                ptParamValues[PCtlcount + PCtlcount + 3] = FKSeriesID;
                                ptParamValues[PCtlcount + PCtlcount + 4] = nUID;
                                ptParamNames[PCtlcount + PCtlcount + 5] = "AddData";
                                ptParamValues[PCtlcount + PCtlcount + 5] = objwsBase.dsMain.GetXml();
                            }

                            for (int i = 0; i <= PCtlcount; i++)
                            {

                                if (PtControlSeq[i] != null)
                                {
                                    ptParamNames[index] = "@value" + PtControlSeq[i].ToString();
                                    if (PtNewVal[i] != null)
                                    {
                                        ptParamValues[index] = PtNewVal[i];
                                    }
                                    else
                                    {
                                        ptParamValues[index] = "";
                                    }
                                    index++;
                                    ptParamNames[index] = "@pvalue" + PtControlSeq[i].ToString();
                                    if (PtPVal[i] != null)
                                    {
                                        ptParamValues[index] = PtPVal[i];
                                    }
                                    else
                                    {
                                        ptParamValues[index] = "";
                                    }
                                    index++;
                                }

                            }
                            // Validation runs again here, so a save blocked by validation shows
                            // the message and returns false without writing.
                            dsValidate = wsObjfrm.GetDataSetByQuery(SQLValidateQuery, ptParamNames, ptParamValues);
                            if (DataSetHasValue(dsValidate))
                            {
                                ShowValidateMessage(dsValidate);
                                SaveReturn = false;
                            }
                            else
                            {
                                SaveReturn = wsObjfrm.wsSaveData(SQLQuery, ptParamNames, ptParamValues, '1', FormID, BeginTran, RetValReq);

                            }
                        }

                    }
                    else
                    {
                        SystemClass.MessageClass.Show("FilMandField");
                        SaveReturn = false;
                    }

                }

                // The grid is reloaded only after a successful write, using the record id and text
                // of the saved record.
                if (SaveReturn == true)
                {
                    GridView(recid, getIDText);
                }
            }
            catch (Exception ex)
            {

                // Any failure while building or sending parameters ends as a false return with a
                // generic saving message, not an exception to the caller.
                SaveReturn = false;
                MessageClass.ErrorHandling(100, ex, true, "Problem in saving data", "ucDynamicControl_SetExtraData");
            }
            return SaveReturn;
        }

        /// <summary>
        /// Reads every control into dsValue and into the arrays used as query parameters.
        /// PtNewVal[i] and PtControlSeq[i] match the i-th detail row. PCtlcount returns the detail
        /// row count, and nullCount returns the count of mandatory values reported missing.
        /// </summary>
        public void GetParamValueArray(out long PCtlcount, out int nullCount)
        {
            dsValue = new DataSet();
            dsValue.Tables.Add();
            PCtlcount = 0;
            nullCount = 0;
            if (dsFormDetails.DynamicFrmDtl.Rows.Count > 0)
            {
                // A single row collects one "Value<seq>" column per control; it is added to the
                // table only after all columns exist.
                DataRow dr = dsValue.Tables[0].NewRow();
                PCtlcount = dsFormDetails.DynamicFrmDtl.Rows.Count;
                PtNewVal = new string[PCtlcount];
                // PtControlSeq has one slot more than there are detail rows, so callers that loop
                // to PCtlcount inclusive always end on a null entry.
                PtControlSeq = new string[dsFormDetails.DynamicFrmDtl.Rows.Count + 1];
                int i = 0;
                foreach (SwilDataControls.DataSets.drDynamicFrmDtl drDetail in dsFormDetails.DynamicFrmDtl.Rows)
                {

                    // Rows labelled FKUserID get no column and leave their array slots null, so
                    // callers skip them.
                    if (drDetail.AttrLabel != "FKUserID")
                    {
                        // nullCount is passed by reference so GetValueOfControl can add to it,
                        // using the row's AttrChkNull value and value sequence.
                        object value = GetValueOfControl(ref nullCount, SwilConvert.ToString(drDetail.AttrSeqNumber), drDetail.AttrControlType, drDetail.AttrChkNull, drDetail.ValueSeq);
                        dsValue.Tables[0].Columns.Add("Value" + drDetail.AttrSeqNumber.ToString());
                        if (value != null)
                        {
                            dr["Value" + drDetail.AttrSeqNumber.ToString()] = value;
                        }

                        // Reading the value back from the row turns a null control value into an
                        // empty string in PtNewVal.
                        PtNewVal[i] = SwilConvert.ToString(dr["Value" + drDetail.AttrSeqNumber.ToString()]);
                        PtControlSeq[i] = SwilConvert.ToString(drDetail.AttrSeqNumber);

                    }
                    // The counter advances for skipped rows too, so array positions stay aligned
                    // with detail-row positions.
                    i = i + 1;

                }
                dsValue.Tables[0].Rows.Add(dr);
            }
        }
        #endregion

    }


}
