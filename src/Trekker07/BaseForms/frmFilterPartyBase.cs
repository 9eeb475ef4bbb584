namespace BaseForms
{
    /// <summary>
    /// The filter of a party list (customers, vendors or accounts): the party list itself, whose
    /// ticked ids are strFilterParty, and one list per tree (region, area, station, locality,
    /// account group, refer-by), whose ticked ids are the tree's text.
    /// </summary>
    public class frmFilterPartyBase : frmFilter
    {
        public string RegionTree = "";
        public string AreaTree = "";
        public string StationTree = "";
        public string LocalityTree = "";
        public string AcGroupTree = "";
        public string ReferByTree = "";

        /// <summary>
        /// A filter of the parties of the stored table named party (Customer, Vendor, Account).
        /// </summary>
        protected frmFilterPartyBase(string party)
        {
            Text = party + " Filter";
            AddList(party, () => strFilterParty, value => strFilterParty = value);
            AddList("Region", () => RegionTree, value => RegionTree = value);
            AddList("Area", () => AreaTree, value => AreaTree = value);
            AddList("Station", () => StationTree, value => StationTree = value);
            AddList("Locality", () => LocalityTree, value => LocalityTree = value);
            AddList("AcGroup", () => AcGroupTree, value => AcGroupTree = value);
            AddList("ReferBy", () => ReferByTree, value => ReferByTree = value);
        }
    }
}
