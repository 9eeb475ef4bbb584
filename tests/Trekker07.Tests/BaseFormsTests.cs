/*
 * Drives three BaseForms pieces the way the dynamic form uses them. The message form lists warning
 * rows and returns the user's Yes or No. The print option window hands back the column table as
 * the user edited it. A report prints a data set to PDF and writes it out as an attachment file.
 * The form tests act as the user from a Shown handler, which runs once the form is on screen, and
 * then press a button so that the blocking call returns.
 */
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using BaseForms;
using Xunit;

namespace Trekker07.Tests
{
    /// <summary>
    /// The message list, the column options and the report file, as the dynamic form uses them.
    /// </summary>
    public class BaseFormsTests
    {
        [Theory]
        [InlineData("btnYes", true)]
        [InlineData("btnNo", false)]
        public void WarningsListTheRowsAndAnswerYesOrNo(string button, bool expected)
        {
            DataTable warnings = new SwilDataControls.DataSets.dsMessage().Warnings;
            warnings.Rows.Add("Invoice", "Rate below cost");
            warnings.Rows.Add("Invoice", "Credit limit passed");
            using (frmDetailGridmsg frm = new frmDetailGridmsg())
            {
                int listed = -1;
                frm.Shown += (sender, e) =>
                {
                    // listed starts at -1, so if Shown never fires, the row count check fails
                    // instead of passing by chance.
                    listed = ((DataGridView)frm.Controls.Find("dgvMessages", true)[0]).Rows.Count;
                    ((Button)frm.Controls.Find(button, true)[0]).PerformClick();
                };
                // With YesNo buttons, the returned bool is true for btnYes and false for btnNo.
                bool answer = frm.Show(warnings, "Save anyway?", "Warnings", frmDetailGridmsg.SwilMessageBoxButtons.YesNo, null);
                Assert.Equal(2, listed);
                Assert.Equal(expected, answer);
            }
        }

        [Fact]
        public void PrintOptionsHandBackTheEditedColumnList()
        {
            DataTable columns = new DataTable();
            foreach (string name in new[] { "FieldName", "Caption", "Visible", "AllowFocus", "Locked", "Print", "Extra", "DataType", "Extra1" })
            {
                columns.Columns.Add(name);
            }
            columns.Rows.Add("Qty", "Quantity", true, true, false, true, "", "", "");
            columns.Rows.Add("Rate", "Rate", true, true, false, true, "", "", "");
            using (frmPrintOptionWindow frm = new frmPrintOptionWindow(columns, true, false, false))
            {
                frm.Shown += (sender, e) =>
                {
                    DataGridView dgv = (DataGridView)frm.Controls.Find("dgvColumns", true)[0];
                    // Hides the second column, Rate, before saving, so the returned table must
                    // carry the edit.
                    dgv.Rows[1].Cells["Visible"].Value = false;
                    ((Button)frm.Controls.Find("btnSave", true)[0]).PerformClick();
                };
                frm.ShowDialog();
                Assert.True(frm.IsSave);
                Assert.False(frm.IsRestore);
                DataTable edited = frm.GetMyTable();
                // Qty stays visible and Rate is now hidden, while captions keep the values they
                // came in with.
                Assert.Equal(new object[] { true, false }, new[] { edited.Rows[0]["Visible"], edited.Rows[1]["Visible"] });
                Assert.Equal("Quantity", edited.Rows[0]["Caption"]);
            }
        }

        [Fact]
        public void PdfAttachmentHoldsTheRowsOfTheData()
        {
            DataSet data = new DataSet();
            data.Tables.Add("Invoice").Columns.Add("Party");
            data.Tables[0].Columns.Add("Amount", typeof(decimal));
            // The parentheses in the party name check escaping: inside a PDF literal string, "("
            // and ")" must be written as "\(" and "\)".
            data.Tables[0].Rows.Add("North (Retail)", 125.5m);
            using (Report report = new Report("DYNM", "Sales Invoice", true, false, 0, false))
            {
                Assert.True(PrintData.Print(report, true, "DYNM", 1, 0, true, null, "PDF", data, new DataSet()));
                string path = report.CreateAttachment("PDF", "Invoice 7");
                // ISO-8859-1 maps each byte to exactly one char, so string offsets equal byte
                // offsets. The startxref check below depends on this to land on "xref".
                string pdf = Encoding.GetEncoding("ISO-8859-1").GetString(File.ReadAllBytes(path));
                File.Delete(path);
                Assert.Equal("Invoice 7.pdf", Path.GetFileName(path));
                Assert.StartsWith("%PDF-1.4", pdf);
                Assert.Contains("(North \\(Retail\\)  125.5)", pdf);
                // The cross-reference table stands where startxref says.
                int xref = int.Parse(pdf.Substring(pdf.LastIndexOf("startxref") + 10).Split('\n')[0]);
                Assert.StartsWith("xref", pdf.Substring(xref));
            }
        }
    }
}
