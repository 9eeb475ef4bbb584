// Stand-in for the region master service of the program's web-service server: the master-data
// service that the sample's region form (10005) names; a region is a row of the table Region.
namespace wsTrekkerWinServices
{
    /// <summary>
    /// The regions: dsMain holds the table Region (PKID, Name) that wsMaster keeps.
    /// </summary>
    public class wsRegion : wsMaster
    {
        public wsRegion()
        {
            dsMain.Tables.Add("Region");
            dsMain.Tables[0].Columns.Add("PKID", typeof(long));
            dsMain.Tables[0].Columns.Add("Name", typeof(string));
        }
    }
}
