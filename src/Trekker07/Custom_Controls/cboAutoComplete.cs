using System;
using System.Data;
using System.Windows.Forms;
using wsTrekkerWinServices;

namespace Trekker07.Custom_Controls
{
    /// <summary>
    /// An auto-complete picker of the records of a stored table: SelectedValue is the picked id
    /// (as text), Text its name; typing completes from the list.
    /// </summary>
    public class cboAutoComplete : BaseForms.SwilComboBox
    {
        private readonly string table;

        protected cboAutoComplete(string table)
        {
            this.table = table;
            DropDownStyle = ComboBoxStyle.DropDown;
            AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            AutoCompleteSource = AutoCompleteSource.ListItems;
        }

        /// <summary>
        /// Loads the id/name list of the table, with nothing picked.
        /// </summary>
        public void SetDropDown()
        {
            // The ids are kept as text: the callers give and read them as text.
            DataTable source = new wsGeneralService().wsGetList(table, "PKID", "Name").Tables[0];
            DataTable list = source.Clone();
            foreach (DataColumn dc in list.Columns)
            {
                dc.DataType = typeof(string);
            }
            foreach (DataRow dr in source.Rows)
            {
                list.ImportRow(dr);
            }
            DisplayMember = "Name";
            ValueMember = "PKID";
            DataSource = list;
            SelectedIndex = -1;
        }

        /// <summary>
        /// Loads the list and picks the record with that id (none when it is not in the list).
        /// </summary>
        public void SetDropDown(string id)
        {
            SetDropDown();
            SelectedValue = id;
        }

        /// <summary>
        /// Picks the record with that id and raises SelectionChangeCommitted, as a user's choice does.
        /// </summary>
        public void SetSelectedValueOnValueChange(string id)
        {
            SelectedValue = id;
            OnSelectionChangeCommitted(EventArgs.Empty);
        }
    }
}
