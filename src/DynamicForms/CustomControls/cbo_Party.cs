/*
 * Supplies the party combo box shared by the vendor and customer pickers, plus the customer picker
 * itself. cboParty holds the transaction context that subclasses pass to their list queries
 * (TrnDate, DocType and the posting-account filter). On SelectionChangeCommit it opens the master
 * form for the -1 entry and keeps a linked cboSeries consistent with the chosen party. Its currbal
 * and Address methods return "0" and "" for subclasses to override. cboCustomer mirrors the vendor
 * picker using the "Customer" column and the customer service, but labels non-negative balances Dr
 * and leaves the selection alone when typed text matches nothing.
 */
using System;
using System.Linq;
using BrironexControlsWPF;

namespace DynamicForms.CustomControls
{
    public class cboParty : BrironexComboBox
    {
        /// <summary>
        /// Sent with every list request made by the subclasses' SetDropDown.
        /// </summary>
        public object TrnDate;
        /// <summary>
        /// Optional series picker; when it is null, the commit handler only deals with the -1
        /// entry.
        /// </summary>
        internal Trekker07.Custom_Controls.cboSeries cboSeries;
        public string TagName="";
        /// <summary>
        /// Passed to cboSeries.SetDropDown when a party is committed in Add mode.
        /// </summary>
        public string TranAlias;
        public char TranType;
        /// <summary>
        /// Chooses between reloading the series list (Add) and checking the party's series prefix
        /// (any other mode).
        /// </summary>
        public SystemClass.General.FormMode DevMode;
        public char DocType;
        /// <summary>
        /// Subclasses load the posting-account list only when this is true and FKAccountID is
        /// positive.
        /// </summary>
        public bool IsForPostingAc = false;
        public Int64 FKAccountID = 0;
        public cboParty()
        {
            SetEvent();
        }
        public cboParty(System.Windows.Thickness Margin, int width, int height, string Name, int TabIndex, bool TabStop)
        {
            this.SetProperties(Margin, width, height, Name, TabIndex, TabStop);
            SetEvent();
        }
        public void SetEvent()
        {
            // Derived constructors pass through the parameterless cboParty constructor, which
            // attaches this handler once.
            this.SelectionChangeCommit += new MyEventHandlerSelectedValueChanged(cboParty_SelectionChangeCommit);
        }

        void cboParty_SelectionChangeCommit(object sender, EventArgs e)
        {
            // Value -1 opens the master form; processing then continues into the series checks.
            if (GeneralClass.BrironexConvert.ToInt64(base.SelectedValue) == -1)
            {
                OpenMasterForm();
            }
            if (cboSeries != null)
            {
                if (DevMode == SystemClass.General.FormMode.Add)
                {
                    // The chosen party id becomes the ledger id for the series list, and the
                    // owning form's Tag is passed as text.
                    Int64 FKLedgerID = GeneralClass.BrironexConvert.ToInt64(this.SelectedValue);
                    cboSeries.SetDropDown(GeneralClass.BrironexConvert.ToString(cboSeries.FindForm().Tag), "", (int)DevMode, FKLedgerID, TranAlias);
                }
                else 
                {
                    // ItemsSource must be a DataView; the party's row is fetched by PKID from a
                    // table copy of it.
                    System.Data.DataRow[] Rows = ((System.Data.DataView)base.ItemsSource).ToTable().Select("PKID=" + GeneralClass.BrironexConvert.ToInt64(base.SelectedValue));
                    if (Rows.Length != 0)
                    {
                        // A blank prefix accepts any series.
                        if (GeneralClass.BrironexConvert.ToString(Rows[0]["SeriesPrefix"]).Trim() != "")
                        {
                            // A prefix such as "INV" needs some series like "INV01" in cboSeries'
                            // table; if none starts with it, the selection reverts to OldValue.
                            if (((System.Data.DataTable)(this.cboSeries.DataSource)).Select("Series like '" + Rows[0]["SeriesPrefix"] + "%'").Length == 0)
                                this.SelectedValue = OldValue;
                        }
                    }
                }
            }
        }


        private void cboParty_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

        }

