using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Ribbon;

namespace SwilControls
{
    /// <summary>
    /// A labelled input on the ribbon: the label (labelWidth wide) and the input control (width
    /// wide) side by side. The name is the item's key in its group's Items.
    /// </summary>
    public abstract class SwilLabelHost : RibbonControlHost
    {
        protected SwilLabelHost(Control input, string name, string label, int labelWidth, int width, bool visible)
            : base(new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false })
        {
            Input = input;
            Name = name;
            input.Width = width;
            Control.Controls.Add(new Label { Text = label, Width = labelWidth, TextAlign = ContentAlignment.MiddleLeft });
            Control.Controls.Add(input);
            Visible = visible;
        }

        /// <summary>The input control.</summary>
        protected Control Input { get; }
    }
}
