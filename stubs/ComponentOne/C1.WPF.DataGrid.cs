// Stand-in for the ComponentOne WPF data grid (namespace C1.WPF.DataGrid), which no package
// registry here serves. Called members only. C1DataGrid is WPF's DataGrid; each C1 column owns the
// WPF column that shows it (its properties are those of that column), Columns lists the grid's WPF
// columns through their C1 columns, and rows and cells are looked up by index in the grid's items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using WpfBoundColumn = System.Windows.Controls.DataGridBoundColumn;
using WpfCell = System.Windows.Controls.DataGridCell;
using WpfCheckBoxColumn = System.Windows.Controls.DataGridCheckBoxColumn;
using WpfColumn = System.Windows.Controls.DataGridColumn;
using WpfDataGrid = System.Windows.Controls.DataGrid;
using WpfLength = System.Windows.Controls.DataGridLength;
using WpfRow = System.Windows.Controls.DataGridRow;
using WpfRowEventArgs = System.Windows.Controls.DataGridRowEventArgs;
using WpfTextColumn = System.Windows.Controls.DataGridTextColumn;

namespace C1.WPF.DataGrid
{
    /// <summary>
    /// WPF's DataGrid with C1 columns, rows and cells. Columns it generates itself (for data
    /// columns that no column of Columns shows yet) become C1 columns too.
    /// </summary>
    public class C1DataGrid : WpfDataGrid
    {
        static C1DataGrid()
        {
            EventManager.RegisterClassHandler(typeof(WpfCell), LoadedEvent, new RoutedEventHandler(OnCellLoaded));
        }

        public C1DataGrid()
        {
            Columns = new DataGridColumnCollection(this);
            Rows = new DataGridRowCollection(this);
        }

        /// <summary>Raised when a column header is clicked to sort; Cancel stops the sort.</summary>
        public event EventHandler<DataGridSortChangingEventArgs> SortChanging;

        /// <summary>Raised when the visual of a row is loaded.</summary>
        public event EventHandler<DataGridRowEventArgs> LoadedRowPresenter;

        /// <summary>Raised when the visual of a cell is loaded.</summary>
        public event EventHandler<DataGridCellEventArgs> LoadedCellPresenter;

        public new DataGridColumnCollection Columns { get; }

        public DataGridRowCollection Rows { get; }

        /// <summary>The row of the current item; null when there is none.</summary>
        public DataGridRow CurrentRow
        {
            get
            {
                int index = CurrentItem == null ? -1 : Items.IndexOf(CurrentItem);
                return index < 0 ? null : new DataGridRow(this, index, null);
            }
        }

        /// <summary>The current column; null when there is none.</summary>
        public new DataGridColumn CurrentColumn
        {
            get { return DataGridColumn.OwnerOf(base.CurrentColumn); }
        }

        /// <summary>The current cell; null when there is no current row or column.</summary>
        public new DataGridCell CurrentCell
        {
            get
            {
                DataGridRow row = CurrentRow;
                DataGridColumn column = CurrentColumn;
                return row == null || column == null ? null : new DataGridCell(row, column, null);
            }
        }

        public DataGridCell this[DataGridRow row, DataGridColumn column]
        {
            get { return new DataGridCell(row, column, null); }
        }

        public DataGridCell this[int row, int column]
        {
            get { return new DataGridCell(Rows[row], Columns[column], null); }
        }

        internal ObservableCollection<WpfColumn> WpfColumns
        {
            get { return base.Columns; }
        }

        /// <summary>Makes the cell current (scrolled into view) and puts it in edit mode.</summary>
        public bool BeginEdit(int row, int column)
        {
            object item = Items[row];
            WpfColumn wpfColumn = Columns[column].Column;
            ScrollIntoView(item, wpfColumn);
            UpdateLayout();
            base.CurrentCell = new DataGridCellInfo(item, wpfColumn);
            return BeginEdit();
        }

        public void ScrollIntoView(int row, int column)
        {
            ScrollIntoView(Items[row], Columns[column].Column);
        }

