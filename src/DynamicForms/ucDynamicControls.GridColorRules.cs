/*
 * Colours grid rows and cells from one rule text: row rules come after the word "Row" and before
 * "Cell", and cell rules come after "Cell". Each section is parsed into a string table with five
 * rows. Its slots hold the colour name, the raw rule, and one or two column/operator/value
 * triples, and the comparers test a row's values against those triples. One path works on a plain
 * DataTable and returns the colour name; the other runs inside grid style events and paints the
 * row or cell presenter directly. The remaining handlers pass control changes to ValueChangeClick,
 * prepare the unique-ID drop-down and load query results into a grid.
 */
using C1.WPF;
using DynamicForms.CustomControls;
using GeneralClass;
using BrironexControlsWPF;
using BrironexDataControls.DataSets;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using wsTrekkerWinServices;

namespace DynamicForms
{
    /// <summary>
    /// Interaction logic for ucDynamicControls.xaml
    /// </summary>
    public partial class ucDynamicControls : UserControl
    {
        /// <summary>
        /// Execute & convert the row expression into the Array
        /// </summary>
        /// <param name="Expression"></param>
        /// <param name="dtgrid"></param>
        /// <param name="ColorExp"></param>
        /// <returns></returns>
        public void ExecuteExprRowInArray(String Expression, DataTable dtgrid, out String[,] ColorExp, out int RuleCount, out string[] ColumnName)
        {
            // Everything from the first "Cell" onward is the cell-rule section, so it is cut off
            // before the row rules are parsed; otherwise the last row rule, which runs to the
            // final ":", would take in the cell text.
            if (Expression.Contains("Cell"))
            {
                Expression = Expression.Remove(Expression.IndexOf("Cell"));
            }
            // Skips the first "Row" and its three letters, so parsing starts at the first row
            // rule.
            Expression = Expression.Substring(Expression.IndexOf("Row") + 3);
            // GetExpInArray fills ColorExp with one row per rule and reports how many rows it
            // used; the text it returns is the unparsed remainder and is not needed here.
            Expression = GetExpInArray(Expression, out ColorExp, out RuleCount);

            // ColumnName runs parallel to the rule rows: entry k belongs to rule k, so
            // SetColumnValue can fetch values in rule order and SetColorOfRow can index them with
            // the same n.
            ColumnName = new String[RuleCount];
            for (int k = 0; k < RuleCount; k++)
            {
                // Only the first condition's column is taken, upper-cased; for the rule
                // "&Qty&@>@5" entry k is "QTY".
                ColumnName[k] = ColorExp[k, 2].ToUpper();
            }
        }

        /// <summary>
        /// Fetches, for one row, the value of each rule's condition column, giving an array indexed
        /// like ColumnName and so like the rule rows of ColorExp. The upper-cased names still
        /// resolve because the DataColumnCollection name lookup falls back to ignoring case.
        /// </summary>
        private object[] SetColumnValue(String[] ColumnName, DataTable dt, int RowIndex)
        {
            Object[] ColumnValue = new object[ColumnName.Length];
            for (int k = 0; k < ColumnName.Length; k++)
            {
                // RowIndex must be below dt.Rows.Count; the DataRowCollection indexer throws
                // IndexOutOfRangeException otherwise.
                ColumnValue[k] = dt.Rows[RowIndex][dt.Columns[ColumnName[k]]];
            }
            return ColumnValue;
        }

        /// <summary>
        /// Set Row color based on condition
        /// </summary>
        /// <param name="dtgrid"></param>
        /// <param name="Rowindex"></param>
        /// <param name="ColorExp"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        public String SetColorOfRow(DataTable dtgrid, int Rowindex, String[,] ColorExp, object[] ColumnValue, int n)
        {
            // A rule whose condition column the table lacks is skipped before the type lookup in
            // SetRowColorCondition would fail on it.
            if (dtgrid.Columns.Contains(ColorExp[n, 2]))
            {
                // ColumnValue[n] is the value of rule n's first condition column, because
                // ExecuteExprRowInArray built ColumnName in rule order.
                return SetRowColorCondition(dtgrid, ColorExp, n, 2, ColumnValue[n]);
            }
            // An empty string means this rule gives no colour, whether the column is missing or
            // the conditions fail.
            return "";
        }

