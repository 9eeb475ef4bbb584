/*
 * A button lets the user pick a file and keeps the file's whole text in Data, with each single
 * quote doubled, then shows the chosen path as its content. Cancelling clears Data but leaves the
 * content showing the last path.
 */
using BrironexControlsWPF;
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;

namespace DynamicForms.CustomControls
{
    public class btnFileDataDialog : BrironexButton
    {
        OpenFileDialog dlgFileDialog;
       
        public string Data = "";
        public btnFileDataDialog() : base()
        {
            dlgFileDialog = new OpenFileDialog();
            Content = "..";

            Click += new RoutedEventHandler(FilePathDialog_Click);
        }

        private void FilePathDialog_Click(object sender, RoutedEventArgs e)
        {
            if (dlgFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string sFileName = dlgFileDialog.FileName;
                Data = File.ReadAllText(sFileName);
                // Each ' becomes '', so it's is stored as it''s.
                Data = Data.Replace("'", "''");

                Content = sFileName;
            }
            else
            {
                Data = "";
            }
        }
    }
}
