/*
 * Builds a test layout in code. The map sits on the left, and a demo data grid, a vehicle entity
 * grid and an arrow button are stacked on the right. The map rendering service is given an OSM
 * provider before the map control is created. InitData fills the demo grid with 504 in-memory
 * items and custom columns. In the name column, each name becomes a button that replaces the
 * grid's rows with 100 generated items. Only InitializeComponent runs in the constructor; Prepare
 * builds the layout and sets it as Content.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Navigation;
using CALTADEX.Data;
using CALTADEX.GUI;
using CALTADEX.Maps;
using CALTADEX.Storage;

namespace CALTADEX.Client
{
    public partial class MainPage : UserControl
    {
        private Button BT;
        private EntityGrid TG;
        /// <summary>
        /// This grid is created with the page, then laid out by Prepare and filled by InitData.
        /// </summary>
        private DataGrid DGR = new DataGrid();

        public MainPage()
        {
            InitializeComponent();
        }

        private void Prepare()
        {
            InitStorage();
            // The grid has two columns and three rows. The map spans rows 0–1 of column 0. The
            // demo grid, the entity grid and the button fill rows 0, 1 and 2 of column 1, which
            // leaves column 0 of row 2 empty.
            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());

            // The default service is set on the MapControl type, so it is shared. It is configured
            // here before the map below is created.
            MapControl.DefaultMapRenderingService = new MapRenderingService();
            OSMProvider provider = new OSMProvider();
            provider.ИнициализироватьКарты();
            MapControl.DefaultMapRenderingService.Service = provider;

            MapControl map = new MapControl();
            map.VerticalAlignment = VerticalAlignment.Stretch;
            map.HorizontalAlignment = HorizontalAlignment.Stretch;
            grid.Children.Add(map);
            Grid.SetRow(map, 0);
            Grid.SetRowSpan(map, 2);
            Grid.SetColumn(map, 0);

            GridSplitter mapSplitter = new GridSplitter();
            grid.Children.Add(mapSplitter);
            Grid.SetRow(mapSplitter, 0);
            Grid.SetColumn(mapSplitter, 0);
            Grid.SetRowSpan(mapSplitter, 2);

            BT = new Button();
            BT.Content = "ddddd";
            BT.VerticalAlignment = VerticalAlignment.Stretch;
            BT.HorizontalAlignment = HorizontalAlignment.Stretch;
            BT.Click += BT_Click;
            // The style and content are replaced from application resources, so the "ddddd" text
            // never shows. A missing style resource leaves Style null.
            BT.Style = null;
            BT.Style = Application.Current.Resources["CommandButtonStyle"] as Style;
            BT.Content = Application.Current.Resources["LeftArrow"];
            grid.Children.Add(BT);
            Grid.SetRow(BT, 2);
            Grid.SetColumn(BT, 1);

            TG = new EntityGrid();
            TG.Columns.Add(new DataGridTextColumn { Binding = new Binding("Ref.PublicName"), Header = "Name" });
            TG.Columns.Add(new DataGridTextColumn { Binding = new Binding("Ref.Mark.PublicName"), Header = "Марка" });
            grid.Children.Add(TG);
            Grid.SetRow(TG, 1);
            Grid.SetColumn(TG, 1);
            TG.CurrentFolder = new VehicleRef();

            DGR.VerticalAlignment = VerticalAlignment.Stretch;
            DGR.HorizontalAlignment = HorizontalAlignment.Stretch;
            // The 10-pixel bottom margin leaves room for the splitter that sits at the bottom of
            // this same cell.
            DGR.Margin = new Thickness(0, 0, 0, 10);
            grid.Children.Add(DGR);
            Grid.SetRow(DGR, 0);
            Grid.SetColumn(DGR, 1);

            GridSplitter gridSplitter = new GridSplitter();
            gridSplitter.HorizontalAlignment = HorizontalAlignment.Stretch;
            gridSplitter.VerticalAlignment = VerticalAlignment.Bottom;
            grid.Children.Add(gridSplitter);
            Grid.SetRow(gridSplitter, 0);
            Grid.SetColumn(gridSplitter, 1);

            // Items are loaded before the layout becomes the page content.
            InitData();
            Content = grid;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void InitStorage()
        {
        }

        private void BT_Click(object sender, RoutedEventArgs e)
        {
        }

        private void InitData()
        {
            // All four leading items are folders, including ITM1 and ITM2. The loop adds itm0 to
            // itm499 at indices 4 to 503, so items[200] below is "itm196".
            List<Item> items = new List<Item>();
            items.Add(new Item { Folder = true, Name = "GR1" });
            items.Add(new Item { Folder = true, Name = "GR2" });
            items.Add(new Item { Folder = true, Name = "ITM1" });
            items.Add(new Item { Folder = true, Name = "ITM2" });
            for (int i = 0; i < 500; i++)
            {
                items.Add(new Item { Folder = false, Name = "itm" + i.ToString(), sub = new SubItem { val = "val" + i.ToString() } });
            }

            // Columns are defined by hand, so Name appears twice: once as buttons and once as
            // plain text.
            DGR.AutoGenerateColumns = false;
            DGR.Columns.Add(new DataGridCustomColumn { Binding = new Binding("Name"), Header = "CUSTOM" });
            DGR.Columns.Add(new DataGridTextColumn { Binding = new Binding("Folder"), Header = "Folder" });
            DGR.Columns.Add(new DataGridTextColumn { Binding = new Binding("Name"), Header = "Name" });
            // The path reaches val on the SubItem held in sub. Folder items have no sub, so their
            // val cell shows nothing.
            DGR.Columns.Add(new DataGridCustomBoundColumn { Binding = new Binding("sub.val"), Header = "val" });
            DGR.LoadingRow += DGR_LoadingRow;
            DGR.ItemsSource = items;
            DGR.RowDetailsVisibilityMode = DataGridRowDetailsVisibilityMode.Visible;
            DGR.SelectedItem = items[200];
            DGR.UpdateLayout();
        }

        private void DGR_LoadingRow(object sender, DataGridRowEventArgs e)
        {
        }

        private void _Frame2_Navigated(object sender, NavigationEventArgs e)
        {
        }

        private void MainFrame_Navigated(object sender, NavigationEventArgs e)
        {
        }

        public class SubItem
        {
            public string val { get; set; }
        }

        public class Item
        {
            public bool Folder { get; set; }

            public string Name { get; set; }

            /// <summary>
            /// This is typed as object. Bindings still resolve val on the runtime SubItem.
            /// </summary>
            public object sub { get; set; }
        }

        public class DataGridCustomColumn : DataGridBoundColumn
        {
            /// <summary>
            /// This column cannot be edited: both editing hooks return null.
            /// </summary>
            protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
            {
                return null;
            }

            protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
            {
                // A click replaces the owning grid's rows with 100 new items named from the
                // button's content. For example, "itm3" gives "itm3_itm0" to "itm3_itm99", with no
                // sub. Those rows render with this column again, so another click nests the names,
                // as in "itm3_itm0_itm5".
                Button button = new Button();
                button.Click += (sender, args) =>
                {
                    DataGrid grid = button.FindParentOfType<DataGrid>();
                    List<Item> items = new List<Item>();
                    for (int i = 0; i < 100; i++)
                    {
                        items.Add(new Item { Folder = false, Name = string.Concat(button.Content, "_itm", i.ToString()) });
                    }
                    grid.ItemsSource = items;
                };
                // A new Binding copies the column's path and source. When no source is set, it
                // resolves against the cell's row item.
                Binding contentBinding = new Binding();
                contentBinding.Path = Binding.Path;
                contentBinding.Source = Binding.Source;
                button.SetBinding(ContentControl.ContentProperty, contentBinding);
                // An empty path on Source this binds each button's Tag to the column object
                // itself.
                button.SetBinding(FrameworkElement.TagProperty, new Binding { Path = new PropertyPath(""), Source = this });
                return button;
            }

            protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
            {
                return null;
            }
        }

        public class DataGridCustomBoundColumn : DataGridBoundColumn
        {
            protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
            {
                return null;
            }

            /// <summary>
            /// This gives a read-only text cell that uses the same copied binding as the button
            /// column.
            /// </summary>
            protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
            {
                TextBlock textBlock = new TextBlock();
                Binding textBinding = new Binding();
                textBinding.Path = Binding.Path;
                textBinding.Source = Binding.Source;
                textBlock.SetBinding(TextBlock.TextProperty, textBinding);
                return textBlock;
            }

            protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
            {
                return null;
            }
        }
    }
}
