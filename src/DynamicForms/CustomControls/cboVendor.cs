/*
 * Specialises the party combo box for vendors. SetWS binds the vendor web service and makes
 * "Vendor" the shown column and "PKID" the value. SetDropDown and SetDropDownByID start the
 * service on first use, fill dtList from the service's party list and hand it to GetddList.
 * currbal turns a vendor balance into an unsigned amount tagged Cr when zero or above and Dr when
 * negative. The lost-focus handler resolves typed text to a row by name, alias or phone number.
 */
using System;
using System.Linq;
using BrironexControlsWPF;
using wsTrekkerWinServices;
using SystemClass;
using GeneralClass;
using BaseForms;
using C1.WPF;

namespace DynamicForms.CustomControls
{
    /// <summary>
    /// This is the derived class of the BrironexComboBox to use specifically for the Vendor
    /// It provide the desired functionalty for the useage.
    /// </summary>
    class cboVendor : cboParty
    {
        //This is the webservice object to database operations related to Vendors
        wsVendorServices objVendorServices;
        /// <summary>
        /// An intialisation constructor
        /// </summary>
        public cboVendor()
        {
            // The cboParty constructor has already run and attached the SelectionChangeCommit
            // handler; SetEvents adds nothing further.
            SetEvents();
        }
        /// <summary>
        /// Overloaded Constructors
        /// </summary>
        public cboVendor(System.Windows.Thickness Margin, int width, int height, string Name, int TabIndex, bool TabStop)
        {
            this.SetProperties(Margin, width, height, Name, TabIndex, TabStop);
            SetEvents();
        }

        public cboVendor(System.Windows.Thickness Margin, int width, int height, string Name, int TabIndex, bool TabStop, object Tag)
        {
            this.Tag = Tag;
            this.SetProperties(Margin, width, height, Name, TabIndex, TabStop);
            SetEvents();
        }
        /// <summary>
        /// It sets the event for different control of the desired form
        /// </summary>
        public void SetEvents()
        {
        }

