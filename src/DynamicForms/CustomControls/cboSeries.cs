/*
 * Fills a combo box with document series that a web service returns for a transaction alias,
 * filtered by location, customer and document type. Every SetDropDown overload fills in defaults
 * and passes down to the seven-argument overload. That overload stores its arguments in fields,
 * queries the service, binds the first table and then picks a selection. The stored fields let the
 * drop-down-open handler run the same query again each time the list opens.
 */
using System;
using System.Windows;
using System.Data;
using SwilControlsWPF;
using GeneralClass;

namespace DynamicForms.CustomControls
{
    //**************************************** SERIES SHOW BASED ON SPECIAL FUNCTION ***********************************************
    class cboSeries : SwilControlsWPF.SwilComboBox
    {
        #region Methods

        private int DevMode;
        private System.Int64 FKCustomerID = 0;
        wsTrekkerWinServices.wsGeneralService objwsGeneral = new wsTrekkerWinServices.wsGeneralService();
        private string Transaction = "";
        /// <summary>
        /// Sent to the series service as given, whatever the mode; it stays DBNull unless a caller
        /// assigns it.
        /// </summary>
        public object FilterGenerateNo = DBNull.Value;
        public string refTran = ""; //property made to pass ref tran
        private string TagName = "";
        private string TranAlias = "";
        /// <summary>
        /// Sent to the series service as the document type in both modes.
        /// </summary>
        public char DocType = 'B';

        public cboSeries()
        {
            // The list is reloaded every time it opens, so a filled list is never reused from an
            // earlier call.
            this.IsDropDownOpenChanged += new System.EventHandler<C1.WPF.PropertyChangedEventArgs<bool>>(this.cboSeries_IsDropDownOpenChanged);
        }

        void cboSeries_IsDropDownOpenChanged(object sender, C1.WPF.PropertyChangedEventArgs<bool> e)
        {
            C1.WPF.C1ComboBox combo = (C1.WPF.C1ComboBox)sender;
            if (combo.IsDropDownOpen == true)
            {
                // Reuses the stored fields but passes the current FormTag as TagName. It goes
                // through the six-argument overload, so the location is taken again from the
                // user's location and any strFilterLocation given earlier is dropped.
                SetDropDown(SwilConvert.ToString(this.FormTag), this.Transaction, DevMode, this.refTran, this.FKCustomerID, TranAlias);
            }
        }
        public cboSeries(Thickness Margin, int width, int height, string Name, int TabIndex, bool TabStop, object Tag)
        {
            this.Tag = Tag;
            SetProperties(Margin, width, height, Name, TabIndex, TabStop);
            this.DropDownWidth = 200;
        }

        public cboSeries(Thickness Margin, int width, int height, string Name, int TabIndex, bool TabStop)
        {
            SetProperties(Margin, width, height, Name, TabIndex, TabStop);
            this.DropDownWidth = 200;
        }

        public void SetDropDown(string TagName, string Transaction, int nDevMode, System.Int64 FKCustomerID, string TranAlias)
        {
            // The transaction itself is passed as refTran here.
            SetDropDown(TagName, Transaction, nDevMode, Transaction, FKCustomerID, TranAlias);
        }

        public void SetDropDown(string TagName, string Transaction, int nDevMode, string TranAlias)
        {
            SetDropDown(TagName, Transaction, nDevMode, Transaction, 0, TranAlias);
        }
        public void SetDropDown(string TagName, string Transaction, int nDevMode, string strFilterLocation, string TranAlias)
        {
            // Keeps the caller's location filter but sends customer 0, and refTran becomes the
            // transaction.
            SetDropDown(TagName, Transaction, nDevMode, Transaction, 0, strFilterLocation, TranAlias);
        }
        public void SetDropDown(string TagName, string Transaction, int nDevMode, string refTran, System.Int64 FKCustomerID, string TranAlias)
        {
            // An empty or blank user location becomes "0", so "  " is sent as "0" and "12" stays
            // "12".
            string strLocationID = SwilConvert.ToString(SystemClass.General.objSystemDef.UserLocationID).Trim().Length == 0 ? "0" : SystemClass.General.objSystemDef.UserLocationID;
            SetDropDown(TagName, Transaction, nDevMode, refTran, FKCustomerID, strLocationID, TranAlias);
        }

        public void SetDropDown(string TagName, int nDevMode, string TranAlias)
        {
            SetDropDown(TagName, "", nDevMode, "", 0, TranAlias);
        }

        public void SetDropDown(string TagName, string Transaction, int nDevMode, string refTran, System.Int64 FKCustomerID, string strFilterLocation, string TranAlias)
        {
            this.DevMode = nDevMode;
            this.Transaction = Transaction;
            this.TranAlias = TranAlias;
            this.refTran = refTran;
            this.FKCustomerID = FKCustomerID;
            this.TagName = TagName;
            DataSet objDs;
            // Only in mode 1 are the location, customer and restricted-series filters applied. In
            // any other mode the service gets an empty location, customer 0 and no restriction.
            if (1 == this.DevMode)
                objDs = objwsGeneral.wsGetSeriesList(TranAlias, strFilterLocation
                    , this.FilterGenerateNo, this.FKCustomerID, DocType, SystemClass.General.objSystemDef.RestrictedSeries);
            else
                objDs = objwsGeneral.wsGetSeriesList(TranAlias, ""
                    , this.FilterGenerateNo, 0, DocType, "");

            this.ItemsSource = objDs.Tables[0].DefaultView;
            this.DisplayMemberPath = "Series";
            this.SelectedValuePath = "PKSeriesID";
            // A configured default series is chosen before a recent series.
            if (SystemClass.General.objSystemDef.DefaultSeries.Trim() != String.Empty)// For Default Series
                this.Text = SystemClass.General.objSystemDef.DefaultSeries;
            else if (1 == DevMode)// For Recent Series
            {
                object[] objKey = { SwilConvert.ToString(TagName) };
                // Rows.Find needs a primary key on LastSeries; the row is looked up by TagName.
                DataRow dr = SystemClass.General.gbldsRecentDocument.Tables["LastSeries"].Rows.Find(objKey);
                if (dr != null)
                    this.SelectedValue = SwilConvert.ToInt64(dr["FKSeriesID"]);
            }

            // When nothing has a nonzero value yet, the first item is chosen, or the text is
            // cleared if the list is empty.
            if (SwilConvert.ToInt64(this.SelectedValue) == 0)
            {
                if (this.Items.Count > 0)
                    this.SelectedIndex = 0;
                else
                    this.Text = "";
            }
            // Runs only after the items and the selection are both set.
            AfterSetDropDown();
        }

        #endregion Methods
    }
}
