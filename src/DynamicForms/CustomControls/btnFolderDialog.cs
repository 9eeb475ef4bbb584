/*
 * A button that shows a folder browser and copies the selected folder into Path and the button
 * text.
 */
namespace DynamicForms.CustomControls
{
    public class btnFolderDialog : BrironexControlsWPF.BrironexButton
    {
        System.Windows.Forms.FolderBrowserDialog dlgFolderDialog;
        public string Path ="";
        public btnFolderDialog()
        {
            dlgFolderDialog = new System.Windows.Forms.FolderBrowserDialog();
            Content = "..";
            Click += btnFolderDialog_Click;

        }

        private void btnFolderDialog_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The dialog result is ignored, so after Cancel Path takes whatever SelectedPath the
            // dialog still holds.
            dlgFolderDialog.ShowDialog();
            Path = dlgFolderDialog.SelectedPath;
            this.Content = Path;
        }
    }
}
