// Stand-in for the ComponentOne report engine (namespace C1.C1Report), which no package registry
// here serves. A plain stand-in with the called members only: it renders nothing.
namespace C1.C1Report
{
    /// <summary>A report definition and its renderer.</summary>
    public class C1Report
    {
        /// <summary>Where the report takes its data from.</summary>
        public DataSource DataSource { get; } = new DataSource();

        /// <summary>True when printing was cancelled; this stand-in prints nothing, so never.</summary>
        public bool Cancel
        {
            get { return false; }
        }
    }

    /// <summary>The data source of a report.</summary>
    public class DataSource
    {
        /// <summary>The connection string; null when the data comes from DataSets.</summary>
        public string ConnectionString { get; set; }
    }
}