        private void cboParty_SelectedValueChanged(object sender, C1.WPF.PropertyChangedEventArgs<object> e)
        {

        }
        /// <summary>
        /// Defaults for parties without a balance or address; cboVendor and cboCustomer override
        /// them.
        /// </summary>
        public virtual string currbal(BrironexDataControls.DataSets.dsParty dsParty)
        {
            return "0";
        }
        public virtual string Address(BrironexDataControls.DataSets.dsParty dsParty)
        {
            return "";
        }
        public virtual string currbal()
        {
            return "0";
        }
        public virtual string Address()
        {
            return "";
        }
        public void PartyValueChange()
        {

        }
    }
    class cboCustomer : cboParty
    {
        wsTrekkerWinServices.wsCustomerService objWsCustomer;
        /// <summary>
        /// An intialisation constructor
        /// </summary>
        public cboCustomer()
        {
            // SetEvent here is the empty method declared below, which hides cboParty.SetEvent; the
            // base constructor has already attached the handler.
            SetEvent();
        }

        private void cboCustomer_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string _strfilter = this.Text;
            System.Data.DataRow[] drow = null;
            if (_strfilter.Trim().Length != 0)
            {
                if (dtList != null && dtList.Rows.Count > 0 && dtList.Columns.Count != 0)
                {

                    // Uses the same quote doubling and column-by-column narrowing as the vendor
                    // lookup, with Customer as the name column.
                    drow = dtList.Select("Customer ='" + _strfilter.Replace("'", "''")
                                        + "' OR Alias  ='" + _strfilter.Replace("'", "''")
                                        + "' OR Phone1 ='" + _strfilter.Replace("'", "''")
                                        + "' OR Phone2 ='" + _strfilter.Replace("'", "''") + "'");

                    if (drow.Length > 1)
                    {
                        drow = dtList.Select("Customer ='" + _strfilter.Replace("'", "''") + "'");

                        if (drow.Length == 0)
                        {
                            drow = dtList.Select("Alias  ='" + _strfilter.Replace("'", "''") + "'");
                            if (drow.Length == 0)
                            {
                                drow = dtList.Select("Phone1 ='" + _strfilter.Replace("'", "''") + "'");
                                if (drow.Length == 0)
                                {
                                    drow = dtList.Select("Phone2 ='" + _strfilter.Replace("'", "''") + "'");
                                }
                            }
                        }
                    }
                }

                // Unlike the vendor handler, no match keeps the typed text and the existing
                // selection, with no warning or refocus.
                if (drow != null && drow.Length > 0)
                {
                    this.SelectedValue = GeneralClass.BrironexConvert.ToInt64(drow[0]["PKID"]);
                }
            }

        }
        /// <summary>
        /// Overloaded Constructor
        /// </summary>
        public cboCustomer(System.Windows.Thickness Margin, int width, int height, string Name, int TabIndex, bool TabStop)
        {
            this.SetProperties(Margin, width, height, Name, TabIndex, TabStop);
            SetEvent();
        }

        public cboCustomer(System.Windows.Thickness Margin, int width, int height, string Name, int TabIndex, bool TabStop, object Tag)
        {
            this.Tag = Tag;
            this.SetProperties(Margin, width, height, Name, TabIndex, TabStop);
            SetEvent();
        }
        /// <summary>
        /// a function that add the event handler for the cbo
        /// </summary>
        public void SetEvent()
        {
        }
        public override void SetWS()
        {
            this.FormTag = 205;
            this.FormInfo = "Trekker07.Sale.frmCustomerMaster";
            objWsCustomer = new wsTrekkerWinServices.wsCustomerService();
            this.objwsBase = objWsCustomer;
            this.dtList = objWsCustomer.dsPartyList.Transaction;
            this.UniqueColumn = objWsCustomer.UniqueColumn;
            this.DisplayMem = "Customer";
            this.ValueMem = "PKID";
        }
        //
        //when call first time it is called from here
        //
        public override void SetDropDown(string Prefix, int RecordCount)
        {
            if (this.objwsBase == null)
            {
                this.SetWS();
            }
            if (IsForPostingAc == true && FKAccountID > 0)
            {
                objWsCustomer.wsGetCustomerListByPostingAc(Prefix, TrnDate, RecordCount, FKAccountID);
            }
            else
            {
                objWsCustomer.wsGetCustomerList(Prefix, TrnDate, RecordCount, DocType,0);
            }
            this.dtList = objWsCustomer.dsPartyList.Tables[0];

            // An empty result replaces dtList but skips GetddList and leaves the selection
            // unchanged.
            if (dtList.Rows.Count > 0)
            {
                GetddList();
                // The selection is cleared and then restored from OldValue when positive, as in
                // the vendor picker.
                this.SelectedIndex = -1;
                if (OldValue > 0)
                {
                    this.SelectedValue = OldValue;
                }
            }
        }
        public override void SetDropDownByID(Int64 PKID)
        {
            if (this.objwsBase == null)
            {
                this.SetWS();
            }
            // Loads the list for one customer id without touching the selection.
            objWsCustomer.wsGetCustomerList(PKID);
            this.dtList = objWsCustomer.dsPartyList.Tables[0];
            GetddList();
        }

        private void cboCustomer_MouseEnter(object sender, EventArgs e)
        {
        }
        public override string Address()
        {
            string strAdress = "";
            return strAdress;
        }
        public override string currbal()
        {
            if (this.SelectedIndex != -1)
            {
                // "-1" is the master-form entry; like no selection, it reports "0.00 Dr" without a
                // service call.
                if (this.SelectedValue.ToString() != "-1")
                {
                    decimal decCurrBal = new decimal(0.0);
                    decCurrBal = objWsCustomer.wsGetCostomerCurrBal(GeneralClass.BrironexConvert.ToInt64(this.SelectedValue));
                    // The customer sign convention is the reverse of the vendor one: 150 becomes
                    // "150 Dr" and -150 becomes "150 Cr".
                    if (decCurrBal >= 0)
                    {
                        return GeneralClass.BrironexConvert.ToString(Math.Abs(decCurrBal)) + " Dr";
                    }
                    else
                    {
                        return GeneralClass.BrironexConvert.ToString(Math.Abs(decCurrBal)) + " Cr";
                    }
                }
                else
                    return "0.00 Dr";
            }
            else
                return "0.00 Dr";
        }
        public override string currbal(BrironexDataControls.DataSets.dsParty dsParty)
        {
            decimal decCurrBal = new decimal(0.0);
            // No Balance row counts as zero and is labelled Dr.
            if (dsParty.Balance.Count > 0)
            {
                decCurrBal = dsParty.Balance[0].CurrentBal;
            }
            if (decCurrBal >= 0)
            {
                return GeneralClass.BrironexConvert.ToString(Math.Abs(decCurrBal)) + " Dr";
            }
            else
            {
                return GeneralClass.BrironexConvert.ToString(Math.Abs(decCurrBal)) + " Cr";
            }
        }
        public override string Address(BrironexDataControls.DataSets.dsParty dsParty)
        {
            string strAdress = "";
            return strAdress;
        }

    }
}
