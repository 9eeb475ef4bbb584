/*
 * Static helpers that fill BrironexComboBox controls with lists from wsGeneralService. FillCombo
 * requests a list by table and column names and binds the first table's view itself, while
 * FillDropDown runs a query with parameter names and values and hands the first table to the
 * combo's SetData. Both catch every exception and show its message in a message box instead of
 * passing it on.
 */
using C1.Win.C1FlexGrid;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Forms;
using wsTrekkerWinServices;


namespace DynamicForms
{
    class UIGeneralWPF
    {
        public static void FillCombo(BrironexControlsWPF.BrironexComboBox objCombos, string TableName, string ValueMemberName, string DisplayMemberName)
        {
            // try catch to get rid of exceptions    

            try
            {
                DataTable dt = new wsGeneralService().wsGetList(TableName, ValueMemberName, DisplayMemberName).Tables[0];
                objCombos.ItemsSource = dt.DefaultView;
                // Columns are taken by position, not by the names passed in: for columns (Id,
                // Name), Name is displayed and Id is the value, and fewer than two columns throws
                // into the catch below.
                objCombos.DisplayMemberPath = dt.Columns[1].ToString();
                objCombos.SelectedValuePath = dt.Columns[0].ToString();
                // -1 leaves nothing selected after binding.
                objCombos.SelectedIndex = -1;
            

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        public static void FillDropDown(string Query, string[] ParamArray, object[] ValueArray, BrironexControlsWPF.BrironexComboBox objCombos, string DisplayMemberName, string ValueMemberName, string DefaltValue, string DefaultText)
        {
            // try catch to get rid of exceptions    

            try
            {
                DataSet ds = new wsGeneralService().wsGetList(Query, ParamArray, ValueArray);
                // A result with no tables leaves the combo as it was.
                if(ds.Tables.Count>0)
                {
                    objCombos.SetData(ds.Tables[0], ValueMemberName, DisplayMemberName);
                }


            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
    }
}
