using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using C1.WPF;
using GeneralClass;

namespace BrironexControlsWPF
{
    /// <summary>
    /// The program's combo box: a C1ComboBox that lists the rows of a DataView. A subclass creates
    /// its service and names its master form in SetWS, which the constructor runs; a subclass that
    /// loads its items by a prefix (SetDropDown(string, int)) is editable and loads them as the
    /// user types. A choice of the user is reported by SelectionCommitted.
    /// </summary>
    public class BrironexComboBox : C1ComboBox
    {
        /// <summary>How many items SetDropDown loads for a typed prefix.</summary>
        private const int PrefixRecordCount = 50;

        private bool loadingByPrefix;

        public BrironexComboBox()
        {
            if (GetType().GetMethod("SetDropDown", new[] { typeof(string), typeof(int) }).DeclaringType != typeof(BrironexComboBox))
            {
                IsEditable = true;
                IsTextSearchEnabled = false;
                AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(OnTextTyped));
            }
            SetWS();
        }

        /// <summary>The id of the master form of the listed items; 0 when none.</summary>
        public object FormTag { get; set; } = 0;

        /// <summary>The column of the loaded list whose text is shown.</summary>
        public string DisplayMem { get; set; } = "";

        /// <summary>The column of the loaded list that holds the values.</summary>
        public string ValueMem { get; set; } = "";

        /// <summary>
        /// Whether the values are whole numbers: SetSelectedValueOnValueChange then selects the
        /// number of the text it is given.
        /// </summary>
        public bool SelectedValueIsInt { get; set; }

        /// <summary>Where a subclass creates its service and sets FormTag, DisplayMem and ValueMem.</summary>
        public virtual void SetWS()
        {
        }

        /// <summary>Where a subclass loads the items whose text starts with Prefix.</summary>
        public virtual void SetDropDown(string Prefix, int RecordCount)
        {
        }

        /// <summary>Lists the rows of the table: values from valueColumn, text from displayColumn; nothing selected.</summary>
        public void SetData(DataTable table, string valueColumn, string displayColumn)
        {
            ItemsSource = table.DefaultView;
            SelectedValuePath = valueColumn;
            DisplayMemberPath = displayColumn;
            SelectedIndex = -1;
        }

        /// <summary>
        /// Selects the item whose value is <paramref name="value"/> and reports it as a choice
        /// (SelectionCommitted), so that what depends on the box follows it.
        /// </summary>
        public void SetSelectedValueOnValueChange(string value)
        {
            SelectedValue = SelectedValueIsInt ? (object)SwilConvert.ToInt64(value) : value;
            OnSelectionCommitted();
        }

        /// <summary>Runs after a subclass has loaded its items: a box with no item selected shows no text.</summary>
        public void AfterSetDropDown()
        {
            if (SelectedIndex < 0)
            {
                Text = "";
            }
        }

        public void SetProperties(Thickness margin, int width, int height, string name, int tabIndex, bool tabStop)
        {
            Margin = margin;
            Width = width;
            Height = height;
            Name = name;
            TabIndex = tabIndex;
            IsTabStop = tabStop;
        }

        /// <summary>
        /// Text typed by the user is the prefix of the items to load: the items are loaded, the
        /// typed text stays and the list opens. A text set by choosing an item loads nothing.
        /// </summary>
        private void OnTextTyped(object sender, TextChangedEventArgs e)
        {
            TextBox box = e.OriginalSource as TextBox;
            DataRowView chosen = SelectedItem as DataRowView;
            if (loadingByPrefix || box == null || !box.IsKeyboardFocused
                || (chosen != null && !string.IsNullOrEmpty(DisplayMemberPath) && SwilConvert.ToString(chosen[DisplayMemberPath]) == box.Text))
            {
                return;
            }
            loadingByPrefix = true;
            try
            {
                string prefix = box.Text;
                SetDropDown(prefix, PrefixRecordCount);
                box.Text = prefix;
                box.CaretIndex = prefix.Length;
                IsDropDownOpen = Items.Count > 0;
            }
            finally
            {
                loadingByPrefix = false;
            }
        }
    }
}
