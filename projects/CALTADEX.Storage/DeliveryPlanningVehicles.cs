/*
 * Shows vehicles in a read-only grid above a one-button command bar whose button builds a delivery
 * route from the selected vehicle and the SelectedDeliveryOrders list through
 * DeliveryPlanner.CreateDeliveryRoute. Hosts feed data in through dependency properties: assigning
 * Vehicles rebinds the grid, and assigning SelectedDeliveryOrders turns the button on or off. The
 * command bar is built only when Loaded fires, so CreateRouteButton stays null until then, and
 * every state update checks for that.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
//---------------------------------------------------------------------
using CALTADEX.Data;
using CALTADEX.GUI;
//---------------------------------------------------------------------
namespace CALTADEX .Storage
{
public class DeliveryPlanningVehicles : UserControl
{
	private Grid LayoutGrid;
	private DataGrid ContentGrid;

	private StackPanel Commands;
	private Button CreateRouteButton;
	/// <summary>
	/// Builds an image-plus-text button, adds it to the command bar and returns it. Text may be a
	/// Binding, which keeps the label live, or any other object, shown once through ToString. If
	/// the resource is missing or is not a Style, "as" gives null and the button keeps its default
	/// look.
	/// </summary>
	private Button AddCommand(ImageSource Img, object Text, Action Act)
	{
		StackPanel cs;
		TextBlock t;
		Button res;

		cs = new StackPanel { Orientation = Orientation.Horizontal };
		cs.Children.Add(new Image { Source = Img });
		t = new TextBlock();
		cs.Children.Add(t);
		if (Text is Binding) t.SetBinding(TextBlock.TextProperty, (Binding)(Text));
		else t.Text = Text.ToString();
		res = new Button { Content = cs, Style = Application.Current.Resources["CommandButtonStyle"] as Style };
		res.Click += delegate(object S, RoutedEventArgs A) { Act(); };
		Commands.Children.Add(res);
		return res;
	}

	private void MakeCommands()
	{
		// Loaded can fire again when the control re-enters the visual tree, so clearing first
		// stops the bar collecting duplicate buttons.
		Commands.Children.Clear();
		CreateRouteButton = AddCommand(Application.Current.Resources["AddEntity"] as ImageSource, new Binding("CreateRouteText") { Source = this }, () =>
		{
			// Clicking with no vehicle row selected does nothing. The cast holds because
			// ItemsSource is the List<VehicleRef> held in Vehicles.
			if (ContentGrid.SelectedItem == null) return;
			DeliveryPlanner.CreateDeliveryRoute((VehicleRef)ContentGrid.SelectedItem, SelectedDeliveryOrders);
		});
		// State follows the current order selection; UpdateSelectedDeliveryOrders enables it only
		// when at least one order is selected.
		UpdateSelectedDeliveryOrders();
	}

	public DeliveryPlanningVehicles()
	{
		LayoutGrid = new Grid();
		ContentGrid = new DataGrid();

		Commands = new StackPanel { Orientation = Orientation.Horizontal };

		this.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
		this.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
		LayoutGrid.ColumnDefinitions.Add(new ColumnDefinition());
		// Row 0 holds the command bar, row 2 is a fixed 4-pixel gap, and row 3 takes all remaining
		// height for the grid.
		LayoutGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) });
		LayoutGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) });
		LayoutGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(4, GridUnitType.Pixel) });
		LayoutGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });

		LayoutGrid.Children.Add(Commands);
		Grid.SetRow(Commands, 0); Grid.SetColumn(Commands, 0);

		ContentGrid.AutoGenerateColumns = false;
		ContentGrid.IsReadOnly = true;
		LayoutGrid.Children.Add(ContentGrid);
		Grid.SetRow(ContentGrid, 3); Grid.SetColumn(ContentGrid, 0);

		Content = LayoutGrid;

		//-------------------------------------------------------------------------
		ContentGrid.LoadingRow += delegate(object Sender, DataGridRowEventArgs Args)
		{
			// Rows can be recycled, so the handler is attached on load and detached again on
			// unload. Delegates built from the same method on the same instance compare equal, so
			// -= removes exactly the one added. Cells without generated content yield null and are
			// skipped.
			foreach (DataGridColumn C in ContentGrid.Columns)
			{
				FrameworkElement E = C.GetCellContent(Args.Row);
				if (E == null) continue;
				E.MouseLeftButtonDown += (MouseButtonEventHandler)Row_MouseLeftButtonDown;
			}
		};
		ContentGrid.UnloadingRow += delegate(object Sender, DataGridRowEventArgs Args)
		{
			foreach (DataGridColumn C in ContentGrid.Columns)
			{
				FrameworkElement E = C.GetCellContent(Args.Row);
				if (E == null) continue;
				E.MouseLeftButtonDown -= (MouseButtonEventHandler)Row_MouseLeftButtonDown;
			}
		};
		//-------------------------------------------------------------------------
		ContentGrid.Columns.Add(new DataGridTextColumn
		{
			Binding = new System.Windows.Data.Binding("PublicName"),
			Width = new System.Windows.Controls.DataGridLength(1, System.Windows.Controls.DataGridLengthUnitType.Star),
			Header = "Транспорт"
		});
		ContentGrid.Columns.Add(new DataGridFormattedColumn
		{
			Binding = new System.Windows.Data.Binding("LoadCapacity"),
			Format = "N1",
			HorizontalAlignment = HorizontalAlignment.Right,
			Header = "Вес"
		});
		ContentGrid.Columns.Add(new DataGridFormattedColumn
		{
			Binding = new System.Windows.Data.Binding("BodyVolume"),
			Format = "N4",
			HorizontalAlignment = HorizontalAlignment.Right,
			Header = "Объем"
		});

		// The button is created here rather than in the constructor.
		this.Loaded += delegate(object Sender, RoutedEventArgs Args){ MakeCommands(); };
		// Re-runs the enable check whenever this control's own enabled state flips.
		this.IsEnabledChanged += delegate(object Sender, DependencyPropertyChangedEventArgs Args){ UpdateSelectedDeliveryOrders(); };

		CreateRouteText = "Создать рейс";
		// This runs after ContentGrid exists, so the change callback can safely set ItemsSource.
		// Adding items to the same list later fires no callback, because only a new list reference
		// counts as a change.
		Vehicles = new List<VehicleRef>();
	}

	//----------------------------------------------
	void Row_MouseLeftButtonDown(object Sender, MouseButtonEventArgs Args)
	{
	}
	//-----------------------------------------------
	public string CreateRouteText { get; set; }
	//----------------------------------------------
	public static readonly DependencyProperty DeliveryPlannerProperty =
								DependencyProperty.Register("DeliveryPlanner", typeof(DeliveryPlanner), typeof(DeliveryPlanningVehicles),
									new PropertyMetadata(null, (Sender, Args) =>
									{
										DeliveryPlanningVehicles View = (DeliveryPlanningVehicles)Sender;
										View.UpdateDeliveryPlanner();
									}));

	public DeliveryPlanner DeliveryPlanner
	{
		get { return GetValue(DeliveryPlannerProperty) as DeliveryPlanner; }
		set { SetValue(DeliveryPlannerProperty, value); }
	}

	private void UpdateDeliveryPlanner()
	{
	}
	//-----------------------------------------------


	public static readonly DependencyProperty VehiclesProperty =
								DependencyProperty.Register("Vehicles", typeof(List<VehicleRef>), typeof(DeliveryPlanningVehicles),
									new PropertyMetadata(null, (Sender, Args) =>
									{
										DeliveryPlanningVehicles View = (DeliveryPlanningVehicles)Sender;
										View.UpdateVehicles();
									}));

	public List<VehicleRef> Vehicles
	{
		get { return (List<VehicleRef>)GetValue(VehiclesProperty); }
		set { SetValue(VehiclesProperty, value); }
	}

	private void UpdateVehicles()
	{
		// The grid reads the list directly. A List raises no change events, so rows added
		// afterwards appear only after a fresh list is assigned.
		ContentGrid.ItemsSource = Vehicles;
	}
	//-----------------------------------------------


	public static readonly DependencyProperty SelectedDeliveryOrdersProperty =
								DependencyProperty.Register("SelectedDeliveryOrders", typeof(List<DeliveryOrderExRef>), typeof(DeliveryPlanningVehicles),
								new PropertyMetadata(null, (Sender, Args) =>
								{
									DeliveryPlanningVehicles View = (DeliveryPlanningVehicles)Sender;
									View.UpdateSelectedDeliveryOrders();
								}));

	public List<DeliveryOrderExRef> SelectedDeliveryOrders
	{
		get { return (List<DeliveryOrderExRef>)GetValue(SelectedDeliveryOrdersProperty); }
		set { SetValue(SelectedDeliveryOrdersProperty, value); }
	}

	private void UpdateSelectedDeliveryOrders()
	{
		// The button exists only after Loaded has run MakeCommands, so order changes arriving
		// before that are ignored here; MakeCommands then applies the current selection.
		if (CreateRouteButton == null) return;
		if (SelectedDeliveryOrders == null)
		{
			CreateRouteButton.IsEnabled = false; return;
		}
		// The button is enabled only with a non-empty list; for example, 0 orders disables it and
		// 3 enables it. As with Vehicles, editing the same list instance does not re-run this
		// check.
		CreateRouteButton.IsEnabled = SelectedDeliveryOrders.Count > 0;
	}
}
}
