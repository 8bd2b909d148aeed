/*
 * Test page that builds its whole layout in code. Prepare lays out a three-row, two-column Grid
 * with a map, a splitter, a demo DataGrid, an EntityGrid and a command button, then assigns it as
 * the page Content. InitData fills the DataGrid with sample Item rows, using two custom column
 * types that render each cell through their own elements. The command button swaps the
 * application's root visual for StartPage, and Button_Click sends a sample address lookup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using CALTADEX.GUI;
using System.Collections.Generic;
using System.Windows.Data;
using CALTADEX.Storage;
using CALTADEX.Data;
using System.Threading;
using CALTADEX.Geocoder;
using CALTADEX.Maps;
namespace CALTADEX.Client {
  public partial class TestPage : Page {
    /// <summary>
    /// Holder for the value shown in the "val" column, which reaches it through the path "sub.val".
    /// </summary>
    public class SubItem {
      string _val;
      public string val { get { return _val; } set { _val=value; } }
    }
    /// <summary>
    /// Row model for the demo grid. sub is typed object, so "sub.val" is resolved at runtime on
    /// whatever SubItem is stored there. The four folder rows leave sub null, so their val cell has
    /// no value.
    /// </summary>
    public class Item {
      bool _Folder;
      string _Name;
      object _sub;
      public bool Folder { get { return _Folder; } set { _Folder=value; } }
      public string Name { get { return _Name; } set { _Name=value; } }
      public object sub { get { return _sub; } set { _sub=value; } }
    }

    /// <summary>
    /// Read-only column that renders each cell as a Button. Both editing hooks return null, so this
    /// column supplies no editor.
    /// </summary>
    public class DataGridCustomColumn : DataGridBoundColumn {
      protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs) {
        return null;
      }
      protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem) {
        var b = new Button();
        // Clicking a cell button replaces the ItemsSource of the enclosing DataGrid with 100 new
        // leaf items named from the button's content. For example, content "itm5" gives
        // "itm5_itm0" through "itm5_itm99".
        b.Click+=delegate(object Sender, RoutedEventArgs Args) {
          var grid = b.FindParentOfType<DataGrid>();
          var itms = new List<Item>();
          for (int i = 0; i < 100; i++) {
            itms.Add(new Item() { Folder = false, Name = b.Content + "_itm"+i.ToString() });
          }
          grid.ItemsSource = itms;
        };
        // Each cell gets a fresh Binding that copies the column's path and source. When the source
        // is unset, the path resolves against the row's data context.
        var bd = new Binding();
        bd.Path=Binding.Path;
        bd.Source=Binding.Source;
        b.SetBinding(Button.ContentProperty, bd);
        // An empty path with Source set to the column binds the button's Tag to the column object
        // itself.
        b.SetBinding(Button.TagProperty, new Binding() { Path = new System.Windows.PropertyPath(""), Source = this });
        return b;
      }
      protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem) {
        return null;
      }
    }
    /// <summary>
    /// Same pattern as DataGridCustomColumn, but it shows the bound value as plain text in a
    /// TextBlock.
    /// </summary>
    public class DataGridCustomBoundColumn : DataGridBoundColumn {
      protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs) {
        return null;
      }
      protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem) {
        var b = new TextBlock();
        var bd = new Binding();
        bd.Path=Binding.Path;
        bd.Source=Binding.Source;
        b.SetBinding(TextBlock.TextProperty, bd);
        return b;
      }
      protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem) {
        return null;
      }
    }

    Button BT;
    EntityGrid TG;
    Thread TestTR;
    /// <summary>
    /// Created with the page so that Prepare and InitData can configure it before it is placed in
    /// the layout.
    /// </summary>
    DataGrid DGR=new DataGrid ();

    public TestPage() {
      InitializeComponent();
      var s = new System.Text.StringBuilder();
      s.AppendLine(global::Client.App.Current.Host.Source.Host);
      s.AppendLine(global::Client.App.Current.Host.Source.Port.ToString());
    }

    protected override void OnNavigatedTo(NavigationEventArgs e) {

    }

    void InitStorage() {

    }

    /// <summary>
    /// Column 0 holds the map across rows 0 and 1, with a splitter in the same cells. Column 1
    /// holds DGR in row 0, TG in row 1 and the button in row 2. Content is assigned last, after all
    /// children are added.
    /// </summary>
    void Prepare() {
      InitStorage();
      var GR=new Grid();
      GR.ColumnDefinitions.Add(new ColumnDefinition());
      GR.ColumnDefinitions.Add(new ColumnDefinition());
      GR.RowDefinitions.Add(new RowDefinition());
      GR.RowDefinitions.Add(new RowDefinition());
      GR.RowDefinitions.Add(new RowDefinition());
      var m = new MapControl();
      m.VerticalAlignment=System.Windows.VerticalAlignment.Stretch;
      m.HorizontalAlignment=System.Windows.HorizontalAlignment.Stretch;
      GR.Children.Add(m);
      Grid.SetRow(m,0);
      Grid.SetRowSpan(m,2);
      Grid.SetColumn(m,0);
      var spl1g=new GridSplitter();
      GR.Children.Add(spl1g);
      Grid.SetRow(spl1g,0);
      Grid.SetColumn(spl1g,0);
      Grid.SetRowSpan(spl1g,2);

      // The button is built in a later dispatcher pass. Its style is cleared and then taken from
      // the "CommandButtonStyle" application resource; if that resource is missing or is not a
      // Style, the cast yields null.
      Dispatcher.BeginInvoke(delegate() {
        BT=new Button();
        BT.Content="ddddd";
        BT.VerticalAlignment=System.Windows.VerticalAlignment.Stretch;
        BT.HorizontalAlignment=System.Windows.HorizontalAlignment.Stretch;
        BT.Click+=BT_Click;
        BT.Style=null;
        BT.Style=Application.Current.Resources["CommandButtonStyle"] as Style;
        GR.Children.Add(BT);
        Grid.SetRow(BT,2);
        Grid.SetColumn(BT,1);
      });
      TG=new EntityGrid();
      TG.Columns.Add(new DataGridTextColumn() { Header = "Name", Binding = new Binding("Ref.PublicName") });
      TG.Columns.Add(new DataGridTextColumn() { Header = "Марка", Binding = new Binding("Ref.Mark.PublicName") });
      GR.Children.Add(TG);
      Grid.SetRow(TG,1);
      Grid.SetColumn(TG,1);
      TG.CurrentFolder=new VehicleRef();
      DGR.VerticalAlignment=System.Windows.VerticalAlignment.Stretch;
      DGR.HorizontalAlignment=System.Windows.HorizontalAlignment.Stretch;
      // The 10-pixel bottom margin leaves room for the bottom-aligned splitter that shares row 0,
      // column 1.
      DGR.Margin=new Thickness(0,0,0,10);
      GR.Children.Add(DGR);
      Grid.SetRow(DGR,0);
      Grid.SetColumn(DGR,1);
      var spl=new GridSplitter();
      spl.HorizontalAlignment=System.Windows.HorizontalAlignment.Stretch;
      spl.VerticalAlignment=System.Windows.VerticalAlignment.Bottom;
      GR.Children.Add(spl);
      Grid.SetRow(spl,0);
      Grid.SetColumn(spl,1);

      InitData();
      Content=GR;
    }

    private void BT_Click(object sender, RoutedEventArgs e) {
      Dispatcher.BeginInvoke(delegate() {
        // Assumes the root visual is a Grid. All of its children are replaced by a new StartPage.
        Grid s=Application.Current.RootVisual as Grid;
        s.Children.Clear();
        s.Children.Add(new StartPage());
      });
    }

    /// <summary>
    /// Builds 504 rows: four folder rows, then itm0 to itm499 with val0 to val499. items[200] is
    /// therefore the leaf "itm196", and its details show because details are visible only for the
    /// selected row.
    /// </summary>
    void InitData() {
      var items = new List<Item>();
      items.Add(new Item { Folder = true, Name = "GR1" });
      items.Add(new Item { Folder = true, Name = "GR2" });
      items.Add(new Item { Folder = true, Name = "ITM1" });
      items.Add(new Item { Folder = true, Name = "ITM2" });

      for (int i = 0; i < 500; i++) {
        items.Add(new Item { Folder = false, Name = "itm" + i.ToString(), sub = new SubItem() { val = "val" + i.ToString() } });
      }

      // Column generation is switched off before ItemsSource is set, so only the four declared
      // columns appear.
      DGR.AutoGenerateColumns=false;
      DGR.Columns.Add(new DataGridCustomColumn() { Header = "CUSTOM", Binding = new Binding("Name") });
      DGR.Columns.Add(new DataGridTextColumn() { Header = "Folder", Binding = new Binding("Folder") });
      DGR.Columns.Add(new DataGridTextColumn() { Header = "Name", Binding = new Binding("Name") });
      DGR.Columns.Add(new DataGridCustomBoundColumn() { Header = "val", Binding = new Binding("sub.val") });
      DGR.LoadingRow+=DGR_LoadingRow;
      DGR.ItemsSource=items;
      DGR.RowDetailsVisibilityMode=DataGridRowDetailsVisibilityMode.VisibleWhenSelected;
      DGR.SelectedItem=items[200];
      DGR.UpdateLayout();
      DGR.Dispatcher.BeginInvoke(() => {
      });
    }

    private void DGR_LoadingRow(object sender, DataGridRowEventArgs e) {
    }

    /// <summary>
    /// Sends a fixed address query to the geocoder; the reply and any exception go to an empty
    /// callback.
    /// </summary>
    private void Button_Click(object sender, RoutedEventArgs e) {
      var FA=new FindAddressRequest();
      FA.AddressToFind.City="Санкт-Петербург";
      FA.AddressToFind.Street="Примерная";
      FA.AddressToFind.House="1";
      FA.Send((Response, Exception) => {
      });
    }
  }
}
