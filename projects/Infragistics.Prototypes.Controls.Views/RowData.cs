using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    /// <summary>
    /// The view side of a grid row, an item of <see cref="CustomXamGrid.Items"/>: GridBindings' RowContent and
    /// HeaderRowContent keep it in step with its <see cref="GridRow"/> model and fill <see cref="Cells"/> with
    /// <see cref="CellData"/>. The grid's columns (keys "[columnId]") read the cell values through the indexer.
    /// </summary>
    public class RowData : INotifyPropertyChanged
    {
        private GridRow _model;
        private double _opacity = 1.0;
        private Visibility _visibility;
        private double _rowHeight;

        public RowData()
        {
            this.Cells = new ObservableCollection<object>();
            this.Cells.CollectionChanged += OnCellsChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public GridRow Model
        {
            get { return _model; }
            set { _model = value; OnPropertyChanged("Model"); }
        }

        public double Opacity
        {
            get { return _opacity; }
            set { _opacity = value; OnPropertyChanged("Opacity"); }
        }

        public Visibility Visibility
        {
            get { return _visibility; }
            set { _visibility = value; OnPropertyChanged("Visibility"); }
        }

        public double RowHeight
        {
            get { return _rowHeight; }
            set { _rowHeight = value; OnPropertyChanged("RowHeight"); }
        }

        /// <summary>
        /// The row's cells (<see cref="CellData"/>), in column order.
        /// </summary>
        public ObservableCollection<object> Cells { get; private set; }

        /// <summary>
        /// The value of the cell of the given column id; null when the row has no such cell, where setting does nothing.
        /// </summary>
        public object this[string columnId]
        {
            get
            {
                var cell = GetCell(columnId);
                return cell == null ? null : cell.Value;
            }
            set
            {
                var cell = GetCell(columnId);
                if (cell != null)
                    cell.Value = value;
            }
        }

        private CellData GetCell(string columnId)
        {
            return this.Cells.OfType<CellData>().FirstOrDefault(c => c.ColumnId == columnId);
        }

        private void OnCellsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (var cell in e.OldItems.OfType<CellData>())
                    cell.PropertyChanged -= OnCellPropertyChanged;
            if (e.NewItems != null)
                foreach (var cell in e.NewItems.OfType<CellData>())
                    cell.PropertyChanged += OnCellPropertyChanged;
            OnPropertyChanged("Item[]");
        }

        private void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value" || e.PropertyName == "Model")
                OnPropertyChanged("Item[]");
        }

        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