        protected override void OnAutoGeneratingColumn(DataGridAutoGeneratingColumnEventArgs e)
        {
            base.OnAutoGeneratingColumn(e);
            if (e.Cancel)
            {
                return;
            }
            foreach (DataGridColumn existing in Columns)
            {
                if (string.Equals(existing.Name, e.PropertyName, StringComparison.OrdinalIgnoreCase))
                {
                    e.Cancel = true;
                    return;
                }
            }
            Type type = Nullable.GetUnderlyingType(e.PropertyType) ?? e.PropertyType;
            DataGridColumn column = type == typeof(bool) ? new DataGridCheckBoxColumn()
                : type == typeof(DateTime) ? new DataGridDateTimeColumn()
                : (DataGridColumn)new DataGridTextColumn();
            WpfBoundColumn generated = e.Column as WpfBoundColumn;
            column.Name = e.PropertyName;
            column.Header = e.Column.Header;
            column.Binding = generated != null && generated.Binding is Binding ? DataGridColumn.Copy((Binding)generated.Binding) : new Binding(e.PropertyName);
            column.IsReadOnly = e.Column.IsReadOnly;
            column.SortMemberPath = e.Column.SortMemberPath;
            e.Column = column.Column;
        }

        /// <summary>
        /// Raises SortChanging with the clicked column; a cancelled sort is not done.
        /// </summary>
        protected override void OnSorting(DataGridSortingEventArgs eventArgs)
        {
            DataGridSortChangingEventArgs args = new DataGridSortChangingEventArgs { Column = DataGridColumn.OwnerOf(eventArgs.Column) };
            SortChanging?.Invoke(this, args);
            if (args.Cancel)
            {
                eventArgs.Handled = true;
                return;
            }
            base.OnSorting(eventArgs);
        }

        protected override void OnLoadingRow(WpfRowEventArgs e)
        {
            base.OnLoadingRow(e);
            LoadedRowPresenter?.Invoke(this, new DataGridRowEventArgs(new DataGridRow(this, e.Row.GetIndex(), e.Row)));
        }

        private static void OnCellLoaded(object sender, RoutedEventArgs e)
        {
            WpfCell cell = (WpfCell)sender;
            WpfRow row = WpfRow.GetRowContainingElement(cell);
            C1DataGrid grid = row == null ? null : ItemsControl.ItemsControlFromItemContainer(row) as C1DataGrid;
            DataGridColumn column = DataGridColumn.OwnerOf(cell.Column);
            if (grid != null && column != null && grid.LoadedCellPresenter != null)
            {
                grid.LoadedCellPresenter(grid, new DataGridCellEventArgs(new DataGridCell(new DataGridRow(grid, row.GetIndex(), row), column, cell)));
            }
        }
    }

    /// <summary>The columns of a C1DataGrid, in the order of its WPF columns.</summary>
    public class DataGridColumnCollection : IEnumerable<DataGridColumn>
    {
        private readonly C1DataGrid grid;

        internal DataGridColumnCollection(C1DataGrid grid)
        {
            this.grid = grid;
        }

        public int Count
        {
            get { return grid.WpfColumns.Count; }
        }

        public DataGridColumn this[int index]
        {
            get { return DataGridColumn.OwnerOf(grid.WpfColumns[index]); }
        }

        /// <summary>The column with this Name; null when there is none.</summary>
        public DataGridColumn this[string name]
        {
            get
            {
                foreach (DataGridColumn column in this)
                {
                    if (column.Name == name)
                    {
                        return column;
                    }
                }
                return null;
            }
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }

        public void Add(DataGridColumn column)
        {
            grid.WpfColumns.Add(column.Column);
        }

        public void Clear()
        {
            grid.WpfColumns.Clear();
        }

        public int IndexOf(DataGridColumn column)
        {
            return column == null ? -1 : grid.WpfColumns.IndexOf(column.Column);
        }

