/*
 * Runs frmReportBase through TestReport, which records each hook it is called through. Load calls
 * SetFormLoad and CreateRibbonControls once, then runs the view cycle. That cycle is PreViewData,
 * then ViewData, which fills dsReport, then PostSetColumnList, which edits the column list built
 * from that data, and finally PostViewData, by which time the grid is bound. A drill-down stops
 * after setup, and a ViewData that clears IsValidDate ends the cycle at once. The remaining tests
 * read the bound grid for captions, totals, saved widths, grouping, the header text and the
 * analysis tab.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ReportBase;
using SwilControls;
using SystemClass;
using wsTrekkerWinServices;
using Xunit;

namespace Trekker07.Tests
{
    /// <summary>
    /// The report window's view cycle, run through a window that fills the hooks the way frmQuery
    /// does.
    /// </summary>
    public class ReportBaseTests
    {
        [Theory]
        [InlineData(false, false, "SetFormLoad CreateRibbonControls PreViewData ViewData PostSetColumnList:4 PostViewData:bound")]
        [InlineData(false, true, "SetFormLoad CreateRibbonControls PreViewData ViewData")]
        [InlineData(true, false, "SetFormLoad CreateRibbonControls")]
        public void LoadSetsUpOnceThenRunsTheViewCycleUnlessStoppedOrADrillDown(bool drillDown, bool invalid, string expected)
        {
            using (TestReport frm = new TestReport())
            {
                frm.IsOnDoubleClick = drillDown;
                frm.Invalid = invalid;
                frm.Show();
                Assert.Equal(expected, string.Join(" ", frm.Calls));
                // The grid is bound only in the full case, once the cycle reaches PostViewData.
                Assert.Equal(expected.EndsWith("bound"), frm.fdgRpt.DataSource != null);
            }
        }

        [Fact]
        public void ViewCommandRunsTheViewCycleAgain()
        {
            using (TestReport frm = new TestReport())
            {
                frm.Show();
                frm.Calls.Clear();
                Find<Button>(frm.rbnBase, "View").PerformClick();
                // A second run repeats only the view cycle, so setup happens once per window.
                Assert.Equal("PreViewData ViewData PostSetColumnList:4 PostViewData:bound", string.Join(" ", frm.Calls));
            }
        }

        [Fact]
        public void BindingShowsTheListedColumnsWithTheirCaptionsAndTheGrandTotals()
        {
            using (TestReport frm = new TestReport())
            {
                frm.Show();
                Assert.Equal("Net Amount", frm.fdgRpt.Cols["Amount"].Caption);
                Assert.Equal("Customer", frm.fdgRpt.Cols["Customer"].Caption);
                Assert.True(frm.fdgRpt.Cols["Customer"].Visible);
                Assert.False(frm.fdgRpt.Cols["StepID"].Visible);
                // The grand total covers the decimal column only: 100.25 + 250.25 + 50 = 400.50,
                // formatted with N2 in the current culture.
                Assert.Equal("Grand Total   Net Amount: " + 400.50m.ToString("N2"), frm.fdgRpt.Controls["lblGrandTotal"].Text);
            }
        }

        /// <summary>
        /// Only the widths: Mono's DataGridView puts a column moved through DisplayIndex one
        /// place off, so the saved order can't be checked here.
        /// </summary>
        [Fact]
        public void TheSavedColumnWidthsOfTheReportAreApplied()
        {
            // Saves a layout under a key that ends in the report name. Per the assertions, the
            // third part of each entry is the width: Amount's 150 is applied, and Customer's 0
            // leaves the default width, which the test compares against PKInvID.
            new wsGeneralService().wsSaveGridProperties("Amount:0:150,Customer:1:0,~22", "gbBasefdgRptLayout Test", false);
            using (TestReport frm = new TestReport())
            {
                // Set before Show, so the load looks up the layout saved for "Layout Test".
                frm.ReportName = "Layout Test";
                frm.Show();
                Assert.Equal(150, frm.fdgRpt.Cols["Amount"].Width);
                Assert.Equal(frm.fdgRpt.Cols["PKInvID"].Width, frm.fdgRpt.Cols["Customer"].Width);
            }
        }

        [Theory]
        [InlineData(new[] { "Customer" }, "Asha Traders,Bharat Stores,City Mart")]
        [InlineData(new[] { "NoColumn", "Amount", null, "Customer" }, "Bharat Stores,City Mart,Asha Traders")]
        [InlineData(new string[0], "City Mart,Asha Traders,Bharat Stores")]
        public void GroupDataOrdersTheRowsByTheGroupColumns(string[] groupOn, string expected)
        {
            using (TestReport frm = new TestReport())
            {
                frm.Show();
                frm.GroupOn = groupOn;
                frm.GroupData(frm.fdgRpt);
                List<string> customers = new List<string>();
                // Starts at Rows.Fixed so the header rows are skipped.
                for (int r = frm.fdgRpt.Rows.Fixed; r < frm.fdgRpt.Rows.Count; r++)
                {
                    customers.Add((string)frm.fdgRpt.Rows[r]["Customer"]);
                }
                // Traces of the cases: grouping on Customer sorts by name. Unknown and null names
                // are skipped, so the second case orders by Amount, 50, 100.25 then 250.25, giving
                // Bharat, City, Asha. With no group columns, the insertion order is kept.
                Assert.Equal(expected, string.Join(",", customers));
            }
        }

        [Theory]
        [InlineData(true, true, "From 2024-04-01 To 2024-04-30")]
        [InlineData(false, true, "To 2024-04-30")]
        public void ReportHeaderShowsTheDateRangeInTheUsersFormat(bool fromShown, bool toShown, string expected)
        {
            // DateFormat is shared static state, so it is restored in finally to keep other tests
            // from seeing "yyyy-MM-dd".
            string format = General.objSystemDef.DateFormat;
            General.objSystemDef.DateFormat = "yyyy-MM-dd";
            try
            {
                using (TestReport frm = new TestReport())
                {
                    frm.dtpFromDate.Value = new DateTime(2024, 4, 1);
                    frm.dtpToDate.Value = new DateTime(2024, 4, 30);
                    frm.dtpFromDate.Visible = fromShown;
                    frm.dtpToDate.Visible = toShown;
                    // A hidden date picker drops out of the header, so with From hidden only "To
                    // ..." remains.
                    Assert.Equal(expected, frm.SetReportHeader(frm.dtpFromDate, frm.dtpToDate));
                }
            }
            finally
            {
                General.objSystemDef.DateFormat = format;
            }
        }

        [Fact]
        public void AnalysisModeFindsTheReportsItemsOnTheAnalysisTab()
        {
            using (TestReport frm = new TestReport())
            {
                frm.ViewType = 'A';
                frm.Show();
                Assert.Same(frm.rtabAnalysis, frm.rbnBase.SelectedTab);
                // In analysis mode, the Filters group and its @MinAmount item are found on the
                // selected analysis tab, even though CreateRibbonControls inserts them on
                // rtabHome.
                Assert.NotNull(frm.rbnBase.Tabs[frm.rbnBase.SelectedTab.Name].Groups["Filters"].Items["@MinAmount"]);
                Assert.NotNull(frm.rbnBase.Tabs["rtabAnalysis"].Groups["rgbView"]);
            }
        }

        /// <summary>
        /// Depth first: each control is tested before its children, and its children before its
        /// later siblings. The first match wins, and null comes back when there is none.
        /// </summary>
        private static T Find<T>(Control parent, string text) where T : Control
        {
            foreach (Control each in parent.Controls)
            {
                if (each is T && each.Text == text)
                {
                    return (T)each;
                }
                T found = Find<T>(each, text);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// A report window filling the hooks as frmQuery does: it records each call, adds a
        /// ribbon group, fills dsReport in ViewData (or stops the cycle), captions Amount, hides
        /// StepID and totals the decimal columns after the column list is made.
        /// </summary>
        private class TestReport : frmReportBase
        {
            public readonly List<string> Calls = new List<string>();
            public bool Invalid;

            public override void SetFormLoad()
            {
                Calls.Add("SetFormLoad");
            }

            public override void CreateRibbonControls()
            {
                Calls.Add("CreateRibbonControls");
                SwilRibbonGroup group = new SwilRibbonGroup("Filters", "Filters");
                // Inserted at rgbView's index, so Filters sits just before the view group on the
                // Home tab.
                rbnBase.Tabs["rtabHome"].Groups.Insert(rbnBase.Tabs["rtabHome"].Groups.IndexOf(rgbView), group);
                group.Items.Add(new SwilRibbonTextBoxNumeric("@MinAmount", "Min", 40, 60, true));
            }

            public override void PreViewData()
            {
                base.PreViewData();
                Calls.Add("PreViewData");
            }

            public override void ViewData()
            {
                Calls.Add("ViewData");
                if (Invalid)
                {
                    // Returns without filling dsReport. Clearing IsValidDate makes the base end
                    // the cycle before the column list is built.
                    IsValidDate = false;
                    return;
                }
                DataTable dt = new DataTable("Sales");
                dt.Columns.Add("PKInvID", typeof(long));
                dt.Columns.Add("StepID", typeof(int));
                dt.Columns.Add("Customer", typeof(string));
                dt.Columns.Add("Amount", typeof(decimal));
                dt.Rows.Add(1L, 1, "City Mart", 100.25m);
                dt.Rows.Add(2L, 1, "Asha Traders", 250.25m);
                dt.Rows.Add(3L, 1, "Bharat Stores", 50m);
                dsReport = new DataSet();
                dsReport.Tables.Add(dt);
            }

            public override void PostSetColumnList()
            {
                // The count is taken after the base builds the list and before StepID is removed:
                // 4 columns of the Sales table.
                base.PostSetColumnList();
                Calls.Add("PostSetColumnList:" + ColumnList.Count);
                ColumnList.RemoveAll(column => column.ColumnName == "StepID");
                foreach (General.ColumnStr column in ColumnList)
                {
                    // DataType holds the column type's full name, so only the decimal Amount
                    // column gets a grand total.
                    column.ShowGrandTotal = column.DataType == "System.Decimal";
                    if (column.ColumnName == "Amount")
                    {
                        column.Caption = "Net Amount";
                    }
                }
            }

            public override void PostViewData()
            {
                base.PostViewData();
                Calls.Add("PostViewData:" + (fdgRpt.DataSource != null ? "bound" : "unbound"));
            }
        }
    }
}
