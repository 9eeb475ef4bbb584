using BrironexControlsWPF;
using System;
using System.Windows;
using GeneralClass;

namespace DynamicForms.CustomControls
{
    /// <summary>
    /// A button that picks a font and applies it to itself. The font is kept in SetFont as a
    /// FontConverter string.
    /// </summary>
    public class btnFontDialog : BrironexButton
    {
        System.Windows.Forms.FontDialog dlgFntDialog;

        public string SetFont = "";
        public btnFontDialog():base()
        {

            dlgFntDialog = new System.Windows.Forms.FontDialog();
            Content = "Font";
            Click += new RoutedEventHandler(btnFontDialog_Click);
        }

        private void btnFontDialog_Click(object sender, RoutedEventArgs e)
        {
            System.Drawing.FontConverter fontConverter = new System.Drawing.FontConverter();
            // The earlier font is fed back into the dialog so it opens showing the current choice.
            if (SetFont != string.Empty)
            {
                dlgFntDialog.Font = (System.Drawing.Font)fontConverter.ConvertFromInvariantString(SetFont);
            }
            // The dialog result is not checked, so after a cancel the font it already had is
            // applied again.
            dlgFntDialog.ShowDialog();
            // The string is written in the invariant culture and split on ","; the first part is
            // the family name, the second the size in points, and any further parts hold the
            // style. A font with no style part is regular.
            SetFont = fontConverter.ConvertToInvariantString(dlgFntDialog.Font);
            this.FontWeight = System.Windows.FontWeights.Normal;
            this.FontStyle = System.Windows.FontStyles.Normal;
            string[] strSplitFontstr = SetFont.Split(',');
            int splitCounter = 0;
            foreach (string s in strSplitFontstr)
            {
                if (splitCounter == 0)
                {

                    string fNameConvert = strSplitFontstr[0];
                    System.Windows.Media.FontFamilyConverter fontFamilyConverter = new System.Windows.Media.FontFamilyConverter();
                    System.Windows.Media.FontFamily fFam = (System.Windows.Media.FontFamily)fontFamilyConverter.ConvertFromString(fNameConvert);
                    this.FontFamily = fFam;
                }
                else if (splitCounter == 1)
                {
                    int index = strSplitFontstr[1].IndexOf('p');
                    // Cuts the text from the first 'p' onward, so "12pt" becomes "12".
                    string OnlyValue = strSplitFontstr[1].Remove(index);
                    this.FontSize = Convert.ToDouble(OnlyValue, System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (splitCounter == 2)
                {
                    string setFontValue = strSplitFontstr[2].Substring(7);
                    if (setFontValue.StartsWith(" B") || setFontValue.StartsWith("B"))
                    {
                        this.FontWeight = System.Windows.FontWeights.Bold;
                    }
                    else if (setFontValue.StartsWith(" I") || setFontValue.StartsWith("I"))
                    {
                        this.FontStyle = System.Windows.FontStyles.Italic;
                    }
                    else
                    {
                        this.FontWeight = System.Windows.FontWeights.Normal;
                        this.FontStyle = System.Windows.FontStyles.Normal;
                    }
                }
                else if (splitCounter == 3)
                {
                    // The fourth part is checked only for italic. Anything else (underline,
                    // strikeout) keeps the weight and style of the third part.
                    string setFontValue = strSplitFontstr[3];
                    if (setFontValue.StartsWith("I") || setFontValue.StartsWith(" I"))
                    {
                        this.FontStyle = System.Windows.FontStyles.Italic;
                    }
                }
                ++splitCounter;
            }
        }
    }
}
