// Stand-in for the tile of the ComponentOne WPF controls (namespace C1.WPF.Tile, assembly
// C1.WPF.Tile.4), which no package registry here serves. Called members only: a tile is WPF's
// Button (Content, Click).
using System.Windows.Controls;

namespace C1.WPF.Tile
{
    /// <summary>A tile: a button showing its Content, raising Click when pressed.</summary>
    public class C1Tile : Button
    {
    }
}