        /// <summary>
        /// p selects which triple of rule n to test: 2 for the first condition (column, operator
        /// and value at 2, 3 and 4) and 5 for the second (5, 6 and 7). The column's type picks how
        /// ColumnValue and the rule value are compared. A column of a type outside the branches
        /// below, such as System.Double, never matches, and the method returns an empty string.
        /// </summary>
        private String SetRowColorCondition(DataTable dtgrid, String[,] ColorExp, int n, int p, object ColumnValue)
        {
            String ColColorExp = ColorExp[n, p].ToUpper();
            Object Value = ColorExp[n, p + 2];
            // The column must exist: the name indexer returns null for an unknown name, and
            // reading DataType from null throws NullReferenceException.
            String Datatype = dtgrid.Columns[ColColorExp].DataType.FullName.ToString();
            var Operator = ColorExp[n, p + 1].Trim();
            // The operator text must match a case label exactly, so a lower-case "like" or "<>"
            // matches nothing and falls through to the empty result.
            switch (Operator)
            {
                case "=":
                    // Text and date columns compare by their string forms, so a DateTime rule
                    // value matches only when it is written exactly as the column value converts
                    // to text.
                    if (Datatype == "System.String" || Datatype == "System.DateTime")
                    {
                        if (GeneralClass.BrironexConvert.ToString(ColumnValue) == GeneralClass.BrironexConvert.ToString(Value))
                        {
                            return SetColor(dtgrid, ColorExp, n, p, ColumnValue);
                        }
                    }
                    else if (Datatype == "System.Int16" || Datatype == "System.Int" || Datatype == "System.Int32" || Datatype == "System.Decimal"
                        || Datatype == "System.Int64")
                    {
                        // Int16, Int32, Int64 and Decimal columns are compared after both sides
                        // are converted to decimal, so a rule value of 5 matches a stored 5
                        // whatever the integer width.
                        if (GeneralClass.BrironexConvert.ToDecimal(ColumnValue) == GeneralClass.BrironexConvert.ToDecimal(Value))
                        {
                            return SetColor(dtgrid, ColorExp, n, p, ColumnValue);
                        }
                    }
                    else if (Datatype == "System.Boolean")
                    {
                        // Only "=" has a Boolean branch; under "!=" or the ordering operators a
                        // Boolean column falls through to the empty result.
                        if (GeneralClass.BrironexConvert.ToBoolean(ColumnValue) == GeneralClass.BrironexConvert.ToBoolean(Value))
                        {
                            return SetColor(dtgrid, ColorExp, n, p, ColumnValue);
                        }
                    }
                    break;
                case "!=":
                    // For "!=" the same text and number rules apply with the test inverted; a null
                    // column value is compared through its converted form like any other value.
                    if (Datatype == "System.String" || Datatype == "System.DateTime")
                    {
                        if (GeneralClass.BrironexConvert.ToString(ColumnValue) != GeneralClass.BrironexConvert.ToString(Value))
                        {
                            return SetColor(dtgrid, ColorExp, n, p, ColumnValue);
                        }
                    }
                    else if (Datatype == "System.Int16" || Datatype == "System.Int" || Datatype == "System.Int32" || Datatype == "System.Decimal"
                        || Datatype == "System.Int64")
                    {
                        if (GeneralClass.BrironexConvert.ToDecimal(ColumnValue) != GeneralClass.BrironexConvert.ToDecimal(Value))
                        {
                            return SetColor(dtgrid, ColorExp, n, p, ColumnValue);
                        }
                    }
                    break;
                // The ordering operators apply only to the numeric types; on a text or date column
                // they never match.
                case "<=":
                    if (Datatype == "System.Int16" || Datatype == "System.Int" || Datatype == "System.Int32" || Datatype == "System.Decimal"
                        || Datatype == "System.Int64")
                    {
                        if (GeneralClass.BrironexConvert.ToDecimal(ColumnValue) <= GeneralClass.BrironexConvert.ToDecimal(Value))
                        {
                            return SetColor(dtgrid, ColorExp, n, p, ColumnValue);
                        }
                    }
                    break;
                case ">=":
                    if (Datatype == "System.Int16" || Datatype == "System.Int" || Datatype == "System.Int32" || Datatype == "System.Decimal"
                        || Datatype == "System.Int64")
                    {
                        if (GeneralClass.BrironexConvert.ToDecimal(ColumnValue) >= GeneralClass.BrironexConvert.ToDecimal(Value))
                        {
                            return SetColor(dtgrid, ColorExp, n, p, ColumnValue);
                        }
                    }
                    break;
                case ">":
                    if (Datatype == "System.Int16" || Datatype == "System.Int" || Datatype == "System.Int32" || Datatype == "System.Decimal"
                        || Datatype == "System.Int64")
                    {
                        if (GeneralClass.BrironexConvert.ToDecimal(ColumnValue) > GeneralClass.BrironexConvert.ToDecimal(Value))
                        {
                            return SetColor(dtgrid, ColorExp, n, p, ColumnValue);
                        }
                    }
                    break;
                case "<":
                    if (Datatype == "System.Int16" || Datatype == "System.Int" || Datatype == "System.Int32" || Datatype == "System.Decimal"
                        || Datatype == "System.Int64")
                    {
                        if (GeneralClass.BrironexConvert.ToDecimal(ColumnValue) < GeneralClass.BrironexConvert.ToDecimal(Value))
                        {
                            return SetColor(dtgrid, ColorExp, n, p, ColumnValue);
                        }
                    }
                    break;
                // "Like" is the only operator that ignores the column type. Both sides are
                // compared as upper-cased text, and a % at the start, at the end or at both ends
                // of the rule value selects ends-with, starts-with or contains. For "%abc",
                // "xyzABC" matches by EndsWith; for "ab%", "ABX" matches by StartsWith.
                case "Like":
                    // str drops every %, not just the outer ones, and is trimmed and upper-cased,
                    // while the column text is upper-cased but not trimmed; "%a%b%" therefore
                    // looks for "AB".
                    String str = GeneralClass.BrironexConvert.ToString(Value).Replace("%", "").ToUpper().Trim();
                    // The wildcard tests read the raw rule value, so a space before a leading %
                    // stops it from counting as a wildcard.
                    if (GeneralClass.BrironexConvert.ToString(Value).StartsWith("%") &&
                        GeneralClass.BrironexConvert.ToString(Value).EndsWith("%"))
                    {
                        if (GeneralClass.BrironexConvert.ToString(ColumnValue).ToUpper().Contains(str))
                        {
                            return SetColor(dtgrid, ColorExp, n, p, ColumnValue);
                        }
                    }
                    else if (GeneralClass.BrironexConvert.ToString(Value).StartsWith("%"))
                    {
                        if (GeneralClass.BrironexConvert.ToString(ColumnValue).ToUpper().EndsWith(str))
                        {
                            return SetColor(dtgrid, ColorExp, n, p, ColumnValue);
                        }
                    }
                    else if (GeneralClass.BrironexConvert.ToString(Value).EndsWith("%"))
                    {
                        if (GeneralClass.BrironexConvert.ToString(ColumnValue).ToUpper().StartsWith(str))
                        {
                            return SetColor(dtgrid, ColorExp, n, p, ColumnValue);
                        }
                    }
                    else if (GeneralClass.BrironexConvert.ToString(ColumnValue).ToUpper() == str)
                    {
                        return SetColor(dtgrid, ColorExp, n, p, ColumnValue);
                    }
                    break;
                default:
                    break;
            }
            return "";
        }

