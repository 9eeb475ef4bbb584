namespace BaseForms
{
    /// <summary>
    /// The filter of the customers: strFilterParty holds the ticked customer ids.
    /// </summary>
    public class frmFilterCustomer : frmFilterPartyBase
    {
        public frmFilterCustomer() : base("Customer")
        {
        }
    }
}
