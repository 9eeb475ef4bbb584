namespace BrironexDataControls.DataSets
{
    /// <summary>
    /// The purchase data under its Brironex name; the tables are those of
    /// SwilDataControls.DataSets.dsPurchase.
    /// </summary>
    public class dsPurchase : SwilDataControls.DataSets.dsPurchase
    {
    }
}
