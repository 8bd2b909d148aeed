/*
 * Read-only DataGrid column that shows each cell's bound value as text in a TextBlock, formatted
 * with a .NET format string. GenerateElement copies the column's Format and HorizontalAlignment
 * onto a new TextBlock and binds the column's Binding to the Value property on it. Value's change
 * callback then writes the formatted text. No editing element or edit state is ever produced.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;

namespace CALTADEX.GUI
{
    public class DataGridFormattedColumn : DataGridBoundColumn
    {

        public DataGridFormattedColumn()
        {
            // Forced read-only because the column supplies no editing element and no edit state.
            this.IsReadOnly = true;
        }

        protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            return null;
        }

        #region Cell element light-up

        /// <summary>
        /// Gets or sets the horizontal alignment of the content area.
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            // Read only in GenerateElement, so a change affects only cells generated afterwards.
            get { return _HorizontalAlignment; }
            set { _HorizontalAlignment = value; }
        }
        private HorizontalAlignment _HorizontalAlignment;

        #endregion Cell element light-up

        #region Cell element format and decorate

        /// <summary>
        /// Gets or sets the format string.
        /// </summary>
        public string Format
        {
            get { return _Format; }
            set { _Format = value; }
        }
        private string _Format;

        #endregion Cell element format and decorate
        /// <summary>
        /// Prepares a TextBlock element that displays the bound value using the column's format.
        /// </summary>
        /// <param name="cell">Owning cell.</param>
        /// <param name="dataItem">The data item.</param>
        /// <returns></returns>
        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            TextBlock presenter = new TextBlock{
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment,
                Margin = new Thickness(4, 0, 4, 0)
            };
            // Format is stored on the TextBlock before the binding is attached so the Value
            // callback can read it; FormatProperty has no callback, so a later Format change
            // leaves existing text as it is.
            presenter.SetValue(FormatProperty, Format);

            presenter.SetBinding(ValueProperty, this.Binding);

            return presenter;
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            return null;
        }

        #region Control and Property Specific Property: ValueProperty

        /// <summary>
        /// Registered with TextBlock as owner and set on the generated presenter; the callback
        /// turns each new bound value into Text.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(TextBlock),
            new PropertyMetadata(null, (DependencyObject Obj, DependencyPropertyChangedEventArgs Args) =>
            {
                TextBlock MyControl = (TextBlock)Obj;
                if (Args.NewValue == null)
                {
                    MyControl.Text = null;
                }
                else
                {
                    // Only double, int and string values are shown; a value of any other type
                    // leaves Text unchanged.
                    if (Args.NewValue is double)
                    {
                        // For example, a Format of "N2" turns 1234.5 into "1,234.50" under an
                        // en-US culture; a null Format gives the default formatting.
                        MyControl.Text = ((double)Args.NewValue).ToString((string)MyControl.GetValue(FormatProperty));
                    }
                    else if (Args.NewValue is int)
                    {
                        MyControl.Text = ((int)Args.NewValue).ToString((string)MyControl.GetValue(FormatProperty));
                    }
                    else if (Args.NewValue is string)
                    {
                        MyControl.Text = ((string)Args.NewValue).ToString();
                    }
                }
            }));

        #endregion
        #region Control and Property Specific Property: FormatProperty

        public static readonly DependencyProperty FormatProperty =
            DependencyProperty.Register("Format", typeof(string), typeof(TextBlock),
            new PropertyMetadata(null, null));

        #endregion

    }
}
