/*
 * A user control whose code only loads the layout defined in its markup.
 */
using System.Windows.Controls;

namespace Trekker07.User_Controls
{
    public partial class uctbl : UserControl
    {
        #region "constructor, destructor"
        public uctbl()
        {
            InitializeComponent();
        }
        #endregion
    }
}
