using System.Windows;
using System.Windows.Controls;

namespace SwilControlsWPF
{
    /// <summary>A text, e.g. the caption of a desktop tile.</summary>
    public class SwilTextBlock : TextBlock
    {
        /// <summary>Shows the text; with wrap set, a text wider than the block goes on over more lines.</summary>
        public SwilTextBlock(string text, bool wrap)
        {
            Text = text;
            TextWrapping = wrap ? TextWrapping.Wrap : TextWrapping.NoWrap;
        }
    }
}
