using System.Windows.Controls;

namespace BrironexControlsWPF
{
    /// <summary>The program's check box.</summary>
    public class BrironexCheckBox : CheckBox
    {
    }
}
