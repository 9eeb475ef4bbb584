using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using ExcelDataReader;
using GeneralClass;

namespace BaseForms
{
    /// <summary>
    /// Helpers of the WinForms side: expressions, pictures, Excel import, the dialogs' button strip.
    /// </summary>
    public static class UIGeneral
    {
        /// <summary>
        /// The strip of a dialog's buttons along its bottom edge; the first control given stands
        /// rightmost.
        /// </summary>
        internal static FlowLayoutPanel CreateButtonStrip(params Control[] buttons)
        {
            FlowLayoutPanel pnlButtons = new FlowLayoutPanel();
            pnlButtons.FlowDirection = FlowDirection.RightToLeft;
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Height = 36;
            pnlButtons.Controls.AddRange(buttons);
            return pnlButtons;
        }

        /// <summary>
        /// The value of an arithmetic text such as "2*5" (numbers, + - * / %, brackets);
        /// double.NaN when the text is no valid expression.
        /// </summary>
        public static double ProcessExpression(string expression)
        {
            try
            {
                return Convert.ToDouble(new DataTable().Compute(expression, ""));
            }
            catch (Exception)
            {
                return double.NaN;
            }
        }

        /// <summary>
        /// The image resized to width x height, as the Base64 text of a JPEG file.
        /// </summary>
        public static string GetResizedImage(Image image, int width, int height)
        {
            using (Bitmap resized = new Bitmap(image, width, height))
            using (MemoryStream stream = new MemoryStream())
            {
                resized.Save(stream, ImageFormat.Jpeg);
                return SwilConvert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// The sheets of an Excel file (xls or xlsx), one table per sheet named after it; the first
        /// row of a sheet gives the column names, the other rows the data (as text).
        /// </summary>
        public static DataSet ImportFromExcelds(string path)
        {
            DataSet ds = new DataSet();
            using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    DataTable dt = new DataTable(reader.Name);
                    while (reader.Read())
                    {
                        object[] values = new object[reader.FieldCount];
                        for (int i = 0; i < values.Length; i++)
                        {
                            values[i] = reader.GetValue(i);
                        }
                        if (dt.Columns.Count == 0)
                        {
                            foreach (object value in values)
                            {
                                // An empty or repeated heading gets a generated column name.
                                string name = SwilConvert.ToString(value);
                                dt.Columns.Add(name == "" || dt.Columns.Contains(name) ? null : name);
                            }
                        }
                        else
                        {
                            dt.Rows.Add(values);
                        }
                    }
                    ds.Tables.Add(dt);
                }
                while (reader.NextResult());
            }
            return ds;
        }
    }
}
