using System.Data;
using SwilControls;
using wsTrekkerWinServices;

namespace Trekker07.Custom_Controls
{
    /// <summary>
    /// A ribbon drop-down list of fixed entries, each a one-character code and its text (given as
    /// "S:Summary"); SelectedValue is the code of the chosen entry (the first at the start).
    /// </summary>
    public abstract class CodeComboHost : SwilComboBoxHost
    {
        protected CodeComboHost(string name, string label, int labelWidth, int width, bool visible, params string[] entries) : base(name, label, labelWidth, width, visible)
        {
            DataTable list = new DataTable();
            list.Columns.Add("Code", typeof(string));
            list.Columns.Add("Name", typeof(string));
            foreach (string entry in entries)
            {
                list.Rows.Add(entry.Substring(0, 1), entry.Substring(2));
            }
            SetData(list, "Code", "Name");
        }
    }

    /// <summary>
    /// A ribbon drop-down list of the records of a stored id/name list; SelectedValue is the id.
    /// </summary>
    public abstract class ListComboHost : SwilComboBoxHost
    {
        protected ListComboHost(string name, string label, int labelWidth, int width, bool visible, string table) : base(name, label, labelWidth, width, visible)
        {
            SetData(new wsGeneralService().wsGetList(table, "PKID", "Name").Tables[0], "PKID", "Name");
        }
    }

    /// <summary>What the report shows: Q quantity, V value, B both.</summary>
    public class cboReportTypeHost : CodeComboHost
    {
        public cboReportTypeHost(string name, string label, int labelWidth, int width, bool visible)
            : base(name, label, labelWidth, width, visible, "Q:Quantity", "V:Value", "B:Both")
        {
        }
    }

    /// <summary>The period of the report's lines: D day, M month, Y year.</summary>
    public class cboReportTypeExtHost : CodeComboHost
    {
        public cboReportTypeExtHost(string name, string label, int labelWidth, int width, bool visible)
            : base(name, label, labelWidth, width, visible, "D:Daywise", "M:Monthwise", "Y:Yearwise")
        {
        }
    }

    /// <summary>S summary or D detail.</summary>
    public class cboSumDtlHost : CodeComboHost
    {
        public cboSumDtlHost(string name, string label, int labelWidth, int width, bool visible)
            : base(name, label, labelWidth, width, visible, "S:Summary", "D:Detail")
        {
        }
    }

    /// <summary>The rate stock is valued at: P purchase, S sale, M MRP.</summary>
    public class cboRateHost : CodeComboHost
    {
        public cboRateHost(string name, string label, int labelWidth, int width, bool visible)
            : base(name, label, labelWidth, width, visible, "P:Purchase Rate", "S:Sale Rate", "M:MRP")
        {
        }
    }

    /// <summary>The basis of a refer-by report: A amount, Q quantity.</summary>
    public class cboReferByForBasisHost : CodeComboHost
    {
        public cboReferByForBasisHost(string name, string label, int labelWidth, int width, bool visible)
            : base(name, label, labelWidth, width, visible, "A:Amount", "Q:Quantity")
        {
        }
    }

    /// <summary>The sales transaction types.</summary>
    public class cboTranTypeSalesHost : ListComboHost
    {
        public cboTranTypeSalesHost(string name, string label, int labelWidth, int width, bool visible) : base(name, label, labelWidth, width, visible, "TranTypeSales")
        {
        }
    }

    /// <summary>The purchase transaction types.</summary>
    public class cboTranTypePurchaseHost : ListComboHost
    {
        public cboTranTypePurchaseHost(string name, string label, int labelWidth, int width, bool visible) : base(name, label, labelWidth, width, visible, "TranTypePurchase")
        {
        }
    }

    /// <summary>The transaction types of sales detail lines.</summary>
    public class cboTranTypeSalesDtlHost : ListComboHost
    {
        public cboTranTypeSalesDtlHost(string name, string label, int labelWidth, int width, bool visible) : base(name, label, labelWidth, width, visible, "TranTypeSalesDtl")
        {
        }
    }

    /// <summary>The transaction types of purchase detail lines.</summary>
    public class cboTranTypePurchaseDtlHost : ListComboHost
    {
        public cboTranTypePurchaseDtlHost(string name, string label, int labelWidth, int width, bool visible) : base(name, label, labelWidth, width, visible, "TranTypePurchaseDtl")
        {
        }
    }

    /// <summary>The accounts.</summary>
    public class cboAccountHost : ListComboHost
    {
        public cboAccountHost(string name, string label, int labelWidth, int width, bool visible) : base(name, label, labelWidth, width, visible, "Account")
        {
        }
    }

    /// <summary>The locations; with withAll the list starts with "All" (id 0).</summary>
    public class cboLocationHost : SwilComboBoxHost
    {
        public cboLocationHost(string name, string label, int labelWidth, int width, bool visible, bool withAll) : base(name, label, labelWidth, width, visible)
        {
            DataTable list = new wsGeneralService().wsGetList("Location", "PKID", "Name").Tables[0];
            if (withAll)
            {
                DataRow all = list.NewRow();
                all["PKID"] = 0;
                all["Name"] = "All";
                list.Rows.InsertAt(all, 0);
            }
            SetData(list, "PKID", "Name");
        }
    }

    /// <summary>The auto-complete picker of a product on the ribbon; SelectedValue is its id.</summary>
    public class cboProductHost : SwilComboBoxHost
    {
        public cboProductHost(string name, string label, int labelWidth, int width, bool visible) : base(new cboProduct(), name, label, labelWidth, width, visible)
        {
            ((cboProduct)Combo).SetDropDown();
        }
    }

    /// <summary>The auto-complete picker of a customer on the ribbon; SelectedValue is its id.</summary>
    public class cboCustomerHost : SwilComboBoxHost
    {
        public cboCustomerHost(string name, string label, int labelWidth, int width, bool visible) : base(new cboCustomer(), name, label, labelWidth, width, visible)
        {
            ((cboCustomer)Combo).SetDropDown();
        }
    }

    /// <summary>The auto-complete picker of a vendor on the ribbon; SelectedValue is its id.</summary>
    public class cboVendorHost : SwilComboBoxHost
    {
        public cboVendorHost(string name, string label, int labelWidth, int width, bool visible) : base(new cboVendor(), name, label, labelWidth, width, visible)
        {
            ((cboVendor)Combo).SetDropDown();
        }
    }
}
