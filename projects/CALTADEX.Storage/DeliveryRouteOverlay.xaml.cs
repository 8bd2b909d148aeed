#if NETFX_CORE
using Windows.UI.Xaml;
using System;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Media;
#else
using System.Windows;
using System;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media;
#endif

namespace CALTADEX.Storage
{
	public partial class DeliveryRouteOverlay : UserControl
	{
        public static readonly DependencyProperty TagEditorProperty = DependencyProperty.Register
             ( "TagEditor", typeof(object), typeof(DeliveryRouteOverlay), new PropertyMetadata(null,
               (Object, Args) => {  DeliveryRouteOverlay self = (DeliveryRouteOverlay)Object;  self.UpdateEditor();  } ) );
        public object TagEditor
        { get { return GetValue(TagEditorProperty); }  set { SetValue(TagEditorProperty, value); } }

        public DeliveryRouteEditor Editor
        { get { return GetValue(TagEditorProperty) as DeliveryRouteEditor; } set { SetValue(TagEditorProperty, value); } }

        private double BasicHeight = 0;
        private bool IsHeightChanged = false;

        void UpdateEditor()
        {
            if (Editor == null)
            {
                RouteDataGrid.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<CALTADEX.Data.PlannedRoutePoint>();
                RouteTotalsGrid.DataContext = null;
                this.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                RouteDataGrid.ItemsSource = Editor.PlannedRoute;
                RouteTotalsGrid.DataContext = Editor.DR.Ref;
                this.Visibility = System.Windows.Visibility.Visible;
            }
        }

        public static readonly DependencyProperty DeliveryPlannerProperty = DependencyProperty.Register
             ( "DeliveryPlanner", typeof(DeliveryPlanner), typeof(DeliveryRouteOverlay), new PropertyMetadata(null,
               (Object, Args) => {  DeliveryRouteOverlay self = (DeliveryRouteOverlay)Object;  self.UpdateDeliveryPlanner();  } ) );
        public DeliveryPlanner DeliveryPlanner
        { get { return GetValue(DeliveryPlannerProperty) as DeliveryPlanner; }  set { SetValue(DeliveryPlannerProperty, value); } }

        void UpdateDeliveryPlanner()
        {
        }

        public static readonly DependencyProperty SelectedDeliveryOrdersProperty = DependencyProperty.Register
             ( "SelectedDeliveryOrders", typeof(System.Collections.Generic.List<CALTADEX.Data.DeliveryOrderExRef>), typeof(DeliveryRouteOverlay), new PropertyMetadata(null,
               (Object, Args) => {  DeliveryRouteOverlay self = (DeliveryRouteOverlay)Object;  self.UpdateSelectedDeliveryOrders();  } ) );
        public System.Collections.Generic.List<CALTADEX.Data.DeliveryOrderExRef> SelectedDeliveryOrders
        { get { return (System.Collections.Generic.List<CALTADEX.Data.DeliveryOrderExRef>)GetValue(SelectedDeliveryOrdersProperty); }  set { SetValue(SelectedDeliveryOrdersProperty, value); } }

        void UpdateSelectedDeliveryOrders()
        {
        }

        public DeliveryRouteOverlay()
		{
			InitializeComponent();
            Visibility = System.Windows.Visibility.Collapsed;
            Loaded += (Sender, Args) => BasicHeight = Height;
		}

        private void HyperlinkButton_Click(object sender, RoutedEventArgs e)
        {
            var x = CALTADEX.GUI.DependencyObjectHelper.FindParentOfType<DataGridCell>(sender as DependencyObject);
            var y = CALTADEX.GUI.DependencyObjectHelper.GetChildren<TextBlock>(x, "Address");
            y.Visibility = System.Windows.Visibility.Visible;
        }

        private void LayoutRoot_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Storyboard sb = new Storyboard();

