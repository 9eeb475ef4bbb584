namespace SwilControlsWPF
{
    /// <summary>The combo box under its Swil name: the members of BrironexControlsWPF.BrironexComboBox.</summary>
    public class SwilComboBox : BrironexControlsWPF.BrironexComboBox
    {
    }

    /// <summary>The data grid under its Swil name: the members of BrironexControlsWPF.BrironexTrueDbGrid.</summary>
    public class SwilTrueDbGrid : BrironexControlsWPF.BrironexTrueDbGrid
    {
    }

    /// <summary>The date picker under its Swil name: the members of BrironexControlsWPF.BrironexDatePicker.</summary>
    public class SwilDatePicker : BrironexControlsWPF.BrironexDatePicker
    {
        public SwilDatePicker()
        {
        }

        public SwilDatePicker(int left, int top, int width, int height, string name, int tabIndex, bool tabStop) : base(left, top, width, height, name, tabIndex, tabStop)
        {
        }
    }

    /// <summary>The button under its Swil name: the members of BrironexControlsWPF.BrironexButton.</summary>
    public class SwilButton : BrironexControlsWPF.BrironexButton
    {
    }

    /// <summary>The text box under its Swil name: the members of BrironexControlsWPF.BrironexTextBox.</summary>
    public class SwilTextBox : BrironexControlsWPF.BrironexTextBox
    {
    }

    /// <summary>The check box under its Swil name: the members of BrironexControlsWPF.BrironexCheckBox.</summary>
    public class SwilCheckBox : BrironexControlsWPF.BrironexCheckBox
    {
    }
}
