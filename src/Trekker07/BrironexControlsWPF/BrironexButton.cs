using System.Windows;
using System.Windows.Controls;

namespace BrironexControlsWPF
{
    /// <summary>
    /// The program's button, 20 high unless given another height. It can name the form it opens
    /// (ButtonFormID) and the control whose value it passes on (SeqVal).
    /// </summary>
    public class BrironexButton : Button
    {
        public BrironexButton()
        {
            Height = 20;
        }

        public BrironexButton(int left, int top, int width, int height, int tabIndex, bool tabStop, string text, string name)
        {
            Margin = new Thickness(left, top, 0, 0);
            Width = width;
            Height = height;
            TabIndex = tabIndex;
            IsTabStop = tabStop;
            Content = text;
            Name = name;
        }

        /// <summary>The AttrSeqNumber of the control whose value the button passes on (the control "Ctrl" + SeqVal).</summary>
        public string SeqVal { get; set; } = "";

        /// <summary>The id of the form the button opens; ids above 10000 are dynamic forms.</summary>
        public int ButtonFormID { get; set; }

        /// <summary>The control type of the button's definition row.</summary>
        public string ControlType { get; set; } = "";
    }
}
