using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SwilDataControls.DataSets;

namespace BaseForms
{
    /// <summary>
    /// A message box that lists rows (messages of a validation, warnings) in a grid under a
    /// caption: with an OK button when built on a dsMessage, with Yes and No through Show.
    /// </summary>
    public class frmDetailGridmsg : Form
    {
        /// <summary>The buttons under the list.</summary>
        public enum SwilMessageBoxButtons
        {
            OK,
            YesNo
        }

        private Label lblCaption;
        private DataGridView dgvMessages;
        private FlowLayoutPanel pnlButtons;
        private bool ShowMessageCenter = true;

        public frmDetailGridmsg()
        {
            Size = new Size(560, 360);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            Text = SystemClass.General.gblstrRGProductName;

            lblCaption = new Label();
            lblCaption.Dock = DockStyle.Top;
            lblCaption.Height = 36;
            lblCaption.TextAlign = ContentAlignment.MiddleLeft;
            lblCaption.Padding = new Padding(6, 0, 6, 0);

            dgvMessages = new DataGridView();
            dgvMessages.Name = "dgvMessages";
            dgvMessages.Dock = DockStyle.Fill;
            dgvMessages.ReadOnly = true;
            dgvMessages.AllowUserToAddRows = false;
            dgvMessages.AllowUserToDeleteRows = false;
            dgvMessages.RowHeadersVisible = false;
            dgvMessages.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvMessages.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            pnlButtons = UIGeneral.CreateButtonStrip();

            Controls.Add(dgvMessages);
            Controls.Add(lblCaption);
            Controls.Add(pnlButtons);
        }

        /// <summary>
        /// Lists the Messages of the validation under the caption, with an OK button.
        /// </summary>
        public frmDetailGridmsg(dsMessage dsMessage, string Caption) : this(dsMessage, Caption, false, true, "Messages")
        {
        }

        /// <summary>
        /// Lists the messages of the table named TableName (e.g. StockMessage) under the caption,
        /// with an OK button; shown as information (the work goes on) or as a warning, with or
        /// without the column that tells where each message comes from (MessageCenter).
        /// </summary>
        public frmDetailGridmsg(dsMessage dsMessage, string Caption, bool IsInformation, bool ShowMessageCenter, string TableName) : this()
        {
            SetList(dsMessage.Tables[TableName], Caption, SwilMessageBoxButtons.OK);
            lblCaption.Image = (IsInformation ? SystemIcons.Information : SystemIcons.Warning).ToBitmap();
            lblCaption.ImageAlign = ContentAlignment.MiddleLeft;
            lblCaption.Padding = new Padding(40, 0, 6, 0);
            this.ShowMessageCenter = ShowMessageCenter;
        }

        /// <summary>
        /// Lists the rows under the caption in a window titled Title, modal to owner, and asks
        /// with the buttons given; true for Yes (or OK), false for No or when the window is
        /// closed.
        /// </summary>
        public bool Show(DataTable Rows, string Caption, string Title, SwilMessageBoxButtons Buttons, IWin32Window owner)
        {
            Text = Title;
            SetList(Rows, Caption, Buttons);
            DialogResult result = ShowDialog(owner);
            return result == DialogResult.Yes || result == DialogResult.OK;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The grid has made its columns from the rows by now.
            if (dgvMessages.Columns.Contains("MessageCenter"))
            {
                dgvMessages.Columns["MessageCenter"].Visible = ShowMessageCenter;
            }
        }

        private void SetList(DataTable Rows, string Caption, SwilMessageBoxButtons Buttons)
        {
            lblCaption.Text = Caption;
            dgvMessages.DataSource = Rows;
            pnlButtons.Controls.Clear();
            if (Buttons == SwilMessageBoxButtons.YesNo)
            {
                Button btnNo = NewButton("No", DialogResult.No);
                Button btnYes = NewButton("Yes", DialogResult.Yes);
                // Right to left: No stands at the right edge, Yes beside it.
                pnlButtons.Controls.Add(btnNo);
                pnlButtons.Controls.Add(btnYes);
                AcceptButton = btnYes;
                CancelButton = btnNo;
            }
            else
            {
                Button btnOK = NewButton("OK", DialogResult.OK);
                pnlButtons.Controls.Add(btnOK);
                AcceptButton = btnOK;
                CancelButton = btnOK;
            }
        }

        private static Button NewButton(string text, DialogResult result)
        {
            Button btn = new Button();
            btn.Name = "btn" + text;
            btn.Text = text;
            btn.DialogResult = result;
            return btn;
        }
    }
}
