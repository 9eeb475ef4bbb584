namespace BaseForms
{
    /// <summary>
    /// The filter of the products: the product list, whose ticked ids are strFilterProduct (and
    /// ProductTree), the location list, whose ticked ids are strFilterLocationIDs, and one list
    /// per tree (category, marketing, brand, attribute, strength), whose ticked ids are the
    /// tree's text.
    /// </summary>
    public class frmFilterProduct : frmFilter
    {
        /// <summary>
        /// The vendor whose products are filtered; 0 for the products of every vendor.
        /// </summary>
        public long VendorID;
        public string strFilterProduct = "";
        public string strFilterLocationIDs = "";
        public string CategoryTree = "";
        public string MarketingTree = "";
        public string BrandTree = "";
        public string AttributeTree = "";
        public string ProductTree = "";
        public string StrengthTree = "";

        public frmFilterProduct()
        {
            Text = "Product Filter";
            // The product list opens with the ids of both texts ticked and writes its ticks to both.
            AddList("Product", () => strFilterProduct + "," + ProductTree, value => strFilterProduct = ProductTree = value);
            AddList("Location", () => strFilterLocationIDs, value => strFilterLocationIDs = value);
            AddList("Category", () => CategoryTree, value => CategoryTree = value);
            AddList("Marketing", () => MarketingTree, value => MarketingTree = value);
            AddList("Brand", () => BrandTree, value => BrandTree = value);
            AddList("Attribute", () => AttributeTree, value => AttributeTree = value);
            AddList("Strength", () => StrengthTree, value => StrengthTree = value);
        }
    }
}