        public IEnumerator<DataGridColumn> GetEnumerator()
        {
            foreach (WpfColumn wpfColumn in grid.WpfColumns)
            {
                DataGridColumn column = DataGridColumn.OwnerOf(wpfColumn);
                if (column != null)
                {
                    yield return column;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The data rows of a C1DataGrid (the new-item row of WPF left out).</summary>
    public class DataGridRowCollection
    {
        private readonly C1DataGrid grid;

        internal DataGridRowCollection(C1DataGrid grid)
        {
            this.grid = grid;
        }

        public int Count
        {
            get
            {
                int count = grid.Items.Count;
                return count > 0 && grid.Items[count - 1] == CollectionView.NewItemPlaceholder ? count - 1 : count;
            }
        }

        public DataGridRow this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(index));
                }
                return new DataGridRow(grid, index, null);
            }
        }
    }

    /// <summary>A row of a C1DataGrid: its index in the grid's items.</summary>
    public class DataGridRow
    {
        private readonly WpfRow presenter;

        internal DataGridRow(C1DataGrid grid, int index, WpfRow presenter)
        {
            Grid = grid;
            Index = index;
            this.presenter = presenter;
        }

        internal C1DataGrid Grid { get; }

        public int Index { get; }

        /// <summary>The bound item (a DataRowView).</summary>
        public object DataItem
        {
            get { return Grid.Items[Index]; }
        }

        /// <summary>The WPF row that shows this row; null while the row is not realized.</summary>
        public WpfRow Presenter
        {
            get { return presenter ?? Grid.ItemContainerGenerator.ContainerFromIndex(Index) as WpfRow; }
        }

        public double ActualHeight
        {
            get
            {
                WpfRow row = Presenter;
                if (row != null)
                {
                    return row.ActualHeight;
                }
                return double.IsNaN(Grid.RowHeight) ? Grid.MinRowHeight : Grid.RowHeight;
            }
        }
    }

    /// <summary>A cell of a C1DataGrid: a row and a column.</summary>
    public class DataGridCell
    {
        private readonly WpfCell presenter;

        internal DataGridCell(DataGridRow row, DataGridColumn column, WpfCell presenter)
        {
            Row = row;
            Column = column;
            this.presenter = presenter;
        }

        public DataGridRow Row { get; }

        public DataGridColumn Column { get; }

        /// <summary>The value the column's binding reads from the row's item.</summary>
        public object Value
        {
            get { return Column.GetValue(Row.DataItem); }
        }

        /// <summary>The WPF cell that shows this cell; null while the row is not realized.</summary>
        public WpfCell Presenter
        {
            get
            {
                if (presenter != null)
                {
                    return presenter;
                }
                WpfRow row = Row.Presenter;
                FrameworkElement content = row == null ? null : Column.Column.GetCellContent(row);
                return content == null ? null : content.Parent as WpfCell;
            }
        }

        public bool IsEditable
        {
            get { return !Column.IsReadOnly && !Row.Grid.IsReadOnly; }
        }

        public bool IsEditing
        {
            get
            {
                WpfCell cell = Presenter;
                return cell != null && cell.IsEditing;
            }
        }
    }

    /// <summary>
    /// A column of a C1DataGrid. It owns the WPF column that shows it; Binding is kept as set (it
    /// may still be changed after the grid has used it) and the WPF column gets a copy of it.
    /// </summary>
    public abstract class DataGridColumn : DependencyObject
    {
        private static readonly DependencyProperty OwnerProperty = DependencyProperty.RegisterAttached("Owner", typeof(DataGridColumn), typeof(DataGridColumn));

        private Binding binding;
        private Binding applied;
        private bool checkPending;
        private bool isSelectable = true;
        private VerticalAlignment verticalAlignment = VerticalAlignment.Stretch;

        internal DataGridColumn(WpfColumn column)
        {
            Column = column;
            column.SetValue(OwnerProperty, this);
        }

        /// <summary>The WPF column that shows this column.</summary>
        internal WpfColumn Column { get; }

        /// <summary>The column name (the data column name).</summary>
        public string Name { get; set; }

        public object Header
        {
            get { return Column.Header; }
            set { Column.Header = value; }
        }

        public Visibility Visibility
        {
            get { return Column.Visibility; }
            set { Column.Visibility = value; }
        }

        public int DisplayIndex
        {
            get { return Column.DisplayIndex; }
            set { Column.DisplayIndex = value; }
        }

        public DataGridLength Width
        {
            get { return new DataGridLength(Column.Width); }
            set { Column.Width = value.Length; }
        }

