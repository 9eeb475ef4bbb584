/*
 * Lists the unique IDs for the product on one detail row of a purchase dataset. SetWS creates the
 * service client, so it must run before SetDropDown. The list is filled only when the row's
 * product is positive and IsUniqueIDApplied is true; otherwise an empty table is bound.
 */
using SwilControlsWPF;
using SwilDataControls.DataSets;
using wsTrekkerWinServices;

namespace DynamicForms.CustomControls
{
    class cboUniqueID : SwilComboBox
    {
        wsTran objwsTran;
        dsPurchase dsTran;
        int RowNo;
        public cboUniqueID() : base() { }

        public cboUniqueID(System.Windows.Thickness Margin, int Width, int height, string Name, int TabIndex, bool TabStop)
        {
            SetProperties(Margin, Width, height, Name, TabIndex, TabStop);
        }

        public cboUniqueID(System.ComponentModel.IContainer container)
        {

        }

        /// <summary>
        /// This is the only place objwsTran is created.
        /// </summary>
        public override void SetWS()
        {
            base.FormTag = 127;
            objwsTran = new wsTran();
            base.DisplayMem = "UniqueID";
            base.ValueMem = "PKID";
        }

        private void cboUniqueID_ValueChange(object sender, System.EventArgs e)
        {
            if (dsTran.Detail.Count > RowNo)
            {
            }
        }

        public void SetDropDown(dsPurchase dsTran, int RowNo, System.Int64 nUID)
        {
            this.dsTran = dsTran;
            this.RowNo = RowNo;
            dtDetail dtDetail = dsTran.Detail;
            drTransaction drTran = dsTran.Transaction[0];
            dsProdUnique dsProdUnique = new dsProdUnique();

            // A RowNo past the last detail row leaves the list as it was.
            if (dtDetail.Count > RowNo)
            {
                drDetail drDetail = dtDetail[RowNo];
                // These direct casts throw if the row holds DBNull in these columns.
                if ((long)drDetail["FKProdID"] > 0 && (bool)drDetail["IsUniqueIDApplied"])
                    objwsTran.wsGetUniqueID(dsProdUnique, drTran.FKSeriesID, (long)drDetail["FKProdID"], (long)drDetail["FKLocationID"], nUID, (long)drDetail["SrNo"], drTran.EntryDate);
                else
                    dsProdUnique.ProdUniqueMas.Clear();

                // UniqueID is both the display and the value column, so values are not treated as
                // integers.
                this.SelectedValueIsInt = false;
                SetData(dsProdUnique.ProdUniqueMas, "UniqueID", "UniqueID");
            }
        }
    }
}