            DoubleAnimation da = new DoubleAnimation();
            da.From = LayoutRoot.ActualHeight;
            da.To = BasicHeight * 2;
            da.By = 10;
            da.Duration = new Duration(TimeSpan.FromSeconds(0.25));
            Storyboard.SetTarget(da, this );
            Storyboard.SetTargetProperty(da, new PropertyPath("Height") );
            sb.Children.Add(da);

            // Don't forget to call Begin!
            sb.Begin();

            IsHeightChanged = true;
        }

        private void LayoutRoot_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if ( !IsHeightChanged ) return;

            Storyboard sb = new Storyboard();

            DoubleAnimation da = new DoubleAnimation();
            da.From = LayoutRoot.ActualHeight;
            da.To = BasicHeight;
            da.By = -10;
            da.Duration = new Duration(TimeSpan.FromSeconds(0.25));
            Storyboard.SetTarget(da, this);
            Storyboard.SetTargetProperty(da, new PropertyPath("Height"));
            sb.Children.Add(da);

            // Don't forget to call Begin!
            sb.Begin();

            IsHeightChanged = false;
        }

        private void DeleteRouteButton_Click(object sender, RoutedEventArgs e)
        {
            DeliveryPlanner.DeleteDeliveryRoute(Editor.DR.Ref);
        }

        private void RecalcRouteButton_Click(object sender, RoutedEventArgs e)
        {
            IsEnabled = false;
            Editor.RecalcAllTracks(() => { 
                IsEnabled = true; 
            } );
        }

        private void OptimizeRouteButton_Click(object sender, RoutedEventArgs e)
        {
            if (Editor.PlannedRoute.Count <= 2) return;

            IsEnabled = false;
            Editor.Optimize(() => {
                IsEnabled = true;
            });
        }

        private object LastSelectedItem = null;

		private Button GetDeleteRowButton(object SI)
		{
			var Cell = RouteDataGrid.Columns[6].GetCellContent(SI);
			if ( Cell == null )
				return null;

			return (Button)(Cell.FindName("DeleteRowButton"));
		}

		private void RouteDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			Button LastSelectedDeleteRowButton = null;
			if ( LastSelectedItem != null )
			{
                LastSelectedDeleteRowButton = GetDeleteRowButton(LastSelectedItem);
                if (LastSelectedDeleteRowButton != null)
					LastSelectedDeleteRowButton.Visibility = System.Windows.Visibility.Collapsed;

				LastSelectedItem = null;
			}

			if ( RouteDataGrid.SelectedItem == null )
				return;

			LastSelectedItem = RouteDataGrid.SelectedItem;
            LastSelectedDeleteRowButton = GetDeleteRowButton(LastSelectedItem);
			if ( LastSelectedDeleteRowButton != null )
                LastSelectedDeleteRowButton.Visibility = System.Windows.Visibility.Visible;
        }

		private void DeleteRowButton_Click(object sender, RoutedEventArgs e)
		{
			var ppList = new System.Collections.Generic.List<CALTADEX.Data.PlannedRoutePoint>();
			ppList.Add((CALTADEX.Data.PlannedRoutePoint)RouteDataGrid.SelectedItem);
			DeliveryPlanner.RemovePointsFromDeliveryRoute(Editor.DR.Ref, ppList);

        }

        void Row_MouseLeftButtonDown(object Sender, System.Windows.Input.MouseButtonEventArgs Args)
        {
			DraggingPoint = GetObj(Args.GetPosition(null)) as CALTADEX.Data.PlannedRoutePoint;
			if ( DraggingPoint == null )
			     return;
			if ( DraggingPoint.Index == 0 )
                 return;

            RouteDataGrid.CaptureMouse();
			IsMouseCaptured = true;

			DragObject = new System.Windows.Controls.Primitives.Popup();
			DragObject.IsHitTestVisible = false;
			DragObject.VerticalOffset = Args.GetPosition(null).Y;
			DragObject.HorizontalOffset = Args.GetPosition(null).X;

			var Cell = RouteDataGrid.Columns[0].GetCellContent(DraggingPoint);
			var Bitmap = System.Windows.Media.Imaging.WriteableBitmap.Create(Cell, null);
			Bitmap.Render(Cell, new System.Windows.Media.MatrixTransform());

			Grid Panel = new System.Windows.Controls.Grid();
			Panel.Opacity = 0.8;
			Panel.IsHitTestVisible = false;
			DragBack = new System.Windows.Shapes.Rectangle();
			DragBack.RadiusX = 2;
			DragBack.RadiusY = 2;
			DragBack.VerticalAlignment = VerticalAlignment.Stretch;
			DragBack.HorizontalAlignment = HorizontalAlignment.Stretch;
			DragBack.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 240));
			DragBack.IsHitTestVisible = false;
			Panel.Children.Add(DragBack);

			System.Windows.Controls.Image Image = new Image();
			Image.Source = Bitmap;
			Image.Margin = new Thickness(4);
			Image.VerticalAlignment = VerticalAlignment.Center;
			Image.HorizontalAlignment = HorizontalAlignment.Center;
			Image.IsHitTestVisible = false;
			Panel.Children.Add(Image);

			DragObject.Child = Panel;
			DragObject.IsOpen = true;

        }

        void RouteDataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
			foreach ( var Column in RouteDataGrid.Columns )
			{
				var Cell = Column.GetCellContent(e.Row);
				if ( Cell == null )
					continue;

				Cell.MouseLeftButtonDown += Row_MouseLeftButtonDown;
			}

			var DeleteRowButton = RouteDataGrid.Columns[6].GetCellContent(e.Row).FindName("DeleteRowButton") as Button;
			DeleteRowButton.Visibility = ( e.Row.DataContext == RouteDataGrid.SelectedItem ) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        void RouteDataGrid_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
			foreach ( var Column in RouteDataGrid.Columns )
			{
				var Cell = Column.GetCellContent(e.Row);
				if ( Cell == null )
					continue;

				Cell.MouseLeftButtonDown -= Row_MouseLeftButtonDown;
			}
        }

		bool IsMouseCaptured = false;
		System.Windows.Controls.Primitives.Popup DragObject;
		System.Windows.Shapes.Rectangle DragBack;

        private void RouteDataGrid_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
			if ( !IsMouseCaptured )
                return;

            DragObject.VerticalOffset = e.GetPosition(null).Y;
            DragObject.HorizontalOffset = e.GetPosition(null).X;

			object Obj = GetObj(e.GetPosition(null));
			bool Correctly = false;
			if ( Obj != null )
			{
				RouteDataGrid.SelectedItem = Obj;
				if ( Obj != DraggingPoint )
				{
					if ( ((CALTADEX.Data.PlannedRoutePoint)Obj).Index > 0 )
					{
						Correctly = true;
					}
				}
			}

			if ( Correctly )
				DragBack.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 200, 255, 200));
			else 
				DragBack.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 240));

        }

		private object GetObj(System.Windows.Point HostCoords)
		{
			var Result = System.Windows.Media.VisualTreeHelper.FindElementsInHostCoordinates(HostCoords, RouteDataGrid);
			foreach ( var R in Result )
			{
				if ( !(R is System.Windows.FrameworkElement) )
					continue;

				var Row = System.Windows.Controls.DataGridRow.GetRowContainingElement(R as System.Windows.FrameworkElement);
				if ( Row != null )
				{
					return Row.DataContext;
				}
			}

			return null;
		}
		private CALTADEX.Data.PlannedRoutePoint DraggingPoint;
        private void RouteDataGrid_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
			if ( !IsMouseCaptured )
                return;

			IsMouseCaptured = false;
			RouteDataGrid.ReleaseMouseCapture();
			DragObject.IsOpen = false;

			if ( RouteDataGrid.SelectedItem == DraggingPoint )
				return;
			if ( RouteDataGrid.SelectedIndex == 0 )
				return;
			Editor.ShiftPlannedPoint(DraggingPoint, RouteDataGrid.SelectedItem as CALTADEX.Data.PlannedRoutePoint);
			RouteDataGrid.SelectedItem = DraggingPoint;
        }
    }
}
