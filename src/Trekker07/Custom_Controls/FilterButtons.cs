/*
 * Defines the report filter buttons, one small subclass per filter kind. The picker hosts derive
 * from FilterButtonHost over a picker form type and expose the picked value by handing Picked a
 * selector that reads one string property of that form. The list hosts derive from ListFilterHost
 * and hand back its Filter string. Every parameterless constructor chains to a fuller one with its
 * own control name and caption, so each host has a single construction path.
 */
using BaseForms;

namespace Trekker07.Custom_Controls
{
    /// <summary>The product filter: the products and the locations picked.</summary>
    public class btnProductFilterHost : FilterButtonHost<frmFilterProduct>
    {
        public btnProductFilterHost(string name, string text, int labelWidth, int width) : base(name, text, labelWidth, width)
        {
        }

        /// <summary>
        /// Defaults for a host made without arguments: name "btnProductFilter", caption "Product",
        /// label width 0 and width 80.
        /// </summary>
        public btnProductFilterHost() : this("btnProductFilter", "Product", 0, 80)
        {
        }

        public string strFilterProduct
        {
            get { return Picked(frm => frm.strFilterProduct); }
        }

        public string strFilterLocation
        {
            // Reads strFilterLocationIDs, a separate member of the same picker form, so the
            // product and location filters are kept apart.
            get { return Picked(frm => frm.strFilterLocationIDs); }
        }
    }

    /// <summary>The customer filter.</summary>
    public class btnCustomerFilterHost : FilterButtonHost<frmFilterCustomer>
    {
        public btnCustomerFilterHost(string name, string text, int labelWidth, int width) : base(name, text, labelWidth, width)
        {
        }

        public btnCustomerFilterHost() : this("btnCustomerFilter", "Customer", 0, 80)
        {
        }

        public string strFilterCustomer
        {
            get { return Picked(frm => frm.strFilterParty); }
        }
    }

    /// <summary>The vendor filter (also the manufacturer filter, under another name).</summary>
    public class btnVendorFilterHost : FilterButtonHost<frmFilterVendor>
    {
        public btnVendorFilterHost(string name, string text, int labelWidth, int width) : base(name, text, labelWidth, width)
        {
        }

        /// <summary>
        /// Takes a visibility flag in place of the label width and width. Only the vendor host
        /// offers this form of construction.
        /// </summary>
        public btnVendorFilterHost(string name, string text, bool visible) : base(name, text, visible)
        {
        }

        public btnVendorFilterHost() : this("btnVendorFilter", "Vendor", 0, 80)
        {
        }

        public string strFilterVendor
        {
            // The customer, vendor and account hosts all select strFilterParty, but each does so
            // on its own picker form type.
            get { return Picked(frm => frm.strFilterParty); }
        }
    }

    /// <summary>The account filter.</summary>
    public class btnAccountFilterHost : FilterButtonHost<frmFilterAccount>
    {
        public btnAccountFilterHost(string name, string text, int labelWidth, int width) : base(name, text, labelWidth, width)
        {
        }

        public btnAccountFilterHost() : this("btnAccountFilter", "Account", 0, 80)
        {
        }

        public string strFilterAcc
        {
            get { return Picked(frm => frm.strFilterParty); }
        }
    }

    /// <summary>The document series filter (the series of every transaction).</summary>
    public class btnSeriesFilterHost : ListFilterHost
    {
        /// <summary>
        /// Passes two more arguments to ListFilterHost than the other list hosts do.
        /// </summary>
        public btnSeriesFilterHost() : base("btnSeriesFilter", "Series", "Series", "PKSeriesID", "Series")
        {
        }

        public string strFilterSeries
        {
            get { return Filter; }
        }
    }

    /// <summary>The location filter.</summary>
    public class btnLocationFilterHost : ListFilterHost
    {
        public btnLocationFilterHost() : base("btnLocationFilter", "Location", "Location")
        {
        }

        public string strFilterLocation
        {
            get { return Filter; }
        }
    }

    /// <summary>The sales person filter.</summary>
    public class btnSalesPersonFilterHost : ListFilterHost
    {
        public btnSalesPersonFilterHost() : base("btnSalesPersonFilter", "Sales Person", "SalesPerson")
        {
        }

        public string strFilterSalesMan
        {
            get { return Filter; }
        }
    }

    /// <summary>The user filter.</summary>
    public class btnUserFilterHost : ListFilterHost
    {
        public btnUserFilterHost() : base("btnUserFilter", "User", "User")
        {
        }

        public string strFilterUser
        {
            get { return Filter; }
        }
    }

    /// <summary>The refer-by filter.</summary>
    public class btnReferByHost : ListFilterHost
    {
        public btnReferByHost() : base("btnReferBy", "Refer By", "ReferBy")
        {
        }

        public string strFilterReferBy
        {
            get { return Filter; }
        }

        /// <summary>Makes the one refer-by record the filter; the picker opens with it ticked.</summary>
        public void SetFilter(long PKID)
        {
            // Replaces whatever was picked before with a single ID written as its decimal text, so
            // 42 becomes "42". FilterFormTests show that a picker opened with strFilterParty "2"
            // ticks the row whose PKID is 2.
            Picker.strFilterParty = PKID.ToString();
        }
    }

    /// <summary>The return type filter.</summary>
    public class btnReturnTypeHost : ListFilterHost
    {
        public btnReturnTypeHost() : base("btnReturnType", "Return Type", "ReturnType")
        {
        }

        public string strFilterReturnType
        {
            get { return Filter; }
        }
    }
}
