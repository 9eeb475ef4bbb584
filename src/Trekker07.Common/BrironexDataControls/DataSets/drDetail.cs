using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>
    /// A line of a purchase document under its Brironex name; the Detail table of
    /// SwilDataControls.DataSets.dsPurchase creates its rows as this class.
    /// </summary>
    public class drDetail : SwilDataControls.DataSets.drDetail
    {
        internal drDetail(DataRowBuilder builder) : base(builder)
        {
        }
    }
}
