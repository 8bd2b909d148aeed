/*
 * A read-only DataGrid column draws each cell as an entity icon followed by a name. Both parts are
 * bound by appending a property name to the path of the column's own Binding, with the same
 * Source. Editing is turned off: the constructor marks the column read-only, and the editing hooks
 * return null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CALTADEX;
using CALTADEX.GUI;
using System.Windows.Data;
using CALTADEX.Data;

namespace CALTADEX.Storage
{
    public class EntityGridHierarchyColumn : DataGridBoundColumn
    {
        public EntityGridHierarchyColumn()
        {
            // Read-only because GenerateEditingElement and PrepareCellForEdit return null and
            // provide no editor.
            this.IsReadOnly = true;
        }
        protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            return null;
        }
        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            Grid Grid = new Grid()
            {
                VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                Background = new SolidColorBrush(Colors.Transparent)
            };
            // Both columns and the single row are auto-sized, so the icon and the text take only
            // the space their content needs.
            Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) });
            Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) });
            Grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0, GridUnitType.Auto) });

            EntityImage Image = new EntityImage() { Margin = new Thickness(5, 0, 0, 0) };
            // For a column bound to "Parent", this binds "Parent.IsFolder". When the column
            // binding has no Source, the cell's DataContext, the row item, is used.
            Image.SetBinding(IsFolder.PropIsFolder, new System.Windows.Data.Binding(Binding.Path.Path + ".IsFolder") { Source = Binding.Source });
            Grid.Children.Add(Image);
            Grid.SetRow(Image, 0);
            Grid.SetColumn(Image, 0);

            TextBlock Text = new TextBlock() { VerticalAlignment = System.Windows.VerticalAlignment.Center, Margin = new Thickness(0, 5, 5, 5) };
            // The same path rule gives "Parent.PublicName" for the cell text.
            Text.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding(Binding.Path.Path + ".PublicName") { Source = Binding.Source });
            Grid.Children.Add(Text);
            Grid.SetRow(Text, 0);
            Grid.SetColumn(Text, 1);
       
            return Grid;
        }
        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            return null;
        }
    }
}
