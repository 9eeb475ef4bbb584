using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GeneralClass;
using MiniExcelLibs;

namespace BaseForms
{
    /// <summary>
    /// The print and preview window of the report of a form (report code and form name). The
    /// report engine that draws the reports' own formats (c1Report1) is not part of this build, so
    /// the report is laid out as the plain table of its data: the form name, then for each table a
    /// line of column names and a line per row, in a fixed-width font. PrintData.Print fills it and
    /// prints or previews it; CreateAttachment writes it to a file.
    /// </summary>
    public class Report : Form
    {
        /// <summary>The report engine of the reports' own formats.</summary>
        public C1.C1Report.C1Report c1Report1 = new C1.C1Report.C1Report();

        /// <summary>
        /// A format to lay the report out by exists: the plain table layout serves every report.
        /// </summary>
        public bool IsFormatExist = true;

        /// <summary>Preview the report in this window rather than print it.</summary>
        public bool IsPrintPreview;

        /// <summary>Lines per page on a dot-matrix printer; 0 fills each page.</summary>
        public short PageLength;

        private readonly string FormName;
        private readonly bool IsDotMatrix;
        private readonly List<DataTable> tables = new List<DataTable>();
        private readonly List<string> lines = new List<string>();
        private readonly PrintDocument document = new PrintDocument();
        private readonly PrintPreviewControl preview = new PrintPreviewControl();
        private int nextLine;

        public Report(string Code, string FormName, bool IsPrintPreview, bool IsDotMatrix, short PageLength, bool IsThermal)
        {
            this.FormName = FormName;
            this.IsPrintPreview = IsPrintPreview;
            this.IsDotMatrix = IsDotMatrix;
            this.PageLength = PageLength;
            Text = FormName;
            Size = new Size(800, 700);
            document.DocumentName = Code + " " + FormName;
            if (IsThermal)
            {
                // A roll of 80 mm (3.15 in), as long as a page of A4.
                document.DefaultPageSettings.PaperSize = new PaperSize("Thermal", 315, 1169);
                document.DefaultPageSettings.Margins = new Margins(10, 10, 10, 10);
            }
            document.BeginPrint += (sender, e) => nextLine = 0;
            document.PrintPage += new PrintPageEventHandler(document_PrintPage);
            preview.Dock = DockStyle.Fill;
            preview.Document = document;
            Controls.Add(preview);
        }

        /// <summary>
        /// Lays out the tables (those with rows) as the report's lines: the form name, then per
        /// table its column names and rows, each column as wide as its widest value.
        /// </summary>
        internal void SetData(IEnumerable<DataTable> data)
        {
            tables.Clear();
            lines.Clear();
            lines.Add(FormName);
            foreach (DataTable dt in data.Where(t => t.Select().Length > 0 && !tables.Contains(t)))
            {
                tables.Add(dt);
                DataRow[] rows = dt.Select();
                int[] widths = dt.Columns.Cast<DataColumn>().Select(dc => rows.Aggregate(dc.ColumnName.Length, (width, dr) => Math.Max(width, Cell(dr[dc]).Length))).ToArray();
                lines.Add("");
                lines.Add(Line(dt.Columns.Cast<DataColumn>().Select(dc => dc.ColumnName), widths));
                lines.Add(Line(widths.Select(width => new string('-', width)), widths));
                foreach (DataRow dr in rows)
                {
                    lines.Add(Line(dr.ItemArray.Select(Cell), widths));
                }
            }
        }

        /// <summary>True when there is data to print.</summary>
        internal bool HasData
        {
            get { return tables.Count > 0; }
        }

        /// <summary>
        /// Previews the report in this window (IsPrintPreview) or prints the copies, on the
        /// printer the user chooses when choosePrinter is true, else on the default printer;
        /// false when the user cancelled the choice.
        /// </summary>
        internal bool Output(short copies, bool choosePrinter)
        {
            if (IsPrintPreview)
            {
                preview.InvalidatePreview();
                Show();
                Activate();
                return true;
            }
            document.PrinterSettings.Copies = Math.Max((short)1, copies);
            if (choosePrinter)
            {
                using (PrintDialog dlg = new PrintDialog())
                {
                    dlg.Document = document;
                    if (dlg.ShowDialog() != DialogResult.OK)
                    {
                        return false;
                    }
                }
            }
            document.Print();
            return true;
        }

