/*
 * A button that shows an open-file dialog, exposes the chosen file's full path in Path and shows
 * that path as its text.
 */
using System.Windows;

namespace DynamicForms.CustomControls
{
    public class btnFilePathDialog : BrironexControlsWPF.BrironexButton
    {
        System.Windows.Forms.OpenFileDialog dlgFileDialog;
        public string Path = "";
        
        public btnFilePathDialog()
        {
            dlgFileDialog = new System.Windows.Forms.OpenFileDialog();
            Content = "..";
            Click += FilePathDialog_Click;
        }

        private void FilePathDialog_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (dlgFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
               Path= dlgFileDialog.FileName;
                this.Content = Path;
            }
            else
            {
                // On cancel only Path is cleared, so the button text still shows any earlier
                // choice.
                Path = "";
            }
        }
    }
}
