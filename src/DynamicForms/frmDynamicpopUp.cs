using System;
using System.Data;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using GeneralClass;
using SystemClass;

namespace DynamicForms
{
    /// <summary>
    /// The modal pop-up that adds (IsAdd) or edits one detail row of the owner's data through a
    /// detail ucDynamicControls of the connected form (control), which it loads each time it is
    /// shown. With a service the row is the one of the service's data whose SrNo is control.SrNo
    /// (when adding, or editing the empty line a new record starts with, the next SrNo, given to
    /// that line or to a new row), and OK writes the entered values into it; without a service
    /// the entered data stays in dsGetData. Cancel takes back a row it numbered.
    /// </summary>
    public class frmDynamicpopUp : Form
    {
        /// <summary>The next showing adds a row (else it edits the row of control.SrNo).</summary>
        public bool IsAdd;

        public ucDynamicControls control;

        private readonly int FormID;
        private readonly string idValue;
        private readonly ucDynamicControls owner;
        private readonly SwilControlsWPF.SwilButton addButton;
        private DataRow drAdded;

        public frmDynamicpopUp(int FormID, string idValue, wsTrekkerWinServices.wsBase objwsBase, string SrNo, ucDynamicControls owner, SwilControlsWPF.SwilButton addButton)
        {
            this.FormID = FormID;
            this.idValue = idValue;
            this.owner = owner;
            this.addButton = addButton;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;

            // The control shows its dialogs over this window.
            control = new ucDynamicControls(FormID, 0, false, idValue, "", objwsBase, SrNo, null, this);
            Text = control.FormName;
            ElementHost elementHost1 = new ElementHost();
            elementHost1.Dock = DockStyle.Fill;
            elementHost1.Child = control;

            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);
            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel pnlButtons = BaseForms.UIGeneral.CreateButtonStrip(btnCancel, btnOK);

            Controls.Add(elementHost1);
            Controls.Add(pnlButtons);
            CancelButton = btnCancel;
        }

        /// <summary>The data of the detail form (what was entered, without a service).</summary>
        public DataSet dsGetData
        {
            get { return control.dsGetData; }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                LoadRow();
            }
            else if (IsAdd && addButton != null)
            {
                // Back on the owner's Add button, for the next row.
                addButton.Focus();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!e.Cancel && DialogResult != DialogResult.OK && drAdded != null)
            {
                drAdded.Table.Rows.Remove(drAdded);
            }
            drAdded = null;
        }

        /// <summary>
        /// Clears the control and loads it on the row to edit, or on a new row when adding.
        /// </summary>
        private void LoadRow()
        {
            drAdded = null;
            control.clearcontrols();
            DataSet dsMain = control.objwsBase == null ? null : control.objwsBase.dsMain;
            if ((IsAdd || SwilConvert.ToInt64(control.SrNo) <= 0) && dsMain != null)
            {
                // The row goes to the first table of the detail form's fields that numbers its
                // rows (SrNo), as the row after the last: the first row not yet numbered (the
                // empty line a new record starts with, also when it is the row edited, as Add
                // Detail numbers it), else a new one.
                foreach (SwilDataControls.DataSets.drDynamicFrmDtl drField in control.dsFormDetails.DynamicFrmDtl)
                {
                    DataTable dt = dsMain.Tables[drField.TableName];
                    if (dt != null && dt.Columns.Contains("SrNo"))
                    {
                        long SrNo = 1;
                        foreach (DataRow dr in dt.Select())
                        {
                            SrNo = Math.Max(SrNo, SwilConvert.ToInt64(dr["SrNo"]) + 1);
                        }
                        DataRow[] drEmpty = dt.Select("SrNo Is Null");
                        drAdded = drEmpty.Length > 0 ? drEmpty[0] : dt.NewRow();
                        drAdded["SrNo"] = SrNo;
                        if (drEmpty.Length == 0)
                        {
                            dt.Rows.Add(drAdded);
                        }
                        control.SrNo = SrNo.ToString();
                        break;
                    }
                }
            }
            control.SetControlValues(FormID, idValue, "");
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (control.objwsBase != null && control.objwsBase.dsMain != null)
            {
                if (control.UpdateDataSet(0) > 0)
                {
                    MessageClass.Show("FilMandField");
                    return;
                }
                if (!IsAdd)
                {
                    // The owner's grid shows the edited row.
                    owner.SetControlValues();
                }
            }
            DialogResult = DialogResult.OK;
        }
    }
}
