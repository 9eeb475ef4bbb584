/*
 * A button that lets the user pick a file, loads it through ImportFromExcelds into a DataSet and
 * keeps that DataSet's XML in Data, with the path shown as the button text.
 */
namespace DynamicForms.CustomControls
{
    public class btnExcelFileDataDialog : BrironexControlsWPF.BrironexButton
    {
        System.Windows.Forms.OpenFileDialog dlgFileDialog;
        public string Data = "";
        public btnExcelFileDataDialog()
        {
            dlgFileDialog = new System.Windows.Forms.OpenFileDialog();
            Content = "..";
            Click += FilePathDialog_Click;
        }

        private void FilePathDialog_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (dlgFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string Path = dlgFileDialog.FileName;
                System.Data.DataSet ds = BaseForms.UIGeneral.ImportFromExcelds(Path);
                // Each single quote is doubled, so O'Neil becomes O''Neil.
                Data = ds.GetXml().Replace("'", "''");
                Content = Path;
            }
            else
            {
                // The button text is not reset here, so an earlier path stays shown while Data is
                // empty.
                Data = "";
            }
        }
    }
}