        public double ActualWidth
        {
            get { return Column.ActualWidth; }
        }

        public bool IsReadOnly
        {
            get { return Column.IsReadOnly; }
            set { Column.IsReadOnly = value; }
        }

        /// <summary>False when the column is read-only (set so, or by a one-way binding).</summary>
        public bool IsEditable
        {
            get { return !Column.IsReadOnly; }
        }

        /// <summary>Whether the column's cells can take the focus.</summary>
        public bool IsSelectable
        {
            get { return isSelectable; }
            set
            {
                isSelectable = value;
                ApplyCellStyle();
            }
        }

        /// <summary>A value kept for the caller (a form ID).</summary>
        public object Tag { get; set; }

        /// <summary>The vertical alignment of the column's cells in their rows.</summary>
        public VerticalAlignment VerticalAlignment
        {
            get { return verticalAlignment; }
            set
            {
                verticalAlignment = value;
                ApplyCellStyle();
            }
        }

        /// <summary>The property the column filters on (WPF's grid has no column filter).</summary>
        public string FilterMemberPath { get; set; }

        public string SortMemberPath
        {
            get { return Column.SortMemberPath; }
            set { Column.SortMemberPath = value; }
        }

        /// <summary>
        /// The binding of the column's cells to the item. Changes made to it (e.g. its Mode) reach
        /// the grid once the current dispatcher work is done.
        /// </summary>
        public Binding Binding
        {
            get
            {
                if (binding != null && !checkPending)
                {
                    checkPending = true;
                    Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
                    {
                        checkPending = false;
                        ApplyBindingIfChanged();
                    }));
                }
                return binding;
            }
            set
            {
                binding = value;
                ApplyBindingIfChanged();
            }
        }

        /// <summary>The text of this column's cell in <paramref name="row"/>.</summary>
        public virtual string GetCellText(DataGridRow row)
        {
            return Convert.ToString(GetValue(row.DataItem), CultureInfo.CurrentCulture);
        }

        internal object GetValue(object item)
        {
            if (item == null || binding == null || binding.Path == null)
            {
                return null;
            }
            PropertyDescriptor property = TypeDescriptor.GetProperties(item).Find(binding.Path.Path, true);
            return property == null ? null : property.GetValue(item);
        }

        /// <summary>Gives the WPF column (a copy of) the binding.</summary>
        internal abstract void ApplyBinding(Binding copy);

        internal static DataGridColumn OwnerOf(WpfColumn column)
        {
            return column == null ? null : (DataGridColumn)column.GetValue(OwnerProperty);
        }

        internal static Binding Copy(Binding source)
        {
            return new Binding
            {
                Path = source.Path,
                Mode = source.Mode,
                UpdateSourceTrigger = source.UpdateSourceTrigger,
                Converter = source.Converter,
                ConverterParameter = source.ConverterParameter,
                StringFormat = source.StringFormat
            };
        }

        private void ApplyBindingIfChanged()
        {
            if (binding == null ? applied == null
                : applied != null && binding.Path == applied.Path && binding.Mode == applied.Mode && binding.UpdateSourceTrigger == applied.UpdateSourceTrigger
                    && binding.Converter == applied.Converter && Equals(binding.ConverterParameter, applied.ConverterParameter) && binding.StringFormat == applied.StringFormat)
            {
                return;
            }
            applied = binding == null ? null : Copy(binding);
            ApplyBinding(applied == null ? null : Copy(applied));
        }

        private void ApplyCellStyle()
        {
            Style style = new Style(typeof(WpfCell));
            if (!isSelectable)
            {
                style.Setters.Add(new Setter(UIElement.FocusableProperty, false));
                style.Setters.Add(new Setter(Control.IsTabStopProperty, false));
            }
            if (verticalAlignment != VerticalAlignment.Stretch)
            {
                style.Setters.Add(new Setter(FrameworkElement.VerticalAlignmentProperty, verticalAlignment));
            }
            Column.CellStyle = style.Setters.Count == 0 ? null : style;
        }
    }

    /// <summary>A text column, shown by WPF's DataGridTextColumn.</summary>
    public class DataGridTextColumn : DataGridColumn
    {
        public DataGridTextColumn() : base(new WpfTextColumn())
        {
        }

        internal override void ApplyBinding(Binding copy)
        {
            ((WpfTextColumn)Column).Binding = copy;
        }
    }

    /// <summary>A check-box column, shown by WPF's DataGridCheckBoxColumn.</summary>
    public class DataGridCheckBoxColumn : DataGridColumn
    {
        public DataGridCheckBoxColumn() : base(new WpfCheckBoxColumn())
        {
        }

        internal override void ApplyBinding(Binding copy)
        {
            ((WpfCheckBoxColumn)Column).Binding = copy;
        }
    }

    /// <summary>
    /// A date column, shown by a WPF template column: the date as text in Format, edited with a
    /// DatePicker.
    /// </summary>
    public class DataGridDateTimeColumn : DataGridColumn
    {
        private Binding cellBinding;
        private string format = "";

        public DataGridDateTimeColumn() : base(new DataGridTemplateColumn())
        {
        }

        /// <summary>The date format (as for DateTime.ToString) of the shown dates.</summary>
        public string Format
        {
            get { return format; }
            set
            {
                format = value ?? "";
                BuildTemplates();
            }
        }

        public override string GetCellText(DataGridRow row)
        {
            object value = GetValue(row.DataItem);
            return value is DateTime && format.Length > 0 ? ((DateTime)value).ToString(format, CultureInfo.CurrentCulture) : base.GetCellText(row);
        }

        internal override void ApplyBinding(Binding copy)
        {
            cellBinding = copy;
            BuildTemplates();
        }

        private void BuildTemplates()
        {
            DataGridTemplateColumn column = (DataGridTemplateColumn)Column;
            if (cellBinding == null)
            {
                column.CellTemplate = null;
                column.CellEditingTemplate = null;
                return;
            }
            Binding textBinding = Copy(cellBinding);
            textBinding.Mode = BindingMode.OneWay;
            if (format.Length > 0)
            {
                textBinding.StringFormat = format;
            }
            FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, textBinding);
            column.CellTemplate = new DataTemplate { VisualTree = text };
            FrameworkElementFactory picker = new FrameworkElementFactory(typeof(DatePicker));
            picker.SetBinding(DatePicker.SelectedDateProperty, Copy(cellBinding));
            column.CellEditingTemplate = new DataTemplate { VisualTree = picker };
            if (string.IsNullOrEmpty(column.SortMemberPath) && cellBinding.Path != null)
            {
                column.SortMemberPath = cellBinding.Path.Path;
            }
        }
    }

    /// <summary>A column width: WPF's DataGridLength.</summary>
    public struct DataGridLength
    {
        internal DataGridLength(WpfLength length)
        {
            Length = length;
        }

        internal WpfLength Length { get; }

        /// <summary>The width as text, e.g. "80", "Auto" or "*", as DataGridLengthTypeConverter reads it.</summary>
        public override string ToString()
        {
            return Length.ToString();
        }
    }

    /// <summary>Converts a width text (e.g. "80") into a DataGridLength, through WPF's converter.</summary>
    public class DataGridLengthTypeConverter : TypeConverter
    {
        private readonly DataGridLengthConverter converter = new DataGridLengthConverter();

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return converter.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return new DataGridLength((WpfLength)converter.ConvertFrom(context, culture, value));
        }
    }

    /// <summary>Event data of LoadedRowPresenter.</summary>
    public class DataGridRowEventArgs : EventArgs
    {
        internal DataGridRowEventArgs(DataGridRow row)
        {
            Row = row;
        }

        public DataGridRow Row { get; }
    }

    /// <summary>Event data of LoadedCellPresenter.</summary>
    public class DataGridCellEventArgs : EventArgs
    {
        internal DataGridCellEventArgs(DataGridCell cell)
        {
            Cell = cell;
        }

        public DataGridCell Cell { get; }
    }

    /// <summary>Event data of SortChanging.</summary>
    public class DataGridSortChangingEventArgs : EventArgs
    {
        /// <summary>True stops the sort.</summary>
        public bool Cancel { get; set; }

        /// <summary>The column to sort by.</summary>
        public DataGridColumn Column { get; set; }
    }
}
