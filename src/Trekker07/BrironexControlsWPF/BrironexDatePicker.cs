using System;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.DateTimeEditors;

namespace BrironexControlsWPF
{
    /// <summary>
    /// The program's date picker: a C1DatePicker that starts on today's date. Unless AllowNull is
    /// set, it always holds a date: clearing it brings back the date it had.
    /// </summary>
    public class BrironexDatePicker : C1DatePicker
    {
        public BrironexDatePicker()
        {
            SelectedDate = DateTime.Today;
        }

        public BrironexDatePicker(int left, int top, int width, int height, string name, int tabIndex, bool tabStop) : this()
        {
            Margin = new Thickness(left, top, 0, 0);
            Width = width;
            Height = height;
            Name = name;
            TabIndex = tabIndex;
            IsTabStop = tabStop;
        }

        /// <summary>Whether the picker may hold no date.</summary>
        public bool AllowNull { get; set; }

        protected override void OnSelectedDateChanged(SelectionChangedEventArgs e)
        {
            if (SelectedDate == null && !AllowNull && e.RemovedItems.Count > 0)
            {
                SetCurrentValue(SelectedDateProperty, e.RemovedItems[0]);
                return;
            }
            base.OnSelectedDateChanged(e);
        }
    }
}
