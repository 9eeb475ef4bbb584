using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace BaseForms
{
    /// <summary>
    /// The column options of a grid: one row per column (FieldName, Caption and the flags
    /// Visible, AllowFocus, Locked, Print as check boxes) to edit. Save keeps the edited table
    /// (GetMyTable), Restore asks for the saved layout to be dropped; Set as default makes the
    /// saved options everyone's.
    /// </summary>
    public class frmPrintOptionWindow : Form
    {
        /// <summary>Save was pressed: the edited table is to be applied and saved.</summary>
        public bool IsSave;

        /// <summary>Restore was pressed: the saved layout is to be dropped.</summary>
        public bool IsRestore;

        /// <summary>Save the options as the default of every user.</summary>
        public bool SetAsDefault;

        private static readonly string[] Flags = { "Visible", "AllowFocus", "Locked", "Print" };

        private readonly DataTable dtColumnList;
        private DataGridView dgvColumns;
        private CheckBox chkSetAsDefault;

        /// <summary>
        /// Edits a copy of the column list. ShowSetAsDefault offers Set as default; ShowCaptionEdit
        /// lets the captions be changed; ShowDataType shows the column DataType.
        /// </summary>
        public frmPrintOptionWindow(DataTable ColumnList, bool ShowSetAsDefault, bool ShowCaptionEdit, bool ShowDataType)
        {
            // The flags are edited as check boxes: the copy holds them as bool columns.
            dtColumnList = ColumnList.Clone();
            foreach (string flag in Flags)
            {
                dtColumnList.Columns[flag].DataType = typeof(bool);
            }
            foreach (DataRow dr in ColumnList.Rows)
            {
                dtColumnList.ImportRow(dr);
            }

            Text = "Column Options";
            Size = new Size(560, 420);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;

            dgvColumns = new DataGridView();
            dgvColumns.Name = "dgvColumns";
            dgvColumns.Dock = DockStyle.Fill;
            dgvColumns.AllowUserToAddRows = false;
            dgvColumns.AllowUserToDeleteRows = false;
            dgvColumns.RowHeadersVisible = false;
            dgvColumns.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvColumns.DataBindingComplete += (sender, e) =>
            {
                foreach (DataGridViewColumn col in dgvColumns.Columns)
                {
                    col.Visible = col.Name != "Extra" && col.Name != "Extra1" && (col.Name != "DataType" || ShowDataType);
                    col.ReadOnly = col.Name == "FieldName" || col.Name == "DataType" || (col.Name == "Caption" && !ShowCaptionEdit);
                }
            };
            dgvColumns.DataSource = dtColumnList;

            chkSetAsDefault = new CheckBox();
            chkSetAsDefault.Text = "Set as default";
            chkSetAsDefault.AutoSize = true;
            chkSetAsDefault.Visible = ShowSetAsDefault;

            Button btnSave = new Button();
            btnSave.Name = "btnSave";
            btnSave.Text = "Save";
            btnSave.Click += (sender, e) => SetChoice(true, false);
            Button btnRestore = new Button();
            btnRestore.Name = "btnRestore";
            btnRestore.Text = "Restore";
            btnRestore.Click += (sender, e) => SetChoice(false, true);
            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;

            FlowLayoutPanel pnlButtons = UIGeneral.CreateButtonStrip(btnCancel, btnRestore, btnSave, chkSetAsDefault);

            Controls.Add(dgvColumns);
            Controls.Add(pnlButtons);
            AcceptButton = btnSave;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// The edited column list (the flags as bool columns).
        /// </summary>
        public DataTable GetMyTable()
        {
            return dtColumnList;
        }

        private void SetChoice(bool save, bool restore)
        {
            // An edit still open in the grid is taken into the table first.
            dgvColumns.EndEdit();
            BindingContext[dtColumnList].EndCurrentEdit();
            IsSave = save;
            IsRestore = restore;
            SetAsDefault = chkSetAsDefault.Checked;
            DialogResult = DialogResult.OK;
        }
    }
}
