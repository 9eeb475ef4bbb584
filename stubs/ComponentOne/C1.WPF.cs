// Stand-in for the combo box of the ComponentOne WPF controls (namespace C1.WPF), which no package
// registry here serves. Called members only. C1ComboBox is WPF's ComboBox with the events
// IsDropDownOpenChanged and SelectionCommitted, a drop-down width of its own, and a SelectedValue
// that selects nothing for a value that converts to no item's value.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace C1.WPF
{
    /// <summary>Event data of a property change of a C1 control (the value type is T).</summary>
    public class PropertyChangedEventArgs<T> : EventArgs
    {
    }

    /// <summary>
    /// WPF's ComboBox that raises SelectionCommitted when the user commits a choice: by closing
    /// the drop-down on another item, or by changing the item from the keyboard while it is
    /// closed. Changes made by code while the combo box has no keyboard focus commit nothing.
    /// </summary>
    public class C1ComboBox : ComboBox
    {
        private object committedValue;
        private double dropDownWidth = double.NaN;

        public event EventHandler<PropertyChangedEventArgs<bool>> IsDropDownOpenChanged;

        public event EventHandler<PropertyChangedEventArgs<object>> SelectionCommitted;

        /// <summary>The width of the drop-down list (at least the width of the combo box).</summary>
        public double DropDownWidth
        {
            get { return dropDownWidth; }
            set
            {
                dropDownWidth = value;
                ApplyDropDownWidth();
            }
        }

        /// <summary>
        /// The value of the selected item. A value is first converted to the type of the items'
        /// values; one that converts to none (such as "" for whole numbers) selects nothing.
        /// </summary>
        public new object SelectedValue
        {
            get { return base.SelectedValue; }
            set { base.SelectedValue = ItemValue(value); }
        }

        private object ItemValue(object value)
        {
            foreach (object item in Items)
            {
                object itemValue = string.IsNullOrEmpty(SelectedValuePath) ? item : TypeDescriptor.GetProperties(item).Find(SelectedValuePath, true)?.GetValue(item);
                if (value != null && itemValue != null && !(itemValue is DBNull) && value.GetType() != itemValue.GetType())
                {
                    TypeConverter converter = TypeDescriptor.GetConverter(itemValue.GetType());
                    return converter.IsValid(value) ? converter.ConvertFrom(null, CultureInfo.InvariantCulture, value) : null;
                }
            }
            return value;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ApplyDropDownWidth();
        }

        protected override void OnDropDownOpened(EventArgs e)
        {
            base.OnDropDownOpened(e);
            IsDropDownOpenChanged?.Invoke(this, new PropertyChangedEventArgs<bool>());
            // Taken after the handlers, which may reload the items when the list opens.
            committedValue = SelectedValue;
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);
            IsDropDownOpenChanged?.Invoke(this, new PropertyChangedEventArgs<bool>());
            Commit();
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (IsDropDownOpen)
            {
                return;
            }
            if (IsKeyboardFocusWithin)
            {
                Commit();
            }
            else
            {
                committedValue = SelectedValue;
            }
        }

        private void Commit()
        {
            if (!Equals(SelectedValue, committedValue))
            {
                OnSelectionCommitted();
            }
        }

        /// <summary>Takes the selected value as committed and raises SelectionCommitted.</summary>
        protected void OnSelectionCommitted()
        {
            committedValue = SelectedValue;
            SelectionCommitted?.Invoke(this, new PropertyChangedEventArgs<object>());
        }

        private void ApplyDropDownWidth()
        {
            Popup popup = GetTemplateChild("PART_Popup") as Popup;
            FrameworkElement list = popup == null ? null : popup.Child as FrameworkElement;
            if (list != null)
            {
                list.Width = dropDownWidth;
            }
        }
    }
}
