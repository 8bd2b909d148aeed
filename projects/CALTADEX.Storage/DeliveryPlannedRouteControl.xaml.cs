/*
 * Shows a delivery route's planned points in a read-only grid, with command buttons and a totals
 * line, inside a layout built entirely in code. An editor object is set through a dependency
 * property and supplies the grid rows, the data context for the totals binding, and the
 * recalculate, optimize and reorder operations. A planner object set through another dependency
 * property handles adding the selected orders to the route and removing selected points. Rows can
 * be dragged onto other rows. The mouse handlers share a captured flag, the dragged point and a
 * popup preview, and a drop asks the editor to shift the dragged point.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Input;
using CALTADEX.Data;
using CALTADEX.GUI;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows.Markup;
using System.Resources;
using CALTADEX.Maps;

namespace CALTADEX.Storage {
    /// <summary>
    /// The command buttons do not exist until the grid raises Loaded, so the three button fields
    /// below stay null until then. Code that touches them either runs after that point or checks
    /// them for null first.
    /// </summary>
    public class DeliveryRoutePlannedRouteControl : UserControl {
        private Grid LayoutRoot = new Grid();
        private DataGrid RouteGrid = new DataGrid();
        private StackPanel Commands = new StackPanel();
        private Button CreateRouteButton = null;
        private Button RecalcButton = null;
        private Button OptimizeButton = null;

        /// <summary>
        /// TagEditor and Editor read and write this one property. Any object may be stored, but
        /// Editor returns null unless the value is a DeliveryRouteEditor.
        /// </summary>
        public static readonly DependencyProperty TagEditorProperty = DependencyProperty.Register("TagEditor", typeof(Object), typeof(DeliveryRoutePlannedRouteControl),
            new PropertyMetadata(null, (Obj, Args) => {
                DeliveryRoutePlannedRouteControl Control = (DeliveryRoutePlannedRouteControl)Obj;
                Control.UpdateEditor();
            }));
        public Object TagEditor {
            get { return GetValue(TagEditorProperty); }
            set { SetValue(TagEditorProperty, value); } }
        public DeliveryRouteEditor Editor {
            get { return GetValue(TagEditorProperty) as DeliveryRouteEditor; }
            set { SetValue(TagEditorProperty, value); } }
        /// <summary>
        /// With no editor, the grid gets a fresh empty collection instead of null. Setting
        /// LayoutRoot's DataContext is what lets the "Totals" binding on the summary text block
        /// resolve against the editor.
        /// </summary>
        private void UpdateEditor() { 
            if(Editor == null) RouteGrid.ItemsSource = new ObservableCollection<PlannedRoutePoint>();
            else RouteGrid.ItemsSource = Editor.PlannedRoute;
            LayoutRoot.DataContext = Editor;
        }

        /// <summary>
        /// Text may be a Binding, which is applied to the caption so the caption tracks its source.
        /// Any other value is shown through ToString. The button is appended to the Commands panel
        /// in call order, and the style comes from application resources, so it is null if that key
        /// is missing.
        /// </summary>
        private Button AddCommand(System.Windows.Media.ImageSource Img, object Text, Action Act) {
            var SP = new StackPanel() { Orientation = Orientation.Horizontal };
            SP.Children.Add(new Image() { Source = Img });
            var TB = new TextBlock();
            SP.Children.Add(TB);
            if(Text is Binding) TB.SetBinding(TextBlock.TextProperty, (Binding)Text);
            else TB.Text = Text.ToString();
            var Btn = new Button() {
                Content = SP,
                Style = Application.Current.Resources["CommandButtonStyle"] as Style
            };
            Btn.Click += (Sender, Args) => Act();
            this.Commands.Children.Add(Btn);
            return Btn;
        }

        /// <summary>
        /// This runs on every Loaded of the grid. It clears the panel first so that repeated loads
        /// rebuild the buttons instead of stacking duplicates.
        /// </summary>
        private void MakeCommands() {
            Commands.Children.Clear();
            // The caption binds to CreateRouteText on this control. That property is a plain
            // auto-property, so the caption shows the value assigned in the constructor.
            CreateRouteButton = AddCommand(
                Application.Current.Resources["AddEntity"] as System.Windows.Media.ImageSource,
                new Binding("CreateRouteText") { Source = this },
                () => {
                    // Both this command and the next use Editor and DeliveryPlanner directly, so
                    // both must be set before a click.
                    DeliveryPlanner.AddOrdersToDeliveryRoute(Editor.DR.Ref, SelectedDeliveryOrders);
                });
            AddCommand(Application.Current.Resources["Cancel"] as System.Windows.Media.ImageSource, " Удалить", () => {
                // Copies the grid's untyped selection into a typed list sized to the selection
                // count, and passes that list to the planner.
                var Points = new System.Collections.Generic.List<PlannedRoutePoint>(RouteGrid.SelectedItems.Count);
                foreach(var Obj in RouteGrid.SelectedItems)
                    Points.Add((PlannedRoutePoint)Obj);
                DeliveryPlanner.RemovePointsFromDeliveryRoute(Editor.DR.Ref, Points);
                });
            // Called here, right after CreateRouteButton exists, because earlier calls return
            // without doing anything while the button is null.
            UpdateSelectedDeliveryOrders();
            RecalcButton = AddCommand(null, "Пересчитать", () => {
                // The button stays disabled until the editor invokes the completion callback, so
                // the operation cannot be started again from this control while it runs. The
                // optimize button below follows the same pattern.
                RecalcButton.IsEnabled = false;
                Editor.RecalcAllTracks(() => { RecalcButton.IsEnabled = true; });
            });
            OptimizeButton = AddCommand(null, "Оптимизировать", () => {
                OptimizeButton.IsEnabled = false;
                Editor.Optimize(() => { OptimizeButton.IsEnabled = true; });
            });
        }
        public DeliveryRoutePlannedRouteControl() {
            // There are three columns: auto, star and auto. The star middle column pushes the
            // totals text to the right edge while the commands stay on the left. Row 0 holds both
            // of them and row 1, the star row, holds the grid.
            LayoutRoot.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            LayoutRoot.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            LayoutRoot.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            LayoutRoot.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            LayoutRoot.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            Commands.Orientation = Orientation.Horizontal;
            LayoutRoot.Children.Add(Commands);
            Grid.SetRow(Commands, 0);
            Grid.SetColumn(Commands, 0);

            var TotalBlock = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            TotalBlock.SetBinding(TextBlock.TextProperty, new Binding("Totals"));
            LayoutRoot.Children.Add(TotalBlock);
            Grid.SetRow(TotalBlock, 0);
            Grid.SetColumn(TotalBlock, 2);

            RouteGrid.IsReadOnly = true;
            RouteGrid.AutoGenerateColumns = false;
            RouteGrid.CanUserSortColumns = false;
            RouteGrid.Margin = new Thickness(0, 4, 0, 0);
            Grid.SetColumn(RouteGrid, 0);
            // The grid spans all three columns of row 1.
            Grid.SetColumnSpan(RouteGrid, 3);
            Grid.SetRow(RouteGrid, 1);
            LayoutRoot.Children.Add(RouteGrid);

            RouteGrid.Columns.Add(new DataGridTextColumn() {
                Binding = new Binding("Address"),
                Width = new DataGridLength(1, DataGridLengthUnitType.Star),
                Header = "Адрес",
            });
            // Weight is shown with format N1. For example, 2 displays as 2.0 with the current
            // culture's separators. Volume below uses N4, so 1.5 displays as 1.5000.
            RouteGrid.Columns.Add(new DataGridFormattedColumn() {
                Binding = new Binding("DownWeight"),
                Format = "N1",
                HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                Header = "Вес",
            });
            RouteGrid.Columns.Add(new DataGridFormattedColumn() {
                Binding = new Binding("DownVolume"),
                Format = "N4",
                HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                Header = "Объем",
            });
            // These two custom columns build their own cells from the row item; they are defined
            // at the end of this class.
            RouteGrid.Columns.Add(new ArrivalStayTimeColumn() {
                Header = "Прибытие",
            });
            RouteGrid.Columns.Add(new StartEndTimeColumn() {
                Header = "Окно доставки",
            });

            // Each cell's content gets the press handler that can start a drag. UnloadingRow
            // removes exactly what is added here, so a row container reused for another item does
            // not accumulate duplicate handlers.
            RouteGrid.LoadingRow += (Sender, Args) => {
                foreach (var Col in RouteGrid.Columns) {
                    System.Windows.FrameworkElement El = Col.GetCellContent(Args.Row);
                    if (El == null) continue;
                    El.MouseLeftButtonDown += Row_MouseLeftButtonDown;
                }

            };
            RouteGrid.UnloadingRow += (Sender, Args) => {
                foreach (var Col in RouteGrid.Columns) {
                    System.Windows.FrameworkElement El = Col.GetCellContent(Args.Row);
                    if (El == null) continue;
                    El.MouseLeftButtonDown -= Row_MouseLeftButtonDown;
                }
            };
            // Runs only while a drag is active. The popup follows the pointer in root coordinates,
            // and the row under the pointer becomes selected. A target counts as droppable only if
            // it is a different point whose Index is above 0, and the preview background turns
            // green only in that case.
            RouteGrid.MouseMove += (Sender, Args) => {
                if (!IsMouseCaptured) return;
                DragObject.VerticalOffset = Args.GetPosition(null).Y;
                DragObject.HorizontalOffset = Args.GetPosition(null).X;
                object Htd = GetObj(Args.GetPosition(null));
                bool Droppable = false;
                if(Htd != null) {
                    RouteGrid.SelectedItem = Htd;
                    if(Htd != DraggingPoint) {
                        if(((PlannedRoutePoint)Htd).Index > 0) {
                            Droppable = true;
                        }
                    }
                }
                if(Droppable) DragBack.Fill = new SolidColorBrush(Color.FromArgb(255, 200, 255, 200));
                else DragBack.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 255, 240));
            };
            // Ends the drag. The target is the grid's current selection, which is the last row
            // hovered, because MouseMove leaves the selection unchanged over empty space. The
            // shift is skipped when that target is the dragged point itself or the first grid row.
            // Afterwards the dragged point is selected again.
            RouteGrid.MouseLeftButtonUp += (Sender, Args) => {
                if(!IsMouseCaptured) return;
                IsMouseCaptured = false;
                RouteGrid.ReleaseMouseCapture();
                DragObject.IsOpen = false;
                if(RouteGrid.SelectedItem == DraggingPoint) return;
                if(RouteGrid.SelectedIndex == 0) return;
                Editor.ShiftPlannedPoint(DraggingPoint, RouteGrid.SelectedItem as PlannedRoutePoint);
                RouteGrid.SelectedItem = DraggingPoint;
            };
            RouteGrid.Loaded += (Sender, Args) => {
                MakeCommands();
            };
            IsEnabledChanged += (Sender, Args) => {
                UpdateSelectedDeliveryOrders();
            };

            // This is set before any button exists, so the binding created in MakeCommands reads
            // this text.
            CreateRouteText = "Добавить в рейс";
            base.Content = LayoutRoot;
        }

        public String CreateRouteText { get; set; }

        private PlannedRoutePoint DraggingPoint = null;
        /// <summary>
        /// Pressing a row starts a drag unless no row is under the pointer or the point's Index is
        /// 0. The first point can therefore never be moved. Capturing the mouse on the grid keeps
        /// MouseMove and MouseLeftButtonUp arriving even when the pointer leaves the grid.
        /// </summary>
        private void Row_MouseLeftButtonDown(object Sender, MouseButtonEventArgs Args) {
            DraggingPoint = GetObj(Args.GetPosition(null)) as PlannedRoutePoint;
            if(DraggingPoint == null) return;
            if(DraggingPoint.Index == 0) return; 
            RouteGrid.CaptureMouse();
            IsMouseCaptured = true;
            DragObject = new Popup { 
                IsHitTestVisible = false, 
                VerticalOffset = Args.GetPosition(null).Y,
                HorizontalOffset = Args.GetPosition(null).X, 
            };
            // The preview is a bitmap snapshot of the dragged point's first-column cell, which is
            // the address, drawn over a rounded background rectangle. DragBack keeps a reference
            // to that rectangle so MouseMove can recolour it.
            var El = RouteGrid.Columns[0].GetCellContent(DraggingPoint);
            var Img = WriteableBitmap.Create(El, null);
            Img.Render(El, new MatrixTransform());
            // The preview is partly transparent and not hit-testable, so it never takes mouse
            // input away from the grid underneath.
            var Grd = new Grid { Opacity = 0.8, IsHitTestVisible = false };
            Grd.Children.Add(DragBack = new System.Windows.Shapes.Rectangle { 
                RadiusX = 2, 
                RadiusY = 2,
                VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                Fill = new SolidColorBrush(Color.FromArgb(255, 255, 255, 240)),
                IsHitTestVisible = false,
            });
            Grd.Children.Add(new Image { 
                Source = Img, Margin = new Thickness(4), 
                VerticalAlignment = System.Windows.VerticalAlignment.Top, HorizontalAlignment = System.Windows.HorizontalAlignment.Left, 
                IsHitTestVisible = false
            });
            DragObject.Child = Grd;
            DragObject.IsOpen = true;
        }
        private System.Windows.Shapes.Rectangle DragBack = null;
        private Popup DragObject = null;
        private bool IsMouseCaptured = false;
        /// <summary>
        /// Finds the elements under a point, given in root coordinates, within the grid's subtree.
        /// It returns the data item of the first hit that lies inside a DataGridRow, which is a
        /// PlannedRoutePoint for this grid. Headers or empty space give null.
        /// </summary>
        private object GetObj(Point HostCoords) {
            var Hits = VisualTreeHelper.FindElementsInHostCoordinates(HostCoords, RouteGrid);
            foreach(var Item in Hits) {
                if(!(Item is FrameworkElement)) continue;
                var Row = DataGridRow.GetRowContainingElement(Item as FrameworkElement);
                if(Row != null) return Row.DataContext;
            }
            return null;
        }
        /// <summary>
        /// This planner receives the add and remove requests from the first two command buttons.
        /// </summary>
        public DeliveryPlanner DeliveryPlanner {
            get { return GetValue(DeliveryPlannerProperty) as DeliveryPlanner; }
            set { SetValue(DeliveryPlannerProperty, value); } }
        private void UpdateDeliveryPlanner() {
        }
        public static readonly DependencyProperty DeliveryPlannerProperty = DependencyProperty.Register("DeliveryPlanner", typeof(DeliveryPlanner), typeof(DeliveryRoutePlannedRouteControl),
            new PropertyMetadata(null, (Obj, Args) => {
                DeliveryRoutePlannedRouteControl Control = (DeliveryRoutePlannedRouteControl)Obj;
                Control.UpdateDeliveryPlanner();
            }));
        public static readonly DependencyProperty SelectedDeliveryOrdersProperty = DependencyProperty.Register("SelectedDeliveryOrders", typeof(List<DeliveryOrderExRef>), typeof(DeliveryRoutePlannedRouteControl),
            new PropertyMetadata(null, (Obj, Args) => {
                DeliveryRoutePlannedRouteControl Control = (DeliveryRoutePlannedRouteControl)Obj;
                Control.UpdateSelectedDeliveryOrders();
            }));
        /// <summary>
        /// Changing this list updates the enabled state of the add-to-route button. Mutating the
        /// same list in place does not trigger the change callback.
        /// </summary>
        public List<DeliveryOrderExRef> SelectedDeliveryOrders {
            get { return GetValue(SelectedDeliveryOrdersProperty) as List<DeliveryOrderExRef>; }
            set { SetValue(SelectedDeliveryOrdersProperty, value); } }

        /// <summary>
        /// Does nothing before the buttons exist. A null or empty list disables the add button; for
        /// example, a list of 3 orders enables it.
        /// </summary>
        private void UpdateSelectedDeliveryOrders() {
            if(CreateRouteButton == null) return;
            if(SelectedDeliveryOrders == null) CreateRouteButton.IsEnabled = false;
            else CreateRouteButton.IsEnabled = SelectedDeliveryOrders.Count > 0;
        }
        /// <summary>
        /// Read-only column whose cell shows "arrival, stay". It binds its two text blocks by path
        /// to the row item rather than using the column's own Binding. The editing methods return
        /// null and IsReadOnly is set, so no editing element is ever produced.
        /// </summary>
        public class ArrivalStayTimeColumn : DataGridBoundColumn {
            public ArrivalStayTimeColumn() { IsReadOnly = true; }
            protected override Object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs) { return null; }
            protected override FrameworkElement GenerateElement(DataGridCell cell, Object dataItem) {
                var Stk = new StackPanel { 
                    Orientation = System.Windows.Controls.Orientation.Horizontal, 
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                    Margin = new Thickness(4, 0, 4, 0),
                };
                var TBArr = new TextBlock { VerticalAlignment = System.Windows.VerticalAlignment.Center };
                TBArr.SetBinding(TextBlock.TextProperty, new Binding("ArrivalTimeStr"));
                Stk.Children.Add(TBArr);
                Stk.Children.Add(new TextBlock { VerticalAlignment = System.Windows.VerticalAlignment.Center, Text = ",", Margin = new Thickness(0, 0, 3, 0) });
                var TBStay = new TextBlock { VerticalAlignment = System.Windows.VerticalAlignment.Center };
                TBStay.SetBinding(TextBlock.TextProperty, new Binding("StayTimeStr"));
                Stk.Children.Add(TBStay);
                return Stk;
            }
            protected override FrameworkElement GenerateEditingElement(DataGridCell cell, Object dataItem) { return null; }
        }
        /// <summary>
        /// Read-only column showing the delivery window as "start - end". It is built the same way
        /// as the arrival column, binding StartTimeStr and EndTimeStr from the row item.
        /// </summary>
        public class StartEndTimeColumn : DataGridBoundColumn {
            public StartEndTimeColumn() { IsReadOnly = true; }
            protected override Object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs) { return null; }
            protected override FrameworkElement GenerateElement(DataGridCell cell, Object dataItem) {
                var Stk = new StackPanel { 
                    Orientation = System.Windows.Controls.Orientation.Horizontal, 
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                    Margin = new Thickness(4, 0, 4, 0),
                };
                var TBStart = new TextBlock { VerticalAlignment = System.Windows.VerticalAlignment.Center };
                TBStart.SetBinding(TextBlock.TextProperty, new Binding("StartTimeStr"));
                Stk.Children.Add(TBStart);
                Stk.Children.Add(new TextBlock { VerticalAlignment = System.Windows.VerticalAlignment.Center, Text = "-", Margin = new Thickness(3, 0, 3, 0) });
                var TBEnd = new TextBlock { VerticalAlignment = System.Windows.VerticalAlignment.Center };
                TBEnd.SetBinding(TextBlock.TextProperty, new Binding("EndTimeStr"));
                Stk.Children.Add(TBEnd);
                return Stk;
            }
            protected override FrameworkElement GenerateEditingElement(DataGridCell cell, Object dataItem) { return null; }
        }
    }
}