        /// <summary>
        /// Called only after a condition has matched. For the first condition (p of 2) of a rule
        /// that has a second condition stored from slot 5, it returns the outcome of the second
        /// test, so a colour comes back only when both conditions hold. Otherwise it returns the
        /// rule's colour name. The second test runs with p of 5, which never leads back into a
        /// further test, so the nesting is one level deep.
        /// </summary>
        private string SetColor(DataTable dtgrid, string[,] ColorExp, int n, int p, object ColumnValue)
        {
            // If Expr is "+" & SubExpression is not empty then call its recerusively until reach end of sub expression
            if (p == 2 && GeneralClass.BrironexConvert.ToString(ColorExp[n, p + 3]) != String.Empty)
            {
                // ColumnValue is passed unchanged to the second test; only the column type,
                // operator and value shift with p of 5.
                return SetRowColorCondition(dtgrid, ColorExp, n, 5, ColumnValue);
            }
            else
            {
                // Slot 0 holds the colour name that the parser read between "!" and ":".
                return ColorExp[n, 0];
            }
        }

        /// <summary>
        /// When the date of the date control changes, handle the changed value.
        /// </summary>
        private void DateCtrl_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // A date pick is handled like any other value change, with the date control passed on
            // as sender.
            ValueChangeClick(sender);
        }

        /// <summary>
        /// When the text control loses focus, handle the changed value.
        /// </summary>
        private void txtControl_LostFocus(object sender, RoutedEventArgs e)
        {
            // Text boxes report their value only when focus leaves them, not on every keystroke,
            // so ValueChangeClick runs once per focus loss.
            ValueChangeClick(sender);
        }

        /// <summary>
        /// Handles the IsDropDownOpenChanged event of the objUniqueID control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="C1.WPF.PropertyChangedEventArgs&lt;System.Boolean&gt;" /> instance containing the event data.</param>
        private void objUniqueID_IsDropDownOpenChanged(object sender, C1.WPF.PropertyChangedEventArgs<bool> e)
        {
            // Fires when the drop-down opens or closes; work is done only on opening. The sender
            // must be a cboUniqueID, since it is cast to C1ComboBox here and to cboUniqueID below.
            if (((C1.WPF.C1ComboBox)sender).IsDropDownOpen)
            {
                // The main data set must be a dsPurchase with at least one Transaction row; the
                // cast throws InvalidCastException otherwise, and the row index throws when the
                // table is empty.
                dsPurchase ds = ((dsPurchase)objwsBase.dsMain);
                // The flag is set on the first transaction row before SetDropDown receives the
                // data set, so the list is built with the flag already in place.
                ds.Transaction[0].SingleUniqueID = true;
                ((DynamicForms.CustomControls.cboUniqueID)sender).SetDropDown(ds, 0, nUID);
            }
        }

        /// <summary>
        /// Runs for every cell the grid styles. It copies the grid's DataView into a new DataTable,
        /// which SetColorOfCell uses only for column names and types; the compared values are read
        /// from the grid itself. ItemsSource must be a DataView, or the cast throws.
        /// </summary>
        private void gvParentgrid_FetchCellStyle(object sender, C1.WPF.DataGrid.DataGridCellEventArgs e)
        {
            System.Data.DataTable dtGrid = ((DataView)((BrironexControlsWPF.BrironexTrueDbGrid)sender).ItemsSource).ToTable();
            // The rules come from GridColorExp of the first DynamicFrmTrn row; only the part after
            // "Cell" is used on this path.
            SetColorOfCell(dsFormDetails.DynamicFrmTrn[0].GridColorExp, (BrironexControlsWPF.BrironexTrueDbGrid)sender, dtGrid, e);
        }

        /// <summary>
        /// Set Cell color based on condition
        /// </summary>
        /// <param name="Expression"></param>
        /// <param name="dgGrid"></param>
        /// <param name="dtgrid"></param>
        /// <param name="e"></param>
        private void SetColorOfCell(String Expression, BrironexControlsWPF.BrironexTrueDbGrid dgGrid, DataTable dtgrid, C1.WPF.DataGrid.DataGridCellEventArgs e)
        {
            // Cell rules start after the first "Cell", so any row rules placed before it are
            // skipped.
            Expression = Expression.Substring(Expression.IndexOf("Cell") + 4);
            if (dtgrid != null)
            {
                String[,] ColorExp;
                int ruleCount;
                // Cell rules carry one condition plus a target column between "$" markers, so they
                // need the cell parser rather than the row parser.
                Expression = GetCellExpInArray(Expression, out ColorExp, out ruleCount);
                // Rules are applied in order, and each match overwrites the cell's background, so
                // when several rules match the same cell the last one's colour shows.
                for (int n = 0; n < ruleCount; n++)
                {
                    // Rules on a column that the table lacks are skipped before
                    // SetCellColorCondition's type lookup would throw.
                    if (dtgrid.Columns.Contains(ColorExp[n, 2]))
                    {
                        SetCellColorCondition(dgGrid, dtgrid, e, ColorExp, n, 2);
                    }
                }
            }
        }

