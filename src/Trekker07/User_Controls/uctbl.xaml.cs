using WinFormsCont = System.Windows.Forms;
using C1.WPF.DataGrid;
using SwilControls;
using System.Windows;
using System.Windows.Controls;
using static System.Windows.Forms.LinkLabel;

namespace Trekker07.User_Controls
{
    public partial class uctbl : UserControl
    {
        #region "constructor, destructor"
        /// <summary>
        /// This only loads the markup, which declares an empty grid named dgAccom.
        /// </summary>
        public uctbl()
        {
            InitializeComponent();
        }
        #endregion
    }
}
