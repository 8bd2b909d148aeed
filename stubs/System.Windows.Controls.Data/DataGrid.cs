// Stands in for Silverlight's DataGrid and DataGridTemplateColumn (System.Windows.Controls.Data), on WPF's: the grid raises
// LoadingRow once the row's cells exist (WPF raises it before) and shows no new-item row; a template column's cell content is
// its template's root, in which the template's names are found (WPF gives a presenter whose FindName finds none of them).
using System.Windows.Media;

namespace System.Windows.Controls.Sdk
{
    public class DataGrid : System.Windows.Controls.DataGrid
    {
        public DataGrid()
        {
            CanUserAddRows = false;
        }

        protected override void OnLoadingRow(DataGridRowEventArgs e)
        {
            if (e.Row.IsLoaded)
            {
                base.OnLoadingRow(e);
                return;
            }
            RoutedEventHandler loaded = null;
            loaded = (sender, args) =>
            {
                e.Row.Loaded -= loaded;
                base.OnLoadingRow(e);
            };
            e.Row.Loaded += loaded;
        }
    }

    public class DataGridTemplateColumn : System.Windows.Controls.DataGridTemplateColumn
    {
        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            var root = CellTemplate == null ? null : CellTemplate.LoadContent() as FrameworkElement;
            if (root == null)
                return base.GenerateElement(cell, dataItem);
            var names = new NameScope();
            NameScope.SetNameScope(root, names);
            Register(root, names);
            return root;
        }

        private static void Register(DependencyObject element, NameScope names)
        {
            var named = element as FrameworkElement;
            if (named != null && !string.IsNullOrEmpty(named.Name) && names.FindName(named.Name) == null)
                names.RegisterName(named.Name, named);
            foreach (object child in LogicalTreeHelper.GetChildren(element))
                if (child is DependencyObject)
                    Register((DependencyObject)child, names);
        }
    }
}