        /// <summary>
        /// Convert the Expression into the Array
        /// </summary>
        /// <param name="Expression"></param>
        /// <param name="ColorExp"></param>
        /// <param name="itmCount"></param>
        /// <returns></returns>
        private String GetCellExpInArray(String Expression, out String[,] ColorExp, out int ItmCount)
        {
            // A cell rule body has the form "&Column&@operator@value$TargetColumn$", and the rule
            // text ends with ":". Its slots are colour (0), raw body (1), condition column (2),
            // operator (3), value (4) and the column to paint (5). For "&Qty&@>@5$Amount$" the
            // slots 2 to 5 are "Qty", ">", "5" and "Amount".
            var ColorName = "";
            var ColExpression = "";
            // Five rows of six slots: at most five cell rules fit, and a sixth throws
            // IndexOutOfRangeException.
            ColorExp = new string[5, 6];
            ItmCount = 0;

            // Each pass removes one rule from the front of Expression. The loop ends when nothing
            // is left, which happens after the last rule only if its closing ":" is the final
            // character; any text after it is parsed as another rule.
            while (Expression.Length > 0)
            {
                // The colour name starts after the first "!" and its length is taken as the index
                // of the first ":" minus 2, so the name is read correctly only when the "!" sits
                // one character before the name and the segment opens the remaining text.
                ColorName = Expression.Substring(Expression.IndexOf("!") + 1, Expression.IndexOf((":")) - 2);
                // Expression now starts at the ":" that ends the colour name, and the body is read
                // from the next character.
                Expression = Expression.Substring(Expression.IndexOf(":"));
                // A further "!" means another rule follows. The body then ends two characters
                // before that "!", dropping one separator character, and the text from the "!"
                // onward is kept for the next pass.
                if (Expression.Contains("!"))
                {
                    ColExpression = Expression.Substring(Expression.IndexOf(":") + 1, Expression.IndexOf("!") - 2);
                    Expression = Expression.Substring(Expression.IndexOf("!"));
                }
                else
                {
                    // For the last rule the body runs up to the final ":". For
                    // ":&Qty&@>@5$Amount$:" that ":" is at 18, so 17 characters from index 1 give
                    // the body, and the remainder after it is empty.
                    ColExpression = Expression.Substring(Expression.IndexOf(":") + 1, Expression.LastIndexOf(":") - 1);
                    Expression = Expression.Substring(Expression.LastIndexOf(":") + 1);
                }

                ColorExp[ItmCount, 0] = ColorName;
                ColorExp[ItmCount, 1] = (ColExpression);

                // The slice length is LastIndexOf("&") - 1, which equals the name length only when
                // the body begins with "&"; in the example that is 4 - 1 = 3 characters from index
                // 1, "Qty".
                ColorExp[ItmCount, 2] = ColExpression.Substring(ColExpression.IndexOf("&") + 1, ColExpression.LastIndexOf("&") - 1);
                // The operator lies between the first and last "@": in the example it starts at 6
                // with length 7 - 5 - 1 = 1, giving ">".
                ColorExp[ItmCount, 3] = ColExpression.Substring(ColExpression.IndexOf("@") + 1, ColExpression.LastIndexOf("@") - ColExpression.IndexOf("@") - 1);
                // The value runs from the last "@" to the first "$": start 8 with length 9 - 7 - 1
                // = 1, giving "5".
                ColorExp[ItmCount, 4] = ColExpression.Substring(ColExpression.LastIndexOf("@") + 1, (ColExpression.IndexOf("$")) - ColExpression.LastIndexOf("@") - 1);
                // The target column lies between the first and last "$", "Amount" in the example,
                // and is later compared with the name of the cell being styled.
                ColorExp[ItmCount, 5] = ColExpression.Substring(ColExpression.IndexOf("$") + 1, ColExpression.LastIndexOf("$") - ColExpression.IndexOf("$") - 1);
                ItmCount = ItmCount + 1;
            }
            // The unparsed remainder, which is empty after a normal parse.
            return Expression;
        }

