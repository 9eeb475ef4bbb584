using System.Windows.Forms;

namespace BaseForms
{
    /// <summary>
    /// A WinForms combo box that may sit in a WPF window; Host is the WindowsFormsHost holding it.
    /// </summary>
    public class SwilComboBox : ComboBox
    {
        public System.Windows.Forms.Integration.WindowsFormsHost Host;
    }
}
