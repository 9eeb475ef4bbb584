/*
 * Builds a fixed-size WPF label placed only by its left and top margin, with its text vertically
 * centred and its padding removed so the text starts at the label's edge.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrironexControlsWPF
{
    /// <summary>The program's label: a text, vertically centred, without padding.</summary>
    public class BrironexLabel : Label
    {
        public BrironexLabel(int left, int top, int width, int height, string text, string name)
        {
            Margin = new Thickness(left, top, 0, 0);
            Width = width;
            Height = height;
            Padding = new Thickness(0);
            VerticalContentAlignment = VerticalAlignment.Center;
            Content = text;
            Name = name;
        }
    }
}
