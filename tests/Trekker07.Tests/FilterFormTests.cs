/*
 * Runs the check-list pickers modally through ShowAndClose and reads their filter strings
 * afterwards. The user's actions run inside the Shown handler, and OK or Cancel then closes the
 * dialog. A filter is a comma-separated list of the ticked rows' IDs in list order. The filter set
 * before showing decides what starts ticked, and Cancel leaves it as it was.
 */
using System;
using System.Data;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using BaseForms;
using Xunit;

namespace Trekker07.Tests
{
    /// <summary>
    /// The check-list pickers as a user drives them: shown modally, ticked, closed with OK or
    /// Cancel.
    /// </summary>
    public class FilterFormTests
    {
        [Theory]
        [InlineData(new[] { 0 }, true, "1,2")]
        [InlineData(new[] { 1 }, true, "")]
        [InlineData(new[] { 0 }, false, "2")]
        public void FilterHoldsTheIdsOfTheRowsTickedOnOk(int[] toggled, bool ok, string expected)
        {
            DataTable list = new DataTable();
            list.Columns.Add("PKID", typeof(long));
            list.Columns.Add("Name", typeof(string));
            list.Rows.Add(1L, "North");
            list.Rows.Add(2L, "South");
            list.Rows.Add(3L, "East");
            using (frmFilter frm = new frmFilter())
            {
                // Set before SetList, so the list opens with the PKID 2 row ticked; preTicked
                // checks this.
                frm.strFilterParty = "2";
                frm.SetList("Region", list);
                bool[] preTicked = null;
                DialogResult result = ShowAndClose(frm, ok, () =>
                {
                    CheckedListBox lst = List(frm, "Region");
                    preTicked = new[] { lst.GetItemChecked(0), lst.GetItemChecked(1), lst.GetItemChecked(2) };
                    foreach (int i in toggled)
                    {
                        lst.SetItemChecked(i, !lst.GetItemChecked(i));
                    }
                });
                Assert.Equal(new[] { false, true, false }, preTicked);
                Assert.Equal(ok ? DialogResult.OK : DialogResult.Cancel, result);
                // Traces of the cases: South starts ticked. OK after ticking North gives "1,2". OK
                // after unticking South gives "", an empty filter. Cancel after ticking North
                // leaves the filter at "2".
                Assert.Equal(expected, frm.strFilterParty);
            }
        }

        [Fact]
        public void PartyFilterHandsBackItsTreesAndThePartyFilter()
        {
            using (frmFilterCustomer frm = new frmFilterCustomer())
            {
                frm.strFilterParty = "1";
                frm.RegionTree = "2";
                ShowAndClose(frm, true, () =>
                {
                    List(frm, "Customer").SetItemChecked(2, true);
                    List(frm, "Region").SetItemChecked(0, true);
                });
                // Ticked rows are added to the IDs set beforehand: the party filter goes from "1"
                // to "1,3" and the region tree from "2" to "1,2". The untouched station tree stays
                // "".
                Assert.Equal("1,3", frm.strFilterParty);
                Assert.Equal("1,2", frm.RegionTree);
                Assert.Equal("", frm.StationTree);
            }
        }

        [Fact]
        public void DynamicFilterListsTheChildRowsUnderTheNodeName()
        {
            DataSet dsParent = new DataSet();
            dsParent.Tables.Add().Columns.Add("Filter");
            dsParent.Tables[0].Rows.Add("Region");
            DataSet dsChild = new DataSet();
            dsChild.Tables.Add().Columns.Add("PKID", typeof(long));
            dsChild.Tables[0].Columns.Add("Name");
            // Rows.Add fills only PKID and Name, so every row starts with Selected set to false
            // and therefore unticked.
            dsChild.Tables[0].Columns.Add("Selected", typeof(bool)).DefaultValue = false;
            dsChild.Tables[0].Rows.Add(1L, "North");
            dsChild.Tables[0].Rows.Add(2L, "South");
            dsChild.Tables[0].Rows.Add(3L, "East");
            using (frmFilterDynamic frm = new frmFilterDynamic())
            {
                frm.SetParentNode(dsParent);
                frm.dsChild = dsChild;
                frm.dsParent = dsParent;
                ShowAndClose(frm, true, () =>
                {
                    List(frm, "Region").SetItemChecked(0, true);
                    List(frm, "Region").SetItemChecked(2, true);
                });
                Assert.Equal("1,3", frm.strFilterParty);
            }
        }

        /// <summary>
        /// Shows the form modally; once it is shown, does what the user does, then presses OK or
        /// Cancel.
        /// </summary>
        internal static DialogResult ShowAndClose(Form frm, bool ok, Action user)
        {
            // A failure in the user actions is caught so that the OK or Cancel click still runs
            // and ShowDialog returns instead of leaving the dialog open. The failure is rethrown
            // after the dialog closes.
            Exception error = null;
            frm.Shown += (sender, e) =>
            {
                try
                {
                    user();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                (ok ? frm.AcceptButton : frm.CancelButton).PerformClick();
            };
            DialogResult result = frm.ShowDialog();
            if (error != null)
            {
                // ExceptionDispatchInfo rethrows the caught exception with its original stack
                // trace.
                ExceptionDispatchInfo.Capture(error).Throw();
            }
            return result;
        }

        private static CheckedListBox List(Form frm, string caption)
        {
            // Searches every nested control for "lst" plus the caption. If nothing is found, the
            // [0] index throws.
            return (CheckedListBox)frm.Controls.Find("lst" + caption, true)[0];
        }
    }
}
