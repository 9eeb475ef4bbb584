using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SystemClass;

namespace BaseForms
{
    /// <summary>
    /// Fills a Report with data and prints or previews it.
    /// </summary>
    public static class PrintData
    {
        /// <summary>
        /// Fills the report from the form's data, the report result and, when a transaction
        /// service is given, the document it holds (its dsMain); then previews it (IsPreview) or
        /// prints the copies, after the user has chosen the printer when ChoosePrinter is true.
        /// When an attachment type is given the report is only filled, for CreateAttachment.
        /// False when there is nothing to print, the printer choice was cancelled or printing
        /// failed.
        /// </summary>
        public static bool Print(Report objReport, bool IsPreview, string Code, short NoOfCopies, short PageLength, bool ChoosePrinter, wsTrekkerWinServices.wsTran objTran, string AttachmentType, DataSet dsData, DataSet dsReport)
        {
            try
            {
                List<DataTable> tables = new List<DataTable>();
                foreach (DataSet ds in new[] { dsData, dsReport, objTran == null ? null : objTran.dsMain })
                {
                    if (ds != null)
                    {
                        tables.AddRange(ds.Tables.Cast<DataTable>());
                    }
                }
                objReport.SetData(tables);
                if (!objReport.HasData)
                {
                    MessageClass.Show("There is no data to print.");
                    return false;
                }
                if (AttachmentType != "")
                {
                    return true;
                }
                objReport.IsPrintPreview = IsPreview;
                objReport.PageLength = PageLength;
                return objReport.Output(NoOfCopies, ChoosePrinter);
            }
            catch (Exception ex)
            {
                MessageClass.ErrorHandling(Code, ex, true, "The report could not be printed: " + ex.Message, "PrintData.Print");
                return false;
            }
        }
    }
}
