// Stand-in for the date picker of the ComponentOne WPF controls (namespace
// C1.WPF.DateTimeEditors), which no package registry here serves. Called members only.
// C1DatePicker is WPF's DatePicker (calendar drop-down, SelectedDate) whose text shows and reads
// the date in a format of its own (CustomFormat).
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace C1.WPF.DateTimeEditors
{
    /// <summary>How a C1DatePicker shows its date.</summary>
    public enum C1DatePickerFormat
    {
        /// <summary>The long date pattern of the culture.</summary>
        Long,

        /// <summary>The short date pattern of the culture.</summary>
        Short,

        /// <summary>The picker's CustomFormat.</summary>
        Custom
    }

    /// <summary>
    /// WPF's DatePicker with its own text box in place of the template's (which WPF parses with
    /// the culture's patterns only): the box shows SelectedDate in the chosen format and typed
    /// text is parsed in that format when the user presses Enter or leaves the box, or when
    /// FinalizeEditing is called.
    /// </summary>
    public class C1DatePicker : DatePicker
    {
        private TextBox textBox;
        private C1DatePickerFormat selectedDateFormat = C1DatePickerFormat.Short;
        private string customFormat = "";

        static C1DatePicker()
        {
            EventManager.RegisterClassHandler(typeof(C1DatePicker), GotFocusEvent, new RoutedEventHandler(OnPickerGotFocus));
        }

        /// <summary>Raised after SelectedDate has changed.</summary>
        public new event SelectionChangedEventHandler SelectedDateChanged;

        public new C1DatePickerFormat SelectedDateFormat
        {
            get { return selectedDateFormat; }
            set
            {
                selectedDateFormat = value;
                base.SelectedDateFormat = value == C1DatePickerFormat.Long ? DatePickerFormat.Long : DatePickerFormat.Short;
                ShowDate();
            }
        }

        /// <summary>The date format (as for DateTime.ToString) used when SelectedDateFormat is Custom.</summary>
        public string CustomFormat
        {
            get { return customFormat; }
            set
            {
                customFormat = value ?? "";
                ShowDate();
            }
        }

        /// <summary>
        /// Commits the typed text into SelectedDate: empty text clears it, text that does not
        /// parse in the format is replaced by the date that stays.
        /// </summary>
        public void FinalizeEditing()
        {
            if (textBox == null)
            {
                return;
            }
            string text = textBox.Text.Trim();
            DateTime date;
            if (text.Length == 0)
            {
                SetCurrentValue(SelectedDateProperty, null);
            }
            else if (UsesCustomFormat
                ? DateTime.TryParseExact(text, customFormat, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out date)
                : DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out date))
            {
                SetCurrentValue(SelectedDateProperty, date);
            }
            ShowDate();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            textBox = null;
            TextBox templateBox = GetTemplateChild("PART_TextBox") as TextBox;
            Panel panel = templateBox == null ? null : VisualTreeHelper.GetParent(templateBox) as Panel;
            if (panel == null)
            {
                return;
            }
            textBox = new TextBox
            {
                HorizontalContentAlignment = templateBox.HorizontalContentAlignment,
                VerticalContentAlignment = templateBox.VerticalContentAlignment,
                Padding = templateBox.Padding
            };
            Grid.SetRow(textBox, Grid.GetRow(templateBox));
            Grid.SetColumn(textBox, Grid.GetColumn(templateBox));
            Grid.SetRowSpan(textBox, Grid.GetRowSpan(templateBox));
            Grid.SetColumnSpan(textBox, Grid.GetColumnSpan(templateBox));
            textBox.KeyDown += (sender, e) =>
            {
                if (e.Key == Key.Enter)
                {
                    FinalizeEditing();
                    e.Handled = true;
                }
            };
            textBox.LostKeyboardFocus += (sender, e) => FinalizeEditing();
            templateBox.Visibility = Visibility.Collapsed;
            panel.Children.Add(textBox);
            ShowDate();
        }

        protected override void OnSelectedDateChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectedDateChanged(e);
            ShowDate();
            SelectedDateChanged?.Invoke(this, e);
        }

        private bool UsesCustomFormat
        {
            get { return selectedDateFormat == C1DatePickerFormat.Custom && customFormat.Length > 0; }
        }

        private void ShowDate()
        {
            if (textBox == null)
            {
                return;
            }
            if (SelectedDate == null)
            {
                textBox.Text = "";
            }
            else if (UsesCustomFormat)
            {
                textBox.Text = SelectedDate.Value.ToString(customFormat, CultureInfo.CurrentCulture);
            }
            else
            {
                textBox.Text = SelectedDate.Value.ToString(selectedDateFormat == C1DatePickerFormat.Long ? "D" : "d", CultureInfo.CurrentCulture);
            }
        }

        /// <summary>Focus given to the picker goes on to its text box.</summary>
        private static void OnPickerGotFocus(object sender, RoutedEventArgs e)
        {
            C1DatePicker picker = (C1DatePicker)sender;
            if (e.OriginalSource == picker && picker.textBox != null && !picker.textBox.IsKeyboardFocusWithin)
            {
                picker.textBox.Focus();
                e.Handled = true;
            }
        }
    }
}
