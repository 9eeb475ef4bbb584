/*
 * A WPF button that opens a Windows Forms color picker, keeps the chosen color as text in strColor
 * and paints its own background with it. Each click seeds the dialog from strColor when that is
 * not empty, shows the dialog, writes the dialog's color back to strColor and then turns that
 * color into a WPF brush.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
namespace DynamicForms.CustomControls
{
    /// <summary>
    /// Color dialog custom control
    /// </summary>
    public class btnColorDialog : BrironexControlsWPF.BrironexButton
    {
        System.Windows.Forms.ColorDialog dlgColorDialog;
        public string strColor = "";
        /// <summary>
        /// Constructor
        /// </summary>
        public btnColorDialog()
        {
            dlgColorDialog = new System.Windows.Forms.ColorDialog();
            Content = "Color";
            Click += btnColorDialog_Click;
        }

        /// <summary>
        /// Button click
        /// </summary>
        private void btnColorDialog_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            
            System.Drawing.ColorConverter colorConverter = new System.Drawing.ColorConverter();
            if (strColor != string.Empty)
                dlgColorDialog.Color = (System.Drawing.Color)colorConverter.ConvertFromString(strColor);
                // Runs on every click, whether or not strColor was set, and its result is not
                // checked.
                dlgColorDialog.ShowDialog();
            // Stored in System.Drawing's string form, which the next click's ConvertFromString
            // reads back.
            strColor= colorConverter.ConvertToString(dlgColorDialog.Color);
            
            System.Windows.Media.BrushConverter brushConverter = new System.Windows.Media.BrushConverter();
            System.Windows.Media.Color color= System.Windows.Media.Color.FromArgb(dlgColorDialog.Color.A, dlgColorDialog.Color.R, dlgColorDialog.Color.G, dlgColorDialog.Color.B);
            // WPF Color.ToString gives hex such as #FFFF8000, which BrushConverter parses into a
            // solid brush.
            this.Background = (System.Windows.Media.Brush)brushConverter.ConvertFromString(color.ToString());
        }
    }
}