        private void cboVendor_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
                string _strfilter = this.Text;
                System.Data.DataRow[] drow = null;
                // Blank or whitespace text skips matching and keeps the current selection.
                if (_strfilter.Trim().Length != 0)
                {
                    if (dtList != null && dtList.Rows.Count > 0 && dtList.Columns.Count != 0)
                    {

                        // Single quotes are doubled for the DataTable.Select filter, so O'Neil
                        // becomes 'O''Neil'. An exact match in any of the four columns counts.
                        drow = dtList.Select("Vendor ='" + _strfilter.Replace("'", "''")
                                            + "' OR Alias  ='" + _strfilter.Replace("'", "''")
                                            + "' OR Phone1 ='" + _strfilter.Replace("'", "''")
                                            + "' OR Phone2 ='" + _strfilter.Replace("'", "''") + "'");

                        // With several hits, the search is narrowed one column at a time in the
                        // order Vendor, Alias, Phone1, Phone2, keeping the first column that
                        // matches. Because the combined query matched something, one of these
                        // always does.
                        if (drow.Length > 1)
                        {
                            drow = dtList.Select("Vendor ='" + _strfilter.Replace("'", "''") + "'");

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
                    // This is reached with drow still null when dtList is missing or empty, which
                    // then counts as no match.
                    if (drow != null && drow.Length > 0)
                    {
                        // The first remaining row wins; for example, two rows sharing an alias
                        // resolve to the one listed first.
                        this.SelectedValue = GeneralClass.BrironexConvert.ToInt64(drow[0]["PKID"]);
                    }
                    else
                    {
                        // Focus returns to the box. The "--New--" text is let through without the
                        // warning and without clearing.
                        Focus();
                        if (_strfilter != "--New--")
                        {
                            GlobalError.Show("ValVend", "Warning", System.Windows.Forms.MessageBoxButtons.OK);

                            SelectedValue = DBNull.Value;
                            Text = "";
                        }
                    }
               }
            base.OnLostFocus(e);
        }
        /// <summary>
        /// It set the Web service and other related things which are unique to Vendor Control
        /// </summary>
        public override void SetWS()
        {
            this.FormTag = 204;
            this.FormInfo = "Trekker07.Inventory.frmVendorMaster";
            objVendorServices = new wsVendorServices();
            this.objwsBase = objVendorServices;
            // dtList starts as the service's Transaction table until a SetDropDown call replaces
            // it.
            this.dtList = objVendorServices.dsPartyList.Transaction;
            this.UniqueColumn = objVendorServices.UniqueColumn;
            this.DisplayMem = "Vendor";
            this.ValueMem = "PKID";
        }
        /// <summary>
        /// It returns the current balance
        /// </summary>
        public override string currbal()
        {
            // No selection, or the -1 entry that cboParty uses to open the master form, gives
            // "0.00 Cr" without calling the service.
            if (this.SelectedIndex != -1)
            {
                if (this.SelectedValue.ToString() != "-1")
                {
                    decimal decCurrBal = new decimal(0.0);
                    decCurrBal = objVendorServices.wsGetVendorCurrBal(GeneralClass.BrironexConvert.ToInt64(this.SelectedValue));
                    // The sign moves into the suffix: 150 becomes "150 Cr" and -150 becomes "150
                    // Dr", with the digits formatted by BrironexConvert.ToString.
                    if (decCurrBal >= 0)
                    {
                        return GeneralClass.BrironexConvert.ToString(Math.Abs(decCurrBal)) + " Cr";
                    }
                    else
                    {
                        return GeneralClass.BrironexConvert.ToString(Math.Abs(decCurrBal)) + " Dr";
                    }
                }
                else
                    return "0.00 Cr";
            }
            else
                return "0.00 Cr";
        }
        public override string currbal(BrironexDataControls.DataSets.dsParty dsParty)
        {
            decimal decCurrBal = new decimal(0.0);
            // With no Balance row, the balance counts as zero and is labelled Cr.
            if (dsParty.Balance.Count > 0)
            {
                decCurrBal = dsParty.Balance[0].CurrentBal;
            }
            if (decCurrBal >= 0)
            {
                return GeneralClass.BrironexConvert.ToString(Math.Abs(decCurrBal)) + " Cr";
            }
            else
            {
                return GeneralClass.BrironexConvert.ToString(Math.Abs(decCurrBal)) + " Dr";
            }
        }
        /// <summary>
        /// This method set the data on the list
        /// </summary>
        public override void SetDropDown(string Prefix, int RecordCount)
        {
            if (this.objwsBase == null)
            {
                this.SetWS();
            }
            // The posting-account list is used only when the flag is on and FKAccountID is
            // positive; otherwise the list call that takes DocType runs.
            if (IsForPostingAc == true && FKAccountID > 0)
            {
                objVendorServices.wsGetVendorListByPostingAc(Prefix, TrnDate, RecordCount, FKAccountID);
            }
            else
            {
                objVendorServices.wsGetVendorList(Prefix, TrnDate, RecordCount, DocType);
            }
            // Rows are read from the service's party list, which the call above has just filled.
            this.dtList = objVendorServices.dsPartyList.Tables[0];
            GetddList();
            // The selection is cleared after the rebind, and the earlier value is restored when
            // OldValue is positive.
            this.SelectedIndex = -1;
            if (OldValue > 0)
            {
                this.SelectedValue = OldValue;
            }
        }
        public override void SetDropDownByID(Int64 PKID)
        {
            if (this.objwsBase == null)
            {
                this.SetWS();
            }
            objVendorServices.wsGetVendorList(PKID);
            this.dtList = objVendorServices.dsPartyList.Tables[0];
            GetddList();
        }

        /// <summary>
        /// Vendors have no address text here; both overloads return an empty string.
        /// </summary>
        public override string Address(BrironexDataControls.DataSets.dsParty dsParty)
        {
            string strAdress = "";
            return strAdress;
        }
        public override string Address()
        {
            string strAdress = "";
            return strAdress;
        }
    }
}
