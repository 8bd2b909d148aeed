/*
 * Builds a test screen entirely in code. A map fills the left column; on the right are a sample
 * DataGrid, an EntityGrid and a button placed in a deferred dispatcher call. The DataGrid is
 * filled with 504 generated items and uses two custom column types: one turns cells into buttons
 * that replace the grid's rows, the other shows read-only text. The button swaps the application's
 * root content for a fresh StartPage, which runs the whole build again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using CALTADEX;
using CALTADEX.GUI;
using CALTADEX.Storage;
using System.Windows.Data;
using CALTADEX.Maps;
using CALTADEX.Data;
using System.IO;

namespace CALTADEX.Client
{
	public class StartPage : UserControl
	{
		/// <summary>
		/// Created with the instance, so Prepare and InitData can configure it. TG and BT are
		/// assigned later in Prepare.
		/// </summary>
		DataGrid DGR = new DataGrid();
		Button BT;
		EntityGrid TG;

		void InitStorage()
		{
		}

		void Prepare()
		{
			InitStorage();

			Grid GR = new Grid();
			GR.ColumnDefinitions.Add(new ColumnDefinition());
			GR.ColumnDefinitions.Add(new ColumnDefinition());
			GR.RowDefinitions.Add(new RowDefinition());
			GR.RowDefinitions.Add(new RowDefinition());
			GR.RowDefinitions.Add(new RowDefinition());

			// The static default rendering service must be configured before the MapControl below
			// is created. Setting it here replaces it for every map created afterwards.
			MapControl.DefaultMapRenderingService = new MapRenderingService();

			OSMProvider op = new OSMProvider();
			op.ИнициализироватьКарты();

			MapControl.DefaultMapRenderingService.Service = op;

			MapControl map = new MapControl();
			map.VerticalAlignment = VerticalAlignment.Stretch;
			map.HorizontalAlignment = HorizontalAlignment.Stretch;
			GR.Children.Add(map);
			Grid.SetRow(map, 0);
			// The map spans rows 0 and 1 of the left column, and row 2 of that column stays empty.
			Grid.SetRowSpan(map, 2);
			Grid.SetColumn(map, 0);


			GridSplitter gs = new GridSplitter();
			GR.Children.Add(gs);
			Grid.SetRow(gs, 0);
			Grid.SetColumn(gs, 0);
			Grid.SetRowSpan(gs, 2);

			// The button is built after Prepare returns, on a later dispatcher pass. Until then,
			// row 2 of the right column is empty.
			Dispatcher.BeginInvoke(delegate () 
			{
				BT = new Button();
				BT.Content = "ddddd";
				BT.VerticalAlignment = VerticalAlignment.Stretch;
				BT.HorizontalAlignment = HorizontalAlignment.Stretch;
				BT.Click += new RoutedEventHandler(BT_Click);

				BT.Style = null;
				// If the resource is missing, the as cast yields null and the button keeps no
				// style.
				BT.Style = Application.Current.Resources["CommandButtonStyle"] as Style;

				GR.Children.Add(BT);

				Grid.SetRow(BT , 2);
				Grid.SetColumn(BT, 1);
			});



			TG = new EntityGrid();
			// Both columns bind through Ref, so every row item needs a Ref property for the cells
			// to show values.
			TG.Columns.Add( new DataGridTextColumn() { Binding = new Binding("Ref.PublicName"), Header = "Name" });
			TG.Columns.Add( new DataGridTextColumn() { Binding = new Binding("Ref.Mark.PublicName"), Header = "Марка" });

			GR.Children.Add(TG);
			Grid.SetRow(TG, 1);
			Grid.SetColumn(TG, 1);
			TG.CurrentFolder = new VehicleRef();


			DGR.VerticalAlignment = VerticalAlignment.Stretch;
			DGR.HorizontalAlignment = HorizontalAlignment.Stretch;
			// The bottom margin leaves space for GS, which sits at the bottom of the same cell.
			DGR.Margin = new Thickness(0, 0, 0, 10);
			GR.Children.Add(DGR);
			Grid.SetRow(DGR, 0);
			Grid.SetColumn(DGR, 1);


			GridSplitter GS = new GridSplitter();
			GS.HorizontalAlignment = HorizontalAlignment.Stretch;
			GS.VerticalAlignment = VerticalAlignment.Bottom;
			GR.Children.Add(GS);
			Grid.SetRow(GS, 0);
			Grid.SetColumn(GS, 1);

			InitData();

			Content = GR;

		}

		/// <summary>
		/// The nested value for the grid's "sub.val" column. The lowercase property names are what
		/// the binding paths use.
		/// </summary>
		public class SubItem
		{
			string Val;
			public string val { get { return Val; } set { Val = value; } }
		}
		
		public class Item
		{
			bool folder;
			public bool Folder { get { return folder; } set { folder = value; } }
			
			string name;
			public string Name { get { return name; } set { name = value; } }
			
			 object Sub;
			public object sub{ get { return Sub; } set { Sub = value; } }
			
			
		}

		/// <summary>
		/// Column whose cells are buttons showing the bound value; clicking one fills the grid that
		/// contains the button with 100 generated items. Editing is not supported.
		/// </summary>
		public class DataGridCustomColumn : DataGridBoundColumn
		{
			protected override object PrepareCellForEdit(System.Windows.FrameworkElement editingElement, System.Windows.RoutedEventArgs editingEventArgs)
			{
				return null;
			}

			protected override FrameworkElement GenerateElement(DataGridCell cell, Object dataItem)
			{
				Button bt = new Button();
				bt.Click += delegate (object Sender, System.Windows.RoutedEventArgs Args) {

					// The Tag is bound to the column itself, which is not a DataGrid, so the grid
					// is found among the button's visual parents.
					DataGrid dgr = bt.FindParentOfType<DataGrid>();

					List<Item> il = new List<Item>();
					for (int i = 0; i < 100; i++){

						// Names come from the button's bound Name. Example: clicking "itm5" gives
						// "itm5_itm0" through "itm5_itm99".
						il.Add(new Item() { Folder = false, Name = bt.Content + "_itm" + i.ToString() });
					}

					// This replaces the whole item source, so the original rows are gone until
					// InitData runs again.
					dgr.ItemsSource = il;
				};

				Binding b = new Binding();
				// Only Path and Source are copied from the column's Binding. Settings such as Mode
				// or Converter are not carried over to the cell.
				b.Path = Binding.Path;
				b.Source = Binding.Source;

				bt.SetBinding(ContentControl.ContentProperty, b);
				bt.SetBinding(Button.TagProperty, new Binding() { Path = new PropertyPath(""), Source = this });
				

				return bt; 
			}

			protected override FrameworkElement GenerateEditingElement(DataGridCell cell, Object dataItem)
			{
						return null;
			}
		}


		/// <summary>
		/// Read-only text column. Each cell gets a TextBlock bound with the column's Path and
		/// Source, and editing yields no element.
		/// </summary>
		public class DataGridCustomBoundColumn : DataGridBoundColumn
		{
			protected override object PrepareCellForEdit(System.Windows.FrameworkElement editingElement, System.Windows.RoutedEventArgs editingEventArgs)
			{
				return null;
			}

			protected override FrameworkElement GenerateElement(DataGridCell cell, Object dataItem)
			{
				TextBlock tb = new TextBlock();
				Binding b = new Binding();
				b.Path = Binding.Path;
				b.Source = Binding.Source;
				tb.SetBinding(TextBlock.TextProperty, b);

				return tb;
			}

			protected override FrameworkElement GenerateEditingElement(DataGridCell cell, Object dataItem)
			{
				return null;
			}
		}

		void BT_Click(object sender, RoutedEventArgs e)
		{
			// The swap is deferred so this handler finishes first. It assumes the application's
			// root visual is a Grid; every child is removed and a new StartPage is added,
			// rebuilding the map service too.
			Dispatcher.BeginInvoke(delegate () {
				var g = Application.Current.RootVisual as Grid;
				g.Children.Clear();
				g.Children.Add(new StartPage());

			});
		}

		void InitData()
		{


			List<Item> gl = new List<Item>();
			gl.Add(new Item() { Folder = true, Name = "GR1" });
			gl.Add(new Item() { Folder = true, Name = "GR2" });
			gl.Add(new Item() { Folder = true, Name = "ITM1" });
			gl.Add(new Item() { Folder = true, Name = "ITM2" });

			// Indices 0–3 are the folders, so "itm0" is at index 4.
			for (int i = 0; i < 500; i++)
			{
				// Folder items leave sub null, so their "val" cell shows nothing.
				gl.Add(new Item() { Folder = false, Name = "itm" + i.ToString(), sub = new SubItem() {val = "val" + i.ToString() } });
			}

			// Must be off before columns are added, so only the four defined columns appear.
			DGR.AutoGenerateColumns = false;

			DGR.Columns.Add(new DataGridCustomColumn()  { Binding = new Binding("Name"), Header = "CUSTOM" });
			DGR.Columns.Add(new DataGridTextColumn() { Binding = new Binding("Folder"), Header = "Folder" });
			DGR.Columns.Add(new DataGridTextColumn() { Binding = new Binding("Name"), Header = "Name" });
			DGR.Columns.Add(new DataGridCustomBoundColumn() { Binding = new Binding("sub.val"), Header = "val" });
			DGR.LoadingRow += new EventHandler<DataGridRowEventArgs>(DGR_LoadingRow);
			DGR.ItemsSource = gl;
			DGR.RowDetailsVisibilityMode = DataGridRowDetailsVisibilityMode.VisibleWhenSelected;
			// Index 200 is "itm196" because of the four folder items before it. With
			// VisibleWhenSelected, its row details open at start.
			DGR.SelectedItem = gl[200];
			DGR.UpdateLayout();

			DGR.Dispatcher.BeginInvoke(delegate (){
			});
			
		}

		void DGR_LoadingRow(object sender, DataGridRowEventArgs e)
		{

		}

		public StartPage()
		{
			Prepare();
		}

		System.Threading.Thread TestTR; 

	}

}
