using System.Data;

namespace BrironexDataControls
{
    /// <summary>
    /// Base class of the DataSets the services work with.
    /// </summary>
    public class BrironexDataSet : DataSet
    {
    }
}