        /// <summary>
        /// Writes the report to a file of the type given (PDF; XLS or XLSX: an Excel workbook with
        /// a sheet per table; any other type: a text file) in the temporary folder, named after
        /// the heading (the form name when there is none), and returns its path.
        /// </summary>
        public string CreateAttachment(string type, string heading)
        {
            string name = string.Join("_", (SwilConvert.ToString(heading).Trim() == "" ? FormName : heading.Trim()).Split(Path.GetInvalidFileNameChars()));
            string kind = SwilConvert.ToString(type).Trim().ToUpperInvariant();
            string path;
            if (kind == "PDF")
            {
                path = Path.Combine(Path.GetTempPath(), name + ".pdf");
                File.WriteAllBytes(path, PdfFile());
            }
            else if (kind == "XLS" || kind == "XLSX")
            {
                path = Path.Combine(Path.GetTempPath(), name + ".xlsx");
                DataSet ds = new DataSet();
                foreach (DataTable dt in tables)
                {
                    DataTable sheet = new DataView(dt).ToTable();
                    sheet.TableName = "Sheet" + (ds.Tables.Count + 1);
                    ds.Tables.Add(sheet);
                }
                MiniExcel.SaveAs(path, ds, overwriteFile: true);
            }
            else
            {
                path = Path.Combine(Path.GetTempPath(), name + ".txt");
                File.WriteAllLines(path, lines);
            }
            return path;
        }

        private void document_PrintPage(object sender, PrintPageEventArgs e)
        {
            // The font is made small enough for the widest line to fit the page width (a Courier
            // character is 0.6 of the font size wide; page units are 1/100 in, 72 points an inch).
            float size = FontSize(e.MarginBounds.Width * 0.72f);
            using (Font font = new Font(FontFamily.GenericMonospace, size))
            {
                float lineHeight = font.GetHeight(e.Graphics);
                int perPage = IsDotMatrix && PageLength > 0 ? PageLength : Math.Max(1, (int)(e.MarginBounds.Height / lineHeight));
                float y = e.MarginBounds.Top;
                for (int i = 0; i < perPage && nextLine < lines.Count; i++, nextLine++)
                {
                    e.Graphics.DrawString(lines[nextLine], font, Brushes.Black, e.MarginBounds.Left, y);
                    y += lineHeight;
                }
            }
            e.HasMorePages = nextLine < lines.Count;
        }

        /// <summary>
        /// The report as a PDF file: A4 pages of lines in Courier.
        /// </summary>
        private byte[] PdfFile()
        {
            const float left = 40, top = 802, usableHeight = 762;
            float size = FontSize(515);
            float leading = size * 1.2f;
            int perPage = (int)(usableHeight / leading);
            List<string> objects = new List<string>();
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            objects.Add("");
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding /WinAnsiEncoding >>");
            List<string> pages = new List<string>();
            for (int first = 0; first < lines.Count; first += perPage)
            {
                StringBuilder text = new StringBuilder();
                text.AppendFormat(CultureInfo.InvariantCulture, "BT /F1 {0:0.##} Tf {1:0.##} TL {2} {3} Td", size, leading, left, top);
                foreach (string line in lines.Skip(first).Take(perPage))
                {
                    text.Append(" (").Append(PdfString(line)).Append(") '");
                }
                text.Append(" ET");
                objects.Add("<< /Length " + text.Length + " >>\nstream\n" + text + "\nendstream");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + objects.Count + " 0 R >>");
                pages.Add(objects.Count + " 0 R");
            }
            objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", pages) + "] /Count " + pages.Count + " >>";

            // Every character is one byte (Latin-1), so string lengths are byte offsets.
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets)
            {
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            }
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.GetEncoding("ISO-8859-1").GetBytes(pdf.ToString());
        }

        /// <summary>
        /// The font size (at most 9 points) at which the widest line fits the width in points.
        /// </summary>
        private float FontSize(float width)
        {
            int widest = Math.Max(1, lines.Select(line => line.Length).DefaultIfEmpty().Max());
            return Math.Min(9f, width / (0.6f * widest));
        }

        /// <summary>
        /// The text as a PDF string: brackets and backslashes escaped, characters outside
        /// Latin-1 as '?'.
        /// </summary>
        private static string PdfString(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '(' || c == ')' || c == '\\')
                {
                    sb.Append('\\');
                }
                sb.Append(c > 255 || c < 32 ? '?' : c);
            }
            return sb.ToString();
        }

        private static string Cell(object value)
        {
            return SwilConvert.ToString(value).Replace("\r", " ").Replace("\n", " ");
        }

        private static string Line(IEnumerable<string> cells, int[] widths)
        {
            return string.Join("  ", cells.Select((cell, i) => cell.PadRight(widths[i]))).TrimEnd();
        }
    }
}
