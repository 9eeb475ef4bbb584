namespace Trekker07.Custom_Controls
{
    /// <summary>
    /// The auto-complete picker of a product.
    /// </summary>
    public class cboProduct : cboAutoComplete
    {
        public cboProduct() : base("Product")
        {
        }
    }
}
