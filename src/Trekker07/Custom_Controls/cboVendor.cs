namespace Trekker07.Custom_Controls
{
    /// <summary>
    /// The auto-complete picker of a vendor.
    /// </summary>
    public class cboVendor : cboAutoComplete
    {
        public cboVendor() : base("Vendor")
        {
        }
    }
}
