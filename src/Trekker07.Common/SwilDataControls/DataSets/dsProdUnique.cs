namespace SwilDataControls.DataSets
{
    /// <summary>
    /// The unique IDs (serial numbers) available for a product line (table ProdUniqueMas).
    /// </summary>
    public class dsProdUnique : SwilDataSet
    {
        public dsProdUnique()
        {
            DataSetName = "dsProdUnique";
            SwilDataTable prodUnique = new SwilDataTable("ProdUniqueMas");
            prodUnique.Columns.Add("UniqueID", typeof(string));
            Tables.Add(prodUnique);
        }

        public SwilDataTable ProdUniqueMas
        {
            get { return (SwilDataTable)Tables["ProdUniqueMas"]; }
        }
    }
}
