using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GeneralClass;
using SwilDataControls.DataSets;
using wsTrekkerWinServices;

namespace BaseForms
{
    /// <summary>
    /// The unique IDs (serial numbers) of the lines of a document whose product carries them
    /// (IsUniqueIDApplied): per line the IDs the service knows for the product at the line's
    /// location, to tick, and new IDs typed in (ticked as they are added). OK writes the ticked
    /// IDs of these lines, with their SrNo, into the document's ProdUniqueMas in place of the IDs
    /// it held for them.
    /// </summary>
    public class frmUniqueID : Form
    {
        private readonly dsPurchase dsTran;
        private readonly DataTable dtUniqueID = new DataTable("UniqueID");
        private DataGridView dgvUniqueID;

        /// <summary>
        /// The IDs of the line RowNo only (SingleRow) or of every line of Detail, from the
        /// document nUID of the transaction service.
        /// </summary>
        public frmUniqueID(dsPurchase dsTran, bool SingleRow, int RowNo, wsTran objwsTran, DataTable Detail, string TranAlias, long nUID)
        {
            this.dsTran = dsTran;
            dtUniqueID.Columns.Add("Selected", typeof(bool)).DefaultValue = true;
            dtUniqueID.Columns.Add("SrNo", typeof(long));
            dtUniqueID.Columns.Add("UniqueID", typeof(string));

            drTransaction drTran = dsTran.Transaction[0];
            for (int i = SingleRow ? RowNo : 0; i < (SingleRow ? RowNo + 1 : Detail.Rows.Count); i++)
            {
                DataRow drDetail = Detail.Rows[i];
                if (!SwilConvert.ToBoolean(drDetail["IsUniqueIDApplied"]))
                {
                    continue;
                }
                long SrNo = SwilConvert.ToInt64(drDetail["SrNo"]);
                dsProdUnique dsUnique = new dsProdUnique();
                objwsTran.wsGetUniqueID(dsUnique, drTran.FKSeriesID, SwilConvert.ToInt64(drDetail["FKProdID"]), SwilConvert.ToInt64(drDetail["FKLocationID"]), nUID, SrNo, drTran.EntryDate);
                foreach (DataRow dr in dsUnique.ProdUniqueMas.Rows)
                {
                    dtUniqueID.Rows.Add(false, SrNo, dr["UniqueID"]);
                }
            }

            Text = "Unique IDs - " + TranAlias;
            Size = new Size(420, 460);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;

            dgvUniqueID = new DataGridView();
            dgvUniqueID.Name = "dgvUniqueID";
            dgvUniqueID.Dock = DockStyle.Fill;
            dgvUniqueID.RowHeadersVisible = false;
            dgvUniqueID.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvUniqueID.DataSource = dtUniqueID;

            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);
            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.Click += (sender, e) => Close();
            FlowLayoutPanel pnlButtons = UIGeneral.CreateButtonStrip(btnCancel, btnOK);

            Controls.Add(dgvUniqueID);
            Controls.Add(pnlButtons);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            dgvUniqueID.EndEdit();
            BindingContext[dtUniqueID].EndCurrentEdit();
            // The IDs of the lines shown are replaced by the ticked ones.
            foreach (DataRow dr in dtUniqueID.Rows)
            {
                foreach (DataRow drHeld in dsTran.ProdUniqueMas.Select("SrNo = " + SwilConvert.ToInt64(dr["SrNo"])))
                {
                    drHeld.Delete();
                }
            }
            foreach (DataRow dr in dtUniqueID.Rows)
            {
                if (SwilConvert.ToBoolean(dr["Selected"]) && SwilConvert.ToString(dr["UniqueID"]).Trim() != "")
                {
                    DataRow drNew = dsTran.ProdUniqueMas.NewRow();
                    drNew["SrNo"] = SwilConvert.ToInt64(dr["SrNo"]);
                    drNew["UniqueID"] = SwilConvert.ToString(dr["UniqueID"]).Trim();
                    dsTran.ProdUniqueMas.Rows.Add(drNew);
                }
            }
            Close();
        }
    }
}
