/*
 * A button that lets the user pick an image file and keeps its bytes, converted to a string, in
 * PictureDefination, showing only the file name as its text. The click handler shows the dialog
 * and clears both fields on Cancel, while the dialog's FileOk handler records the path, updates
 * the text and reads the file.
 */
using GeneralClass;
using System;
using System.Windows;
using System.Windows.Forms;
namespace DynamicForms.CustomControls
{
    public class btnPictureDialog : BrironexControlsWPF.BrironexButton
    {
        System.Windows.Forms.OpenFileDialog dlgPictureDialog;
        public string PictureDefination = "";
        string Path = "";
        public btnPictureDialog()
        {
            dlgPictureDialog = new System.Windows.Forms.OpenFileDialog();
            Content = "..";
            this.Click += btnPictureDialog_Click;
            // Subscribed once here, so every accepted selection loads the new file.
            dlgPictureDialog.FileOk += PictureDialog_FileOk;
        }

        private void btnPictureDialog_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (System.Windows.Forms.DialogResult.Cancel == dlgPictureDialog.ShowDialog())
            {
                PictureDefination = "";
                Path = "";
            }
        }

        private void PictureDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Path = dlgPictureDialog.FileName;
            // Keeps the text after the last backslash, so C:\img\logo.png shows logo.png; with no
            // backslash LastIndexOf returns -1 and the whole path stays.
            this.Content = Path.Substring(Path.LastIndexOf("\\") + 1);
            GetImageInByte(Path);
        }

        private void GetImageInByte(string Path)
        {
            // An empty or missing path leaves PictureDefination as it was.
            if (Path != "" && System.IO.File.Exists(Path))
            {
                System.IO.FileStream fs;
                fs = new System.IO.FileStream(Path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                byte[] image = new byte[fs.Length];
                // Reads the whole file in one call, with its length cast to int.
                fs.Read(image, 0, (int)fs.Length);
                fs.Close();
                fs = null;
                PictureDefination = BrironexConvert.ToBase64String(image);
            }
        }
    }
}
