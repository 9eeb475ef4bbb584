using System;
using System.Windows.Forms;
using BaseForms;
using SwilControls;
using wsTrekkerWinServices;

namespace Trekker07.Custom_Controls
{
    /// <summary>
    /// A ribbon button that opens a filter picker. The picker is made on the first click and
    /// kept, so it opens again with the previous picks; the filter texts are read from it (comma
    /// separated ids, "" = no filter) and stay as they were when the user cancels.
    /// </summary>
    public abstract class FilterButtonHost<TPicker> : SwilButtonHost where TPicker : frmFilter, new()
    {
        private TPicker picker;

        /// <param name="labelWidth">Room kept left of the button, as for a labelled item; 0 for none.</param>
        protected FilterButtonHost(string name, string text, int labelWidth, int width) : base(name, text, true)
        {
            Control.Margin = new Padding(labelWidth + 3, 3, 3, 3);
            Width = width;
            Click += new EventHandler(FilterButtonHost_Click);
        }

        protected FilterButtonHost(string name, string text, bool visible) : base(name, text, visible)
        {
            Click += new EventHandler(FilterButtonHost_Click);
        }

        /// <summary>The picker, made when first needed.</summary>
        protected TPicker Picker
        {
            get
            {
                if (picker == null)
                {
                    picker = NewPicker();
                }
                return picker;
            }
        }

        protected virtual TPicker NewPicker()
        {
            return new TPicker();
        }

        /// <summary>A filter text of the picker; "" before the picker was first opened.</summary>
        protected string Picked(Func<TPicker, string> filter)
        {
            return picker == null ? "" : filter(picker);
        }

        private void FilterButtonHost_Click(object sender, EventArgs e)
        {
            Picker.ShowDialog(Control.FindForm());
        }
    }

    /// <summary>A filter button picking records of one stored id/name list.</summary>
    public abstract class ListFilterHost : FilterButtonHost<frmFilter>
    {
        private readonly string table;
        private readonly string valueColumn;
        private readonly string textColumn;

        protected ListFilterHost(string name, string text, string table, string valueColumn, string textColumn) : base(name, text, 0, 80)
        {
            this.table = table;
            this.valueColumn = valueColumn;
            this.textColumn = textColumn;
        }

        protected ListFilterHost(string name, string text, string table) : this(name, text, table, "PKID", "Name")
        {
        }

        /// <summary>The ids of the records picked.</summary>
        protected string Filter
        {
            get { return Picked(frm => frm.strFilterParty); }
        }

        protected override frmFilter NewPicker()
        {
            frmFilter frm = new frmFilter();
            frm.SetList(Control.Text, new wsGeneralService().wsGetList(table, valueColumn, textColumn).Tables[0]);
            return frm;
        }
    }
}
