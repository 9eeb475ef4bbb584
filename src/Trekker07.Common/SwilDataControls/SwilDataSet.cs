namespace SwilDataControls
{
    /// <summary>
    /// The service DataSet base under its Swil name; the typed DataSets derive from it.
    /// </summary>
    public class SwilDataSet : BrironexDataControls.BrironexDataSet
    {
    }
}
