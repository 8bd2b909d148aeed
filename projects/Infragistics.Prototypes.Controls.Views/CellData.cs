using System.ComponentModel;
using System.Windows;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    /// <summary>
    /// The view side of a grid cell: GridBindings' CellContent and HeaderCellContent keep it in step with its
    /// <see cref="GridCell"/> model, and its <see cref="RowData"/> shows its value in the grid's column.
    /// </summary>
    public class CellData : INotifyPropertyChanged
    {
        private GridCell _model;
        private double _opacity = 1.0;
        private Visibility _visibility;
        private object _value;

        public event PropertyChangedEventHandler PropertyChanged;

        public GridCell Model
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

        public object Value
        {
            get { return _value; }
            set { _value = value; OnPropertyChanged("Value"); }
        }

        /// <summary>
        /// The id of the cell's column, which the grid column's key "[id]" names.
        /// </summary>
        public string ColumnId
        {
            get { return _model == null ? null : _model.ColumnId; }
        }

        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
