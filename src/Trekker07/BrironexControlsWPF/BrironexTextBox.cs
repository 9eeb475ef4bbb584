using System.Windows.Controls;

namespace BrironexControlsWPF
{
    /// <summary>The program's text box, with the formula that may compute its text.</summary>
    public class BrironexTextBox : TextBox
    {
        /// <summary>A formula with &amp;Name&amp; placeholders whose value becomes the text; "" when none.</summary>
        public string Expression { get; set; } = "";
    }
}