        /// <summary>
        /// Set the cell color based on condition
        /// </summary>
        /// <param name="dgGrid"></param>
        /// <param name="dtgrid"></param>
        /// <param name="e"></param>
        /// <param name="ColorExp"></param>
        /// <param name="n"></param>
        /// <param name="p"></param>
        private void SetCellColorCondition(BrironexControlsWPF.BrironexTrueDbGrid dgGrid, DataTable dtgrid, C1.WPF.DataGrid.DataGridCellEventArgs e, string[,] ColorExp, int n, int p)
        {
            // Colours the current cell only when its column is rule n's target column at slot p +
            // 3, which is 5 for the p of 2 the caller passes. The condition is tested on the value
            // of the rule's condition column in the same row, so a rule can colour one column
            // according to another column's value.
            string ColColorExp = ColorExp[n, p].ToUpper();
            Object Value = ColorExp[n, p + 2];
            // The type comes from the table copy; SetColorOfCell has already checked that the
            // column exists.
            string Datatype = dtgrid.Columns[ColColorExp].DataType.FullName.ToString();
            // Column.Name is compared exactly with the trimmed target name, so its letter case
            // must match the grid column's name.
            if (e.Cell.Column.Name == GeneralClass.BrironexConvert.ToString(ColorExp[n, p + 3].Trim()))
            {
                // Reads the condition column's value in the row of the cell being styled.
                Object ColumnValue = dgGrid[e.Cell.Row, dgGrid.Columns[ColColorExp]].Value;

                switch (ColorExp[n, p + 1].Trim())
                {
                    // The cell "=" has no Boolean branch, so a rule on a Boolean column never
                    // colours a cell.
                    case "=":
                        if (Datatype == "System.String" || Datatype == "System.DateTime")
                        {
                            if (GeneralClass.BrironexConvert.ToString(ColumnValue) == GeneralClass.BrironexConvert.ToString(Value))
                            {
                                SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                            }
                        }
                        else if (Datatype == "System.Int16" || Datatype == "System.Int" || Datatype == "System.Int32" || Datatype == "System.Decimal"
                            || Datatype == "System.Int64")
                        {
                            if (GeneralClass.BrironexConvert.ToDecimal(ColumnValue) == GeneralClass.BrironexConvert.ToDecimal(Value))
                            {
                                SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                            }
                        }
                        break;
                    case "!=":
                        if (Datatype == "System.String" || Datatype == "System.DateTime")
                        {
                            if (GeneralClass.BrironexConvert.ToString(ColumnValue) != GeneralClass.BrironexConvert.ToString(Value))
                            {
                                SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                            }
                        }
                        else if (Datatype == "System.Int16" || Datatype == "System.Int" || Datatype == "System.Int32" || Datatype == "System.Decimal"
                            || Datatype == "System.Int64")
                        {
                            if (GeneralClass.BrironexConvert.ToDecimal(ColumnValue) != GeneralClass.BrironexConvert.ToDecimal(Value))
                            {
                                SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                            }
                        }
                        break;
                    // As in the row comparers, the ordering operators apply only to Int16, Int32,
                    // Int64 and Decimal columns.
                    case "<=":
                        if (Datatype == "System.Int16" || Datatype == "System.Int" || Datatype == "System.Int32" || Datatype == "System.Decimal"
                            || Datatype == "System.Int64")
                        {
                            if (GeneralClass.BrironexConvert.ToDecimal(ColumnValue) <= GeneralClass.BrironexConvert.ToDecimal(Value))
                            {
                                SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                            }
                        }
                        break;
                    case ">=":
                        if (Datatype == "System.Int16" || Datatype == "System.Int" || Datatype == "System.Int32" || Datatype == "System.Decimal"
                            || Datatype == "System.Int64")
                        {
                            if (GeneralClass.BrironexConvert.ToDecimal(ColumnValue) >= GeneralClass.BrironexConvert.ToDecimal(Value))
                            {
                                SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                            }
                        }
                        break;
                    case ">":
                        if (Datatype == "System.Int16" || Datatype == "System.Int" || Datatype == "System.Int32" || Datatype == "System.Decimal"
                            || Datatype == "System.Int64")
                        {
                            if (GeneralClass.BrironexConvert.ToDecimal(ColumnValue) > GeneralClass.BrironexConvert.ToDecimal(Value))
                            {
                                SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                            }
                        }
                        break;
                    case "<":
                        if (Datatype == "System.Int16" || Datatype == "System.Int" || Datatype == "System.Int32" || Datatype == "System.Decimal"
                            || Datatype == "System.Int64")
                        {
                            if (GeneralClass.BrironexConvert.ToDecimal(ColumnValue) < GeneralClass.BrironexConvert.ToDecimal(Value))
                            {
                                SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                            }
                        }
                        break;
                    // "Like" works as in the row comparers: a % at the start, at the end or at
                    // both ends selects ends-with, starts-with or contains on upper-cased text,
                    // and a value without % needs an exact match that ignores case.
                    case "Like":
                        String str = GeneralClass.BrironexConvert.ToString(Value).Replace("%", "").ToUpper().Trim();
                        if (GeneralClass.BrironexConvert.ToString(Value).StartsWith("%") &&
                            GeneralClass.BrironexConvert.ToString(Value).EndsWith("%"))
                        {
                            if (GeneralClass.BrironexConvert.ToString(ColumnValue).ToUpper().Contains(str))
                            {
                                SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                            }
                        }
                        else if (GeneralClass.BrironexConvert.ToString(Value).StartsWith("%"))
                        {
                            if (GeneralClass.BrironexConvert.ToString(ColumnValue).ToUpper().EndsWith(str))
                            {
                                SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                            }
                        }
                        else if (GeneralClass.BrironexConvert.ToString(Value).EndsWith("%"))
                        {
                            if (GeneralClass.BrironexConvert.ToString(ColumnValue).ToUpper().StartsWith(str))
                            {
                                SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                            }
                        }
                        else if (GeneralClass.BrironexConvert.ToString(ColumnValue).ToUpper() == str)
                        {
                            SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Set Color in a Cell incase of the condition is True
        /// </summary>
        /// <param name="dgGrid"></param>
        /// <param name="dtgrid"></param>
        /// <param name="e"></param>
        /// <param name="ColorExp"></param>
        /// <param name="n"></param>
        /// <param name="p"></param>
        private void SetColor(BrironexControlsWPF.BrironexTrueDbGrid dgGrid, DataTable dtgrid, C1.WPF.DataGrid.DataGridCellEventArgs e, string[,] ColorExp, int n, int p)
        {
            // Cell rules hold a single condition, so this overload paints at once, using the brush
            // that SetColor(string) makes from the colour name in slot 0.
            e.Cell.Presenter.Background = SetColor(ColorExp[n, 0]);
        }

        /// <summary>
        /// Set Row color based on condition
        /// </summary>
        /// <param name="Expression"></param>
        /// <param name="dgGrid"></param>
        /// <param name="dtgrid"></param>
        /// <param name="e"></param>
        private void SetColorOfRow(String Expression, BrironexControlsWPF.BrironexTrueDbGrid dgGrid, DataTable dtgrid, C1.WPF.DataGrid.DataGridRowEventArgs e)
        {
            // Selects the same section as ExecuteExprRowInArray: text from "Cell" onward is cut
            // off, and parsing starts after "Row".
            if (Expression.Contains("Cell"))
            {
                Expression = Expression.Remove(Expression.IndexOf("Cell"));
            }
            Expression = Expression.Substring(Expression.IndexOf("Row") + 3);
            // Grid rows whose index is not below the table's row count are not tested, so they
            // keep whatever background they had.
            if (dtgrid != null && dtgrid.Rows.Count > e.Row.Index)
            {
                String[,] ColorExp;
                int ruleCount;
                Expression = GetExpInArray(Expression, out ColorExp, out ruleCount);
                // Each matching rule paints the whole row, so with several matches the last
                // matching rule in the text decides the colour.
                for (int n = 0; n < ruleCount; n++)
                {
                    // Rules on a column that the table lacks are skipped before the type lookup in
                    // SetRowColorCondition would throw.
                    if (dtgrid.Columns.Contains(ColorExp[n, 2]))
                    {
                        SetRowColorCondition(dgGrid, dtgrid, e, ColorExp, n, 2);
                    }
                }
            }
        }

        /// <summary>
        /// Convert the Expression into the Array
        /// </summary> 
        /// <param name="Expression"></param>
        /// <param name="ColorExp"></param>
        /// <param name="ItmCount"></param>
        /// <returns></returns>
        private String GetExpInArray(String Expression, out String[,] ColorExp, out int ItmCount)
        {
            // A row rule body is "&Column&@operator@value", or two such conditions joined by " And
            // " or " Or ". Its slots are colour (0), raw body (1), the first condition at 2 to 4
            // and the second at 5 to 7 when one is present.
            String ColorName = "";
            String ColExpression = "";
            // Five rows of eight slots: at most five row rules fit, and a sixth throws
            // IndexOutOfRangeException. Slots 5 to 7 stay null for single-condition rules.
            ColorExp = new String[5, 8];
            ItmCount = 0;

            // Rules are split as in GetCellExpInArray: one rule per pass, with the body ending one
            // separator before the next "!" or at the final ":".
            while (Expression.Length > 0)
            {
                ColorName = Expression.Substring(Expression.IndexOf("!") + 1, Expression.IndexOf((":")) - 2);
                Expression = Expression.Substring(Expression.IndexOf(":"));
                if (Expression.Contains("!"))
                {
                    ColExpression = Expression.Substring(Expression.IndexOf(":") + 1, Expression.IndexOf("!") - 2);
                    Expression = Expression.Substring(Expression.IndexOf("!"));
                }
                else
                {
                    ColExpression = Expression.Substring(Expression.IndexOf(":") + 1, Expression.LastIndexOf(":") - 1);
                    Expression = Expression.Substring(Expression.LastIndexOf(":") + 1);
                }

                ColorExp[ItmCount, 0] = ColorName;
                ColorExp[ItmCount, 1] = (ColExpression);
                // Holds the left and right parts of a two-condition rule.
                String[] Conditions = new String[2];

                // The two conditions are joined by the word "And" or "Or" between spaces, in any
                // case, so the letters inside a column name or value do not split them.
                if (ColExpression.ToUpper().Contains(" AND "))
                {
                    // The upper-cased copy is used only to find the split point; the parts are cut
                    // from the original text, so names and values keep their case. For "&Qty&@>@5
                    // And &Status&@=@Open" the split is at 9, giving "&Qty&@>@5".
                    Conditions[0] = ColExpression.Substring(0, ColExpression.ToUpper().IndexOf(" AND ")).Trim();
                    // Skipping the 5 characters of " AND " gives "&Status&@=@Open". Trimming
                    // matters, because SetSubExpr's column slice is right only when each part
                    // begins with "&".
                    Conditions[1] = ColExpression.Substring(ColExpression.ToUpper().IndexOf(" AND ") + 5).Trim();
                    // Slot 5 being filled is what later makes SetColor test the second condition.
                    SetSubExpr(ColorExp, ItmCount, Conditions);
                }
                else if (ColExpression.ToUpper().Contains(" OR "))
                {
                    // The right side starts after "Or" and the space that follows it.
                    Conditions[0] = ColExpression.Substring(0, ColExpression.ToUpper().IndexOf(" OR ")).Trim();
                    Conditions[1] = ColExpression.Substring(ColExpression.ToUpper().IndexOf(" OR ") + 4).Trim();
                    SetSubExpr(ColorExp, ItmCount, Conditions);
                }
                else
                {
                    // A single condition is sliced as in the cell parser, except that the value
                    // runs to the end of the body because no target column follows; "&Qty&@>@5"
                    // gives "Qty", ">" and "5".
                    ColorExp[ItmCount, 2] = ColExpression.Substring(ColExpression.IndexOf("&") + 1, ColExpression.LastIndexOf("&") - 1);
                    ColorExp[ItmCount, 3] = ColExpression.Substring(ColExpression.IndexOf("@") + 1, ColExpression.LastIndexOf("@") - ColExpression.IndexOf("@") - 1);
                    ColorExp[ItmCount, 4] = ColExpression.Substring(ColExpression.LastIndexOf("@") + 1);
                }

                ItmCount = ItmCount + 1;
            }
            return Expression;
        }

        /// <summary>
        /// p advances by pre-increment inside each index, so condition 0 lands in slots 2, 3 and 4
        /// and condition 1 in slots 5, 6 and 7.
        /// </summary>
        private void SetSubExpr(String[,] ColorExp, int n, string[] Conditions)
        {
            int p = 1;
            for (int j = 0; j < Conditions.Length; j++)
            {
                // The slice length LastIndexOf("&") - 1 is the name length only when "&" is the
                // first character; for "&Status&@=@Open" it is 7 - 1 = 6, giving "Status".
                ColorExp[n, p = p + 1] = Conditions[j].Substring(Conditions[j].IndexOf("&") + 1, Conditions[j].LastIndexOf("&") - 1);
                ColorExp[n, p = p + 1] = Conditions[j].Substring(Conditions[j].IndexOf("@") + 1, Conditions[j].LastIndexOf("@") - Conditions[j].IndexOf("@") - 1);
                // The value takes the rest of the part, "Open" in that example.
                ColorExp[n, p = p + 1] = Conditions[j].Substring(Conditions[j].LastIndexOf("@") + 1);
            }
        }

        /// <summary>
        /// Set the Row color based on Condition
        /// </summary>
        /// <param name="dgGrid"></param>
        /// <param name="dtgrid"></param>
        /// <param name="i"></param>
        /// <param name="ColorExp"></param>
        /// <param name="e"></param>
        private void SetRowColorCondition(BrironexControlsWPF.BrironexTrueDbGrid dgGrid, DataTable dtgrid, C1.WPF.DataGrid.DataGridRowEventArgs e, string[,] ColorExp, int n, int p)
        {
            // Works like the DataTable overload, but each comparison reads the grid cell in the
            // event's row under the column named at slot p, so with p of 5 the second condition's
            // own column is read. A match calls SetColor, which either tests the second condition
            // or paints the row.
            string ColColorExp = ColorExp[n, p].ToUpper();
            Object Value = ColorExp[n, p + 2];
            string Datatype = dtgrid.Columns[ColColorExp].DataType.FullName.ToString();

            string Operator = ColorExp[n, p + 1].Trim();
            switch (Operator)
            {
                case "=":
                    if (Datatype == "System.String" || Datatype == "System.DateTime")
                    {
                        if (GeneralClass.BrironexConvert.ToString(dgGrid[e.Row, dgGrid.Columns[ColColorExp]].Value) == GeneralClass.BrironexConvert.ToString(Value))
                        {
                            SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                        }
                    }
                    else if (Datatype == "System.Int16" || Datatype == "System.Int" || Datatype == "System.Int32" || Datatype == "System.Decimal"
                        || Datatype == "System.Int64")
                    {
                        if (GeneralClass.BrironexConvert.ToDecimal(dgGrid[e.Row, dgGrid.Columns[ColColorExp]].Value) == GeneralClass.BrironexConvert.ToDecimal(Value))
                        {
                            SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                        }
                    }
                    else if (Datatype == "System.Boolean")
                    {
                        // Booleans compare only under "="; other operators on a Boolean column
                        // leave the row unpainted.
                        if (GeneralClass.BrironexConvert.ToBoolean(dgGrid[e.Row, dgGrid.Columns[ColColorExp]].Value) == GeneralClass.BrironexConvert.ToBoolean(Value))
                        {
                            SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                        }
                    }
                    break;
                case "!=":
                    if (Datatype == "System.String" || Datatype == "System.DateTime")
                    {
                        if (GeneralClass.BrironexConvert.ToString(dgGrid[e.Row, dgGrid.Columns[ColColorExp]].Value) != GeneralClass.BrironexConvert.ToString(Value))
                        {
                            SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                        }
                    }
                    else if (Datatype == "System.Int16" || Datatype == "System.Int" || Datatype == "System.Int32" || Datatype == "System.Decimal"
                        || Datatype == "System.Int64")
                    {
                        if (GeneralClass.BrironexConvert.ToDecimal(dgGrid[e.Row, dgGrid.Columns[ColColorExp]].Value) != GeneralClass.BrironexConvert.ToDecimal(Value))
                        {
                            SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                        }
                    }
                    break;
                case "<=":
                    // The ordering operators are tested only for Int16, Int32, Int64 and Decimal
                    // columns; text and date columns skip them.
                    if (Datatype == "System.Int16" || Datatype == "System.Int" || Datatype == "System.Int32" || Datatype == "System.Decimal"
                        || Datatype == "System.Int64")
                    {
                        if (GeneralClass.BrironexConvert.ToDecimal(dgGrid[e.Row, dgGrid.Columns[ColColorExp]].Value) <= GeneralClass.BrironexConvert.ToDecimal(Value))
                        {
                            SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                        }
                    }
                    break;
                case ">=":
                    if (Datatype == "System.Int16" || Datatype == "System.Int" || Datatype == "System.Int32" || Datatype == "System.Decimal"
                        || Datatype == "System.Int64")
                    {
                        if (GeneralClass.BrironexConvert.ToDecimal(dgGrid[e.Row, dgGrid.Columns[ColColorExp]].Value) >= GeneralClass.BrironexConvert.ToDecimal(Value))
                        {
                            SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                        }
                    }
                    break;
                case ">":
                    if (Datatype == "System.Int16" || Datatype == "System.Int" || Datatype == "System.Int32" || Datatype == "System.Decimal"
                        || Datatype == "System.Int64")
                    {
                        if (GeneralClass.BrironexConvert.ToDecimal(dgGrid[e.Row, dgGrid.Columns[ColColorExp]].Value) > GeneralClass.BrironexConvert.ToDecimal(Value))
                        {
                            SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                        }
                    }
                    break;
                case "<":
                    if (Datatype == "System.Int16" || Datatype == "System.Int" || Datatype == "System.Int32" || Datatype == "System.Decimal"
                        || Datatype == "System.Int64")
                    {
                        if (GeneralClass.BrironexConvert.ToDecimal(dgGrid[e.Row, dgGrid.Columns[ColColorExp]].Value) < GeneralClass.BrironexConvert.ToDecimal(Value))
                        {
                            SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                        }
                    }
                    break;
                case "Like":
                    // Same wildcard handling as the other "Like" branches, with all % removed from
                    // the search text and both sides upper-cased.
                    String str = GeneralClass.BrironexConvert.ToString(Value).Replace("%", "").ToUpper().Trim();
                    if (GeneralClass.BrironexConvert.ToString(Value).StartsWith("%") &&
                        GeneralClass.BrironexConvert.ToString(Value).EndsWith("%"))
                    {
                        if (GeneralClass.BrironexConvert.ToString(dgGrid[e.Row, dgGrid.Columns[ColColorExp]].Value).ToUpper().Contains(str))
                        {
                            SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                        }
                    }
                    else if (GeneralClass.BrironexConvert.ToString(Value).StartsWith("%"))
                    {
                        if (GeneralClass.BrironexConvert.ToString(dgGrid[e.Row, dgGrid.Columns[ColColorExp]].Value).ToUpper().EndsWith(str))
                        {
                            SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                        }
                    }
                    else if (GeneralClass.BrironexConvert.ToString(Value).EndsWith("%"))
                    {
                        if (GeneralClass.BrironexConvert.ToString(dgGrid[e.Row, dgGrid.Columns[ColColorExp]].Value).ToUpper().StartsWith(str))
                        {
                            SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                        }
                    }
                    else if (GeneralClass.BrironexConvert.ToString(dgGrid[e.Row, dgGrid.Columns[ColColorExp]].Value).ToUpper() == str)
                    {
                        SetColor(dgGrid, dtgrid, e, ColorExp, n, p);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Set Color in a Row incase of the condition is True
        /// </summary>
        /// <param name="dgGrid"></param>
        /// <param name="dtgrid"></param>
        /// <param name="e"></param>
        /// <param name="ColorExp"></param>
        /// <param name="n"></param>
        /// <param name="p"></param>
        private void SetColor(BrironexControlsWPF.BrironexTrueDbGrid dgGrid, DataTable dtgrid, C1.WPF.DataGrid.DataGridRowEventArgs e, string[,] ColorExp, int n, int p)
        {
            // If Expr is "+" & SubExpression is not empty then call its recerusively until reach end of sub expression
            if (p == 2 && GeneralClass.BrironexConvert.ToString(ColorExp[n, p + 3]) != String.Empty)
            {
                // The second condition is tested with p of 5 and paints the row itself if it
                // matches, so the row is coloured only when both conditions hold; a call with p of
                // 5 never takes this branch.
                SetRowColorCondition(dgGrid, dtgrid, e, ColorExp, n, 5);
            }
            else
            {
                // The background is built from the colour name in slot 0, and a later matching
                // rule in SetColorOfRow's loop overwrites it.
                e.Row.Presenter.Background = SetColor(ColorExp[n, 0]);
            }
        }

        /// <summary>
        /// When Minuter get elapsed after some while execute the SelectedIndexChanged in dropdown
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // ValueChangeClick receives the timer object as sender here, not a control.
            // System.Timers.Timer raises Elapsed on a thread-pool thread unless a
            // SynchronizingObject is set.
            ValueChangeClick(sender);
        }

        /// <summary>
        /// Handles the BeforeDropDown event of the cboUniqueID control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void cboUniqueID_BeforeDropDown(object sender, RoutedEventArgs e)
        {
            // Same preparation as objUniqueID_IsDropDownOpenChanged, but it runs before every
            // drop-down without checking state. It needs the same dsPurchase with at least one
            // Transaction row, and the sender must be a cboUniqueID.
            dsPurchase ds = ((dsPurchase)objwsBase.dsMain);
            ds.Transaction[0].SingleUniqueID = true;
            ((DynamicForms.CustomControls.cboUniqueID)sender).SetDropDown(ds, 0, nUID);
        }

        /// <summary>
        /// Loads rows for one detail definition into a grid, but only when ValSeq is empty or "0";
        /// any other value leaves the grid untouched. Sources are tried in order: the detail's
        /// query through GetDataByQuery, then the table of dsMain named by the detail, then the
        /// detail's ID query, whose rows are added to what the grid already shows.
        /// </summary>
        private void AddDataToGrid(BrironexDataControls.DataSets.drDynamicFrmDtl drDetail, BrironexControlsWPF.BrironexTrueDbGrid dgGrid,
            string ValSeq, object AttrValue)
        {
            {
                // Passed as null into GetDataByQuery; the data set it returns decides which branch
                // runs.
                DataSet dsFillCombo = null;
                if (ValSeq == "" || ValSeq == "0")
                {
                    {
                        dsFillCombo = GetDataByQuery(drDetail, dsFillCombo,
                            new string[] { "AttrValue" }, new object[] { AttrValue });

                        // Any returned data set with a table is bound, even when that table has no
                        // rows, and the fallbacks below are then not tried.
                        if (dsFillCombo != null && dsFillCombo.Tables.Count > 0)
                        {
                            DataTable dt = dsFillCombo.Tables[0];
                            AddColumnToGridTable(dt);
                            SetDatatoGrid(dgGrid, dsFillCombo, dsFillCombo.Tables[0].TableName);
                        }
                        else if (drDetail.ServiceName != String.Empty && drDetail.TableName != String.Empty && dsMain != null)
                        {
                            // The table name must exist in dsMain; otherwise the
                            // DataTableCollection indexer yields null, which is passed on to
                            // AddColumnToGridTable.
                            AddColumnToGridTable(dsMain.Tables[drDetail.TableName]);
                            SetDatatoGrid(dgGrid, dsMain, drDetail.TableName);
                        }
                        else if (drDetail.FillCmbQuery == string.Empty && drDetail.IDQuery != string.Empty)
                        {
                            // This path runs only when the detail has no fill query. The ID query
                            // text goes through AddExtraParams with getIDValue and getIDText
                            // before it is run.
                            String IdQuery = AddExtraParams(drDetail.IDQuery, true, getIDValue, getIDText);

                            // AttrValue is the only named parameter sent with the query.
                            dsFillCombo = wsObjfrm.GetDataSetByQuery(IdQuery, new string[] { "AttrValue" }, new object[] { AttrValue });
                            // Unlike the first branch, this one needs at least one row, so an
                            // empty result leaves the grid as it was.
                            if (dsFillCombo != null && dsFillCombo.Tables.Count > 0 && dsFillCombo.Tables[0].Rows.Count > 0)
                            {
                                DataTable dt = dsFillCombo.Tables[0];
                                AddColumnToGridTable(dt);
                                // When the grid already has data, its current view is copied and
                                // the new rows are merged into the copy, so earlier rows stay.
                                // DataTable.Merge with preserveChanges set to true updates rows
                                // with matching primary keys, appends the rest and adds any
                                // columns the copy lacks.
                                if (dgGrid.ItemsSource != null)
                                {
                                    DataTable dtCopy = ((DataView)dgGrid.ItemsSource).ToTable();
                                    dtCopy.Merge(dt, true);
                                    // The merged copy is wrapped in a new DataSet because
                                    // SetDatatoGrid takes a data set and a table name.
                                    dsFillCombo = new DataSet();
                                    dsFillCombo.Tables.Add(dtCopy);
                                }
                                SetDatatoGrid(dgGrid, dsFillCombo, dsFillCombo.Tables[0].TableName);
                                // Scrolls to the last grid row in column 1, so the end of the
                                // list, where appended rows go, is in view.
                                dgGrid.ScrollIntoView(dgGrid.Rows.Count - 1, 1);
                            }
                        }
                    }
                }
            }
        }
    }
}
