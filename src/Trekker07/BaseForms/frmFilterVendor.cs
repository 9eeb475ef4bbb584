namespace BaseForms
{
    /// <summary>
    /// The filter of the vendors: strFilterParty holds the ticked vendor ids.
    /// </summary>
    public class frmFilterVendor : frmFilterPartyBase
    {
        public frmFilterVendor() : base("Vendor")
        {
        }
    }
}
