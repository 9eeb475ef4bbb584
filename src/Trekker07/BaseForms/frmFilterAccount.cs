namespace BaseForms
{
    /// <summary>
    /// The filter of the accounts: strFilterParty holds the ticked account ids.
    /// </summary>
    public class frmFilterAccount : frmFilterPartyBase
    {
        public frmFilterAccount() : base("Account")
        {
        }
    }
}
