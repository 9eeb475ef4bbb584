using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using GeneralClass;
using MiniExcelLibs;
using SystemClass;
using wsTrekkerWinServices;

namespace Trekker07.Utilities
{
    /// <summary>
    /// The window of a dynamic form: it hosts the form's ucDynamicControls (control), opened on
    /// the record (idValue, idText), under a tool bar that saves, deletes, prints, previews and
    /// exports it. Title and size come from the form definition; the position the user saved
    /// (SetFormPosition) is restored.
    /// </summary>
    public class frmDynamic : Form
    {
        public DynamicForms.ucDynamicControls control;

        private static readonly string[] PositionNames = { "Left", "Top", "Width", "Height" };

        private ToolStrip tsMain;
        private ToolStripButton btnSave;
        private ToolStripButton btnDelete;
        private ElementHost elementHost1;

        public frmDynamic(object FormID, string idValue, string idText)
        {
            Name = "frmDynamic";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            tsMain = new ToolStrip();
            tsMain.GripStyle = ToolStripGripStyle.Hidden;
            btnSave = AddButton("Save", (sender, e) =>
            {
                control.SaveData(sender, false);
                SetEditRights();
            });
            btnDelete = AddButton("Delete", (sender, e) =>
            {
                if (MessageBox.Show("Delete this record?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    control.DeleteData();
                    SetEditRights();
                }
            });
            AddButton("Print", (sender, e) => control.SetPrint(false, ""));
            AddButton("Preview", (sender, e) => control.SetPrint(true, ""));
            AddButton("Export to Excel", (sender, e) => ExportToExcel());

            // The control shows its dialogs over this window.
            control = new DynamicForms.ucDynamicControls(FormID, tsMain.Height, false, idValue, idText, this);
            elementHost1 = new ElementHost();
            elementHost1.Dock = DockStyle.Fill;
            elementHost1.Child = control;
            Controls.Add(elementHost1);
            Controls.Add(tsMain);

            Text = control.FormName;
            if (control.dsFormDetails.DynamicFrmTrn.Count > 0 && control.dsFormDetails.DynamicFrmTrn[0].GridWidth > 0 && control.dsFormDetails.DynamicFrmTrn[0].GridHeight > 0)
            {
                ClientSize = new Size(control.dsFormDetails.DynamicFrmTrn[0].GridWidth, control.dsFormDetails.DynamicFrmTrn[0].GridHeight + tsMain.Height);
            }
            // The form's mail schedules, sent after each save.
            control.SetScheduleTran();
            control.SetControlValues(FormID, idValue, idText);
            SetEditRights();
            SetSavedPosition();
        }

        /// <summary>
        /// Sets the tool bar to the record the control holds: Delete only for a record loaded
        /// from the data (control.ID "1"), Save as "Update" for it and as "Save" for a new one;
        /// both only when the form has fields to enter.
        /// </summary>
        public void SetEditRights()
        {
            bool IsEntryForm = control.dsFormDetails.DynamicFrmDtl.Count > 0;
            bool IsExisting = control.ID == "1";
            btnSave.Enabled = IsEntryForm;
            btnSave.Text = IsExisting ? "Update" : "Save";
            btnDelete.Enabled = IsEntryForm && IsExisting;
        }

        /// <summary>
        /// Writes the rows of the control's grids, with the columns they show under their
        /// captions, to an Excel workbook (a sheet per grid) that the user names.
        /// </summary>
        public void ExportToExcel()
        {
            DataSet dsExport = new DataSet();
            foreach (object child in control.tblControls.Children)
            {
                C1.WPF.DataGrid.C1DataGrid grid = child as C1.WPF.DataGrid.C1DataGrid;
                DataView view = grid == null ? null : grid.ItemsSource as DataView;
                if (view == null)
                {
                    continue;
                }
                DataTable dtSheet = view.ToTable();
                dtSheet.TableName = "Sheet" + (dsExport.Tables.Count + 1);
                foreach (C1.WPF.DataGrid.DataGridColumn col in grid.Columns)
                {
                    if (dtSheet.Columns.Contains(col.Name))
                    {
                        if (col.Visibility == System.Windows.Visibility.Visible)
                        {
                            string caption = SwilConvert.ToString(col.Header);
                            dtSheet.Columns[col.Name].ColumnName = caption == "" || (dtSheet.Columns.Contains(caption) && dtSheet.Columns[caption] != dtSheet.Columns[col.Name]) ? col.Name : caption;
                        }
                        else
                        {
                            dtSheet.Columns.Remove(col.Name);
                        }
                    }
                }
                dsExport.Tables.Add(dtSheet);
            }
            if (dsExport.Tables.Count == 0)
            {
                MessageClass.Show("There is no grid to export.");
                return;
            }
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "Excel workbook (*.xlsx)|*.xlsx";
                dlg.FileName = Text;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    MiniExcel.SaveAs(dlg.FileName, dsExport, overwriteFile: true);
                }
            }
        }

        /// <summary>
        /// Saves the window's position and size for the signed-in user; the window opens there
        /// from then on.
        /// </summary>
        public void SetFormPosition()
        {
            new wsGeneralService().wsSetRptParameter(PositionNames, new object[] { Left, Top, Width, Height }, PositionKey(), false);
        }

        /// <summary>
        /// Places the window where SetFormPosition saved it, when it was saved.
        /// </summary>
        private void SetSavedPosition()
        {
            int[] values = new int[PositionNames.Length];
            int found = 0;
            foreach (DataRow dr in new wsGeneralService().GetRptParameter(PositionKey()).Tables[0].Rows)
            {
                int index = Array.IndexOf(PositionNames, SwilConvert.ToString(dr["ParameterName"]));
                if (index >= 0)
                {
                    values[index] = SwilConvert.ToInt32(dr["ParameterValue"]);
                    found++;
                }
            }
            if (found == PositionNames.Length)
            {
                StartPosition = FormStartPosition.Manual;
                Bounds = new Rectangle(values[0], values[1], values[2], values[3]);
            }
        }

        private string PositionKey()
        {
            return Name + control.GetName();
        }

        private ToolStripButton AddButton(string text, EventHandler click)
        {
            ToolStripButton btn = new ToolStripButton(text);
            btn.Click += click;
            tsMain.Items.Add(btn);
            return btn;
        }
    }
}
