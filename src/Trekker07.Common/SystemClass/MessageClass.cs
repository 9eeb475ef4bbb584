using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace SystemClass
{
    /// <summary>
    /// Shows the program's messages. A message is given by its key; a key without a stored text
    /// (e.g. a message from a service) is shown as it is given. The caption is the product name
    /// unless a caption is passed.
    /// </summary>
    public static class MessageClass
    {
        private static readonly Dictionary<string, string> Messages = new Dictionary<string, string>
        {
            { "QryToView", "There is no query to view." },
            { "ProbDeleteData", "The data could not be deleted." },
            { "AlreadyUpd", "The record was changed by another user after it was loaded. Load it again." },
            { "RecordToDel", "Select a record to delete." },
            { "Reference", "The record is in use and cannot be deleted:" },
            { "FilMandField", "Fill in all mandatory fields." },
            { "ErrorIs", "Error:" },
            { "PrnPrewImpFrmt", "The print format of this form was not found." },
            { "LaySave", "The layout was saved." },
            { "NtConReqField", "The print format does not contain the required fields." },
            { "SaveNtAllow", "Save not allowed in this case." },
            { "ChkStkProd", "Check the stock of these products." },
            { "SelToSave", "Save anyway despite these warnings?" },
        };

        /// <summary>
        /// The text stored under the key; the key itself when none is stored.
        /// </summary>
        public static string GetMessage(string key)
        {
            string text;
            return key != null && Messages.TryGetValue(key, out text) ? text : key;
        }

        /// <summary>Shows the message as a warning.</summary>
        public static void Show(string key)
        {
            Show(key, false);
        }

        /// <summary>Shows the message with the caption given.</summary>
        public static void Show(string key, string caption)
        {
            Show(key, "", caption);
        }

        /// <summary>
        /// Shows the message with the detail text on a new line after it, under the caption given
        /// ("" = the product name).
        /// </summary>
        public static void Show(string key, string detail, string caption)
        {
            string text = string.IsNullOrEmpty(detail) ? GetMessage(key) : GetMessage(key) + Environment.NewLine + detail;
            MessageBox.Show(text, Caption(caption), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Shows the message; true shows it as information (e.g. a confirmation), false as a
        /// warning.
        /// </summary>
        public static void Show(string key, bool information)
        {
            MessageBox.Show(GetMessage(key), Caption(""), MessageBoxButtons.OK, information ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Writes the error to the trace log (code, source, text, exception) and, when show is
        /// true, shows it. The code is a number or a message key; a key with a stored text shows
        /// that text, otherwise the text given is shown. The exception may be null.
        /// </summary>
        public static void ErrorHandling(object code, Exception ex, bool show, string text, string source)
        {
            Trace.TraceError("{0} [{1}]: {2}{3}", source, code, text, ex == null ? "" : Environment.NewLine + ex);
            if (show)
            {
                string key = code as string;
                string message = key != null && Messages.ContainsKey(key) ? Messages[key] : text;
                MessageBox.Show(message, Caption(""), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static string Caption(string caption)
        {
            return string.IsNullOrEmpty(caption) ? General.gblstrRGProductName : caption;
        }
    }
}
