/*
 * Tests that the report ribbon items return the values a user sets in them. Number text boxes and
 * combos are built alone and set directly. The filter buttons are clicked on a shown form, and
 * Pick drives the picker window each click opens. The assembly attribute stops the tests from
 * running in parallel, so only one test shows windows at a time.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using BaseForms;
using C1.Win.C1Ribbon;
using GeneralClass;
using SwilControls;
using Trekker07.Custom_Controls;
using Xunit;

// The WinForms tests show windows; Mono's WinForms takes them one thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Trekker07.Tests
{
    /// <summary>
    /// The values the ribbon items hand to the report's parameters, set as a user sets them.
    /// </summary>
    public class RibbonItemTests
    {
        /// <summary>
        /// Each case ends with either the parsed number or 0. Empty text, stray letters, or a
        /// fraction in the Int box all give 0. 9000000000 is too large for an int, so that case
        /// checks the LongInt box.
        /// </summary>
        [Theory]
        [InlineData("Numeric", "1,234.50", 1234.50)]
        [InlineData("Numeric", "", 0)]
        [InlineData("Numeric", "12a", 0)]
        [InlineData("Int", "42", 42)]
        [InlineData("Int", "4.5", 0)]
        [InlineData("LongInt", "9000000000", 9000000000)]
        [InlineData("LongInt", "", 0)]
        public void TextBoxHandsBackTheTypedNumberOrZero(string kind, string text, double expected)
        {
            // The culture is saved here and restored in the finally block, so one test's culture
            // change never reaches the next test.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under the invariant culture, "1,234.50" reads as 1234.5, with the comma as a group
            // separator and the dot as the decimal point.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                object value;
                switch (kind)
                {
                    case "Numeric":
                        // The expected double is cast to the type each box is meant to return. The
                        // boxed comparison then also fails when GetText hands back another numeric
                        // type.
                        value = new SwilRibbonTextBoxNumeric("@Amount", "Amount", 50, 100, true) { Text = text }.GetText;
                        Assert.Equal((decimal)expected, value);
                        break;
                    case "Int":
                        value = new SwilRibbonTextBoxInt("@Days", "Days", 50, 100, true) { Text = text }.GetText;
                        Assert.Equal((int)expected, value);
                        break;
                    default:
                        value = new SwilRibbonTextBoxLongInt("@ID", "ID", 50, 100, true) { Text = text }.GetText;
                        Assert.Equal((long)expected, value);
                        break;
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ComboHandsBackTheValueOfTheChosenEntry()
        {
            DataTable list = new DataTable();
            list.Columns.Add("PKID", typeof(long));
            list.Columns.Add("Name", typeof(string));
            list.Rows.Add(7L, "North");
            list.Rows.Add(9L, "South");
            SwilComboBoxHost combo = new SwilComboBoxHost("@Region", "Region", 50, 100, true);
            // After SetData the first row, PKID 7, is already chosen, with no selection made by
            // the test.
            combo.SetData(list, "PKID", "Name");
            Assert.Equal(7L, combo.SelectedValue);
            ComboOf(combo).SelectedIndex = 1;
            Assert.Equal(9L, combo.SelectedValue);
            Assert.Equal("South", ComboOf(combo).Text);
        }

        [Fact]
        public void FixedCodeComboHandsBackTheCodeOfTheChosenEntry()
        {
            // Without any data being set, the combo starts on the code 'S'. Index 1 shows "Detail"
            // and gives 'D'.
            cboSumDtlHost combo = new cboSumDtlHost("cboSumDtl", "Type", 50, 100, true);
            Assert.Equal('S', SwilConvert.ToChar(combo.SelectedValue));
            ComboOf(combo).SelectedIndex = 1;
            Assert.Equal("Detail", ComboOf(combo).Text);
            Assert.Equal('D', SwilConvert.ToChar(combo.SelectedValue));
        }

        [Fact]
        public void ToggleGroupListsTheFieldsInTheOrderTheyWereToggledOn()
        {
            rgbToggleButtonGroup group = new rgbProduct();
            Toggle(group, "Brand", true);
            Toggle(group, "Category", true);
            Toggle(group, "Product", true);
            // Turning "Category" off removes it from the list, and the other fields keep their
            // order. The expected list is therefore Brand, Product.
            Toggle(group, "Category", false);
            Assert.Equal(new[] { "Brand", "Product" }, new ArrayList(group.ToggleButtonList).ToArray());
        }

        [Fact]
        public void FilterButtonKeepsThePicksAndOpensWithThem()
        {
            btnCustomerFilterHost button = new btnCustomerFilterHost();
            Assert.Equal("", button.strFilterCustomer);
            // The button sits on a shown form because Button.PerformClick only raises Click when
            // the button can be selected.
            using (Form frm = new Form())
            {
                frm.Controls.Add(button.Control);
                frm.Show();
                bool[] ticked = null;
                // OK after ticking the second entry leaves the kept picks as "2".
                Pick<frmFilterCustomer>(button, true, lst => lst.SetItemChecked(1, true));
                Assert.Equal("2", button.strFilterCustomer);
                // The second opening first records the ticks it starts with, which should be the
                // earlier pick. It then ticks the first entry but cancels, so the kept picks must
                // stay "2".
                Pick<frmFilterCustomer>(button, false, lst =>
                {
                    ticked = new[] { lst.GetItemChecked(0), lst.GetItemChecked(1) };
                    lst.SetItemChecked(0, true);
                });
                Assert.Equal(new[] { false, true }, ticked);
                Assert.Equal("2", button.strFilterCustomer);
            }
        }

        [Fact]
        public void ReferByFilterIsTheRecordSetAsFilter()
        {
            btnReferByHost button = new btnReferByHost();
            button.SetFilter(5);
            Assert.Equal("5", button.strFilterReferBy);
        }

        private static ComboBox ComboOf(SwilComboBoxHost host)
        {
            // The host's inner ComboBox is the second child of its control.
            return (ComboBox)host.Control.Controls[1];
        }

        private static void Toggle(RibbonGroup group, string field, bool on)
        {
            ((CheckBox)((RibbonControlHost)group.Items[field]).Control).Checked = on;
        }

        /// <summary>
        /// Clicks the filter button; once its picker is open, does what the user does in the
        /// picker's first list, then presses OK or Cancel.
        /// </summary>
        private static void Pick<TPicker>(RibbonControlHost button, bool ok, Action<CheckedListBox> user) where TPicker : Form
        {
            Exception error = null;
            // The timer starts before the click, so its ticks run on this thread's message loop
            // while the click has not yet returned. It checks every 50 ms for a visible picker of
            // type TPicker.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open is TPicker && open.Visible)
                    {
                        // The timer stops at once so it never acts on the same picker twice.
                        timer.Stop();
                        try
                        {
                            user((CheckedListBox)((TabControl)open.Controls[0]).TabPages[0].Controls[0]);
                        }
                        catch (Exception ex)
                        {
                            // A failure in the user's actions is held until later, so the picker
                            // is still closed and the click can return.
                            error = ex;
                        }
                        (ok ? open.AcceptButton : open.CancelButton).PerformClick();
                        return;
                    }
                }
            };
            timer.Start();
            ((Button)button.Control).PerformClick();
            // By this point the picker has closed, and any held failure is rethrown so the test
            // fails.
            timer.Dispose();
            if (error != null)
            {
                throw error;
            }
        }
    }
}
