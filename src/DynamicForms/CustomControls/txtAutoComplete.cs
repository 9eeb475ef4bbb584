/*
 * Fills a combo box from the autocomplete service using a query description built from the public
 * fields. The fields are joined with backticks: display field, value field, table, filter and
 * order. Each @ID in FilterExp is replaced by IDValue, so the fields must be set before
 * SetDropDown is called.
 */
using System.Data;
using SwilControlsWPF;

namespace DynamicForms.CustomControls
{
    class txtAutoComplete : SwilComboBox
    {
        wsTrekkerWinServices.wsGlobalServices objwsGlobal;

        public string DisplayField;
        public string ValueField;
        public string TableName;
        public string FilterColName;
        public string FilterExp;
        public string OrderByExp;
        
        public string IDValue;
        public string IDText;

        /// <summary>
        /// Lists every item of the table within the where clause (@ID from IDValue), so that a
        /// stored value can be selected.
        /// </summary>
        public void SetDropDown()
        {
            // A blank IDValue becomes "0" and single quotes are doubled. For example, FilterExp
            // "ID = @ID" with IDValue "7" becomes "ID = 7". IDValue itself is left unchanged here.
            string strSQL = DisplayField + "`" + ValueField + "`" + TableName + "`" + FilterExp.Replace("@ID", (this.IDValue.Trim() == "" ? "0" : this.IDValue).Replace("'", "''")) + "`" + OrderByExp;
            // An empty prefix with int.MaxValue asks for every matching row.
            DataSet Ds = objwsGlobal.wsGetAutoCompleteData("", int.MaxValue, strSQL);
            this.ItemsSource = Ds.Tables[0].DefaultView;
            // The first returned column is shown and the second is the value, whatever their names
            // are.
            this.DisplayMemberPath = Ds.Tables[0].Columns[0].ColumnName;
            this.SelectedValuePath = Ds.Tables[0].Columns[1].ColumnName;
            // No item is preselected after a reload.
            this.SelectedIndex = -1;
        }

        public txtAutoComplete()
        {
            objwsGlobal = new wsTrekkerWinServices.wsGlobalServices();
        }

        public void SetDropDown(string DataTextField, string DataValueField, string DataTableName)
        {
            // Fills the list through the shared helper instead of the autocomplete service.
            UIGeneralWPF.FillCombo(this, DataTableName, DataValueField, DataTextField);
        }


        public override void SetDropDown(string Prefix, int RecordCount)
        {
            this.FilterColName = "";
            // Unlike the parameterless overload, this one writes "0" back into IDValue.
            if (this.IDValue.Trim() == "")
                this.IDValue = "0";
            string strSQL = DisplayField + "`" + ValueField + "`" + TableName + "`" + FilterExp.Replace("@ID", this.IDValue.Replace("'", "''")) + "`" + OrderByExp;
            DataSet Ds = objwsGlobal.wsGetAutoCompleteData(Prefix, RecordCount, strSQL);
            this.ItemsSource = Ds.Tables[0].DefaultView;
            this.DisplayMemberPath = Ds.Tables[0].Columns[0].ColumnName;
            this.SelectedValuePath = Ds.Tables[0].Columns[1].ColumnName;
            this.SelectedIndex = -1;
        }
    }
}
