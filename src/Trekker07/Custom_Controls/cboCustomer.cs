namespace Trekker07.Custom_Controls
{
    /// <summary>
    /// The auto-complete picker of a customer.
    /// </summary>
    public class cboCustomer : cboAutoComplete
    {
        public cboCustomer() : base("Customer")
        {
        }
    }
}
