/*
 * Hosts the map in a clipped Canvas. Tiles of the current zoom level come from a
 * ZoomLevelPresentation, and one ZoomLevelObjectsVisualizator per level of the rendering service
 * draws objects in ObjectsPanel above them. Position, the map-pixel offset of the panel's top-left
 * corner, is shared by dragging, zooming and fitting, and redraws go through UpdateVisualization.
 * The mouse handlers drive dragging (left button), rectangle zoom (right button) and object
 * selection (left button with Control). UpdateGrouping rebuilds grouped objects, the overlay and
 * their combined bounds whenever the grouping inputs change, and a counter of background
 * operations decides when DoRendering on the base element is switched off.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Infragistics.Controls.Interactions;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Maps
{
    public partial class MapControl : UserControl
    {
        private MapRenderingService _MapRenderService;

        public MapRenderingService MapRenderService
        {
            get { return _MapRenderService; }
            set
            {
                // The control is detached from the old service and attached to the new one before
                // any other state is rebuilt.
                if (_MapRenderService != null)
                {
                    _MapRenderService.DetachMapControl(this);
                }
                if (value != null)
                {
                    value.AttachMapControl(this);
                }
                // This must run before _MapRenderService is replaced, because GetCurrentGeoFrame
                // reads the old service and projection. The view is later refitted to this frame
                // at the new service's levels.
                var CurrentFrame = GetCurrentGeoFrame();
                _MapRenderService = value;

                // The existing per-level panels match the old service's level count. All of them
                // are taken out of ObjectsPanel, and a fresh panel is created for each level of
                // the new service.
                if (ZoomLevelsObjectsPresenters != null)
                {
                    foreach (var ZoomLevelObjectsPanels1 in ZoomLevelsObjectsPresenters)
                    {
                        ObjectsPanel.Children.Remove(ZoomLevelObjectsPanels1.Panel);
                    }
                }
                ZoomLevelsObjectsPresenters = new ZoomLevelObjectsVisualizator[MapRenderService.Service.ZoomLevelsCount];
                for (int i = 0; i < MapRenderService.Service.ZoomLevelsCount; i++)
                {
                    ZoomLevelsObjectsPresenters[i] = new ZoomLevelObjectsVisualizator(this, i);
                    ObjectsPanel.Children.Add(ZoomLevelsObjectsPresenters[i].Panel);
                }
                // If there was a previous view, the map fits it again. Otherwise, as during
                // construction, the map starts at level 0 with Position at the origin.
                if (CurrentFrame != null)
                {
                    Position.X = 0;
                    Position.Y = 0;
                    SetZoomLevel(0);
                    SetOptimalZoomByFrame(CurrentFrame);
                }
                else
                {
                    Position.X = 0;
                    Position.Y = 0;
                    SetZoomLevel(0);
                    UpdateVisualization();
                }
                // Grouped objects are recalculated so that the newly created presenters receive
                // them.
                UpdateGrouping();
            }
        }
        /// <summary>
        /// Возвращает текущие границы карты
        /// </summary>
        /// <returns></returns>
        public GeoFrame GetCurrentGeoFrame()
        {
            // Returns null when there is no service or no projection. The frame is inset 20 pixels
            // from each edge: on an 800×600 panel it covers map pixels from Position+(20,20) to
            // Position+(780,580).
            GeoFrame Frame = null;
            if (_MapRenderService != null)
            {
                if (CurrentProjection != null)
                {
                    Frame = new GeoFrame();
                    Frame.AdjustByCoordinates(CurrentProjection.ScreenToGeo(new Point(Position.X + 20, Position.Y + 20)));
                    Frame.AdjustByCoordinates(CurrentProjection.ScreenToGeo(new Point(Position.X + Panel.ActualWidth - 20, Position.Y + Panel.ActualHeight - 20)));
                }
            }
            return Frame;
        }

        /// <summary>
        /// Public handle to the root canvas; the DoRendering flag is set on this element.
        /// </summary>
        public FrameworkElement BasicElement
        {
            get { return Panel; }
        }
        private Canvas Panel;
        private Canvas ObjectsPanel;

        /// <summary>
        /// Current holds the level on screen. New holds the level being prepared during a wheel
        /// burst, or null when there is none.
        /// </summary>
        private ZoomLevelPresentation CurrentZoomLevelPresentation;
        private ZoomLevelPresentation NewZoomLevelPresentation;
        /// <summary>
        /// Used for every screen/geo conversion. PrepareZoomLevel switches it to the pending level
        /// before that level is shown.
        /// </summary>
        private MapProjection CurrentProjection;
        /// <summary>
        /// Indexed by zoom level index, with one entry per level of the rendering service.
        /// </summary>
        public ZoomLevelObjectsVisualizator[] ZoomLevelsObjectsPresenters;

        /// <summary>
        /// When false, OperationBegin also switches DoRendering on.
        /// </summary>
        public static bool DoAnimation = true;

        /// <summary>
        /// Map-pixel offset of the panel's top-left corner at the current level; a panel point
        /// becomes a map point by adding it.
        /// </summary>
        private Point Position;
        private Point BeginDraggingPosition;
        private Point BeginDragging;
        public static GeoFrame DefaultGeoFrame = new GeoFrame(59.75, 29.47, 60.15, 30.79);
        bool Dragging;
        /// <summary>
        /// Cleared by SetOptimalZoomByFrame and set by dragging and by wheel zoom.
        /// </summary>
        private bool MapShiftedAfterAutoZooming = false;

        private TimerEx ZoomTimer;

        private SelectionTool ZoomingSelection;
        private SelectionTool ObjectsSelection;

        /// <summary>
        /// Type of SelectionTool created on a Control+left click; null turns object selection off.
        /// </summary>
        public Type SelectionMode;
        public Action<List<object>> OnObjectsSelection;

        public Action<MapControl, GeoPoint> OnLocationDblClick;
        public Overlay Overlay;

        public Func<FrameworkElement> ObjectsGroupDetalizationFactory;

        /// <summary>
        /// Количество открытых фоновых операций. Если есть открытые фоновые операции,
        /// то карта имеет фокус и отрисовывается полностью. Чтобы карта перестала отрисовываться
        /// нужно, чтобы каждая фоновая операция была помечена как завершенная.
        /// </summary>
        private int BackgroundOperationsCount;
        /// <summary>
        /// Создает фоновую операцию.
        /// Нужно, чтобы интерфейс карты отрисовывался не только во время торможения, 
        /// но и во время фоновых операций (загрузка карты, объектов и т.д.)
        /// </summary>
        public void OperationBegin()
        {
            // The counter must balance: the constructor opens one operation, and the first layout
            // pass that finds a current presentation closes it.
            BackgroundOperationsCount++;
            if (!DoAnimation)
            {
                // Setting the flag is posted to the dispatcher rather than done inline.
                Dispatcher.BeginInvoke(() =>
                {
                    DoRendering.Set(BasicElement, true);
                }
                );
            }
        }
        /// <summary>
        /// Помечает фоновую операцию как завершенную
        /// </summary>
        public void EndOperation()
        {
            // Extra calls never drive the counter below zero. Rendering is switched off each time
            // the count is zero, even if it was already off.
            if (BackgroundOperationsCount > 0)
            {
                BackgroundOperationsCount--;
            }
            if (BackgroundOperationsCount == 0)
            {
                DoRendering.Set(BasicElement, false);
            }
        }

        public static MapRenderingService DefaultMapRenderingService;

        bool SizeIsChanging;
        int NewWidth;
        int NewHeight;
        public MapControl()
        {
            // Construction order matters. Overlay, the object dictionaries and ObjectsPanel must
            // exist before the default service is assigned, because that setter adds per-level
            // panels to ObjectsPanel and calls UpdateGrouping, which clears Overlay.
            Overlay = new Overlay(this);
            SelectionMode = typeof(PolygonSelection);

            MapObjects = new Dictionary<object, ObjectOnMap>();
            ВсегдаОтображаемыеОбъекты = new Dictionary<object, ObjectOnMap>();

            Panel = new Canvas()
            {
                VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch
            };
            CALTADEX.GUI.Clip.SetToBounds(Panel, true);
            Panel.Background = new SolidColorBrush(Color.FromArgb(255, 250, 250, 250));

            Panel.LayoutUpdated += new EventHandler(Panel_LayoutUpdated);
            Panel.MouseLeftButtonDown += new MouseButtonEventHandler(MouseDownHandler);
            Panel.MouseMove += new MouseEventHandler(MouseMoveHandler);
            Panel.MouseLeftButtonUp += new MouseButtonEventHandler(MouseUpHandler);
            Panel.MouseWheel += Panel_MouseWheel;

            Panel.UseLayoutRounding = true;

            Panel.MouseRightButtonDown += new MouseButtonEventHandler(Panel_MouseRightButtonDown);
            Panel.MouseRightButtonUp += new MouseButtonEventHandler(Panel_MouseRightButtonUp);

            ObjectsPanel = new Canvas();
            Panel.Children.Add(ObjectsPanel);
            // Objects are drawn above the tile canvases, which use z-index 50 (current) and 0
            // (pending).
            Canvas.SetZIndex(ObjectsPanel, 100);

            // Without a default service, SetZoomLevel below returns early and the map stays empty
            // until MapRenderService is set.
            if (DefaultMapRenderingService != null)
            {
                MapRenderService = DefaultMapRenderingService;
            }
            SetZoomLevel(0);

            // The callback stops the timer first, so StopZoom runs once per burst of wheel
            // notches. MouseWheelHandler restarts the timer on each notch.
            ZoomTimer = new TimerEx(250, () =>
            {
                ZoomTimer.Stop();
                StopZoom();
                
            });
            //===================================================== Background

            DoRendering.Set(BasicElement, true);
            // This operation is closed by the first layout pass that reaches the end of
            // Panel_LayoutUpdated.
            OperationBegin();

            Content = Panel;
            Background = new SolidColorBrush(Colors.Gray);
        }
        /// <summary>
        /// Останавливает создание выделения области карты.
        /// Происходит приближение к указанной области.
        /// </summary>
        void Panel_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Nothing happens unless a right-button selection was started.
            if (ZoomingSelection != null)
            {
                Panel.Cursor = Cursors.Arrow;
                Panel.ReleaseMouseCapture();

                if (CurrentZoomLevelPresentation != null)
                {
                    Point a, b;
                    ZoomingSelection.GetSelectionFrame(out a, out b);

                    // A drag diagonal of 20 pixels or less counts as a click: from (10,10) to
                    // (22,25) the diagonal is about 19.2, so no zoom happens. Selection points are
                    // panel coordinates, so Position is added before projecting them.
                    double Len = Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
                    if (Len > 20)
                    {
                        GeoFrame Frame = new GeoFrame();
                        Frame.AdjustByCoordinates(CurrentProjection.ScreenToGeo(new Point(Position.X + a.X, Position.Y + a.Y)));
                        Frame.AdjustByCoordinates(CurrentProjection.ScreenToGeo(new Point(Position.X + b.X, Position.Y + b.Y)));
                        SetOptimalZoomByFrame(Frame);
                    }
                }
                // The rectangle is removed whether or not a zoom happened.
                Panel.Children.Remove(ZoomingSelection.BasicElement);
                ZoomingSelection = null;
            }
        }
        /// <summary>
        /// Начинает создания выделения области карты.
        /// Происходит приближение к указанной области
        /// </summary>
        void Panel_MouseRightButtonDown(object sender, MouseButtonEventArgs MouseParameters)
        {
            Panel.Cursor = Cursors.Hand;
            // Capturing the mouse keeps move and button-up events arriving when the cursor leaves
            // the panel.
            Panel.CaptureMouse();
            ZoomingSelection = new RectangleSelection();
            Panel.Children.Add(ZoomingSelection.BasicElement);
            Canvas.SetZIndex(ZoomingSelection.BasicElement, 100);
            ZoomingSelection.BeginSelection(new Point(MouseParameters.GetPosition(Panel).X, MouseParameters.GetPosition(Panel).Y));
        }
        /// <summary>
        /// После того, как размер карты поменялся происходит вызов данного метода. Он
        /// устанавливает новый размер карты и обновляет ее отображение.
        /// </summary>
        void Panel_LayoutUpdated(object Source, System.EventArgs e)
        {
            if (CurrentZoomLevelPresentation == null) return;
            // A pending wheel-zoom canvas is resized to the size recorded by the last pass and
            // redrawn at its own offset.
            if (NewZoomLevelPresentation != null)
            {
                if (NewZoomLevelPresentation.MapCanvas.Width != Panel.ActualWidth ||
                    NewZoomLevelPresentation.MapCanvas.Height != Panel.ActualHeight)
                {
                    NewZoomLevelPresentation.MapCanvas.Width = NewWidth;
                    NewZoomLevelPresentation.MapCanvas.Height = NewHeight;
                    UpdateVisualization(NewZoomLevelPresentation);
                }
            }

            if (CurrentZoomLevelPresentation.MapCanvas.Width != Panel.ActualWidth ||
                CurrentZoomLevelPresentation.MapCanvas.Height != Panel.ActualHeight)
            {
                // Panel_LayoutUpdated произойдет несколько раз, если меняются ActualWidth и
                // ActualHeight. Так как при изменении ActualHeight ActualWidth не меняется,
                // то Panel_LayoutUpdated не вызовется еще раз и размер карты правильный не установится

                NewWidth = (int)(Panel.ActualWidth);
                NewHeight = (int)(Panel.ActualHeight);

                // While the current canvas applies zoom, the resize is not applied; NewWidth and
                // NewHeight still hold the latest size for later passes.
                if (!CurrentZoomLevelPresentation.MapCanvas.ApplyZoom)
                {

                    // Если размер карты поменялся в процессе анимации торможения, мы 
                    // не станем сразу же перерисовать карту - будем ждать окончания
                    // торможения. Давнее ожидание, кстати, обеспечивает некоторое замедление
                    // во время торможения на слабых компьютерах
                    if (!SizeIsChanging)
                    {
                        // SizeIsChanging lets only one posted job exist at a time. Later passes
                        // only overwrite NewWidth and NewHeight, which the job reads when it runs,
                        // so the job applies the latest size.
                        SizeIsChanging = true;
                        // This operation is closed by the EndOperation call at the end of the
                        // posted job.
                        OperationBegin();
                        Dispatcher.BeginInvoke(() =>
                        {
                            SizeIsChanging = false;
                            CurrentZoomLevelPresentation.MapCanvas.Width = NewWidth;
                            CurrentZoomLevelPresentation.MapCanvas.Height = NewHeight;
                            // A fit requested while the panel had zero size runs now. The extra
                            // EndOperation closes the operation that SetOptimalZoomByFrame opened
                            // when it deferred the fit.
                            if (РамкаОтложенногоОптимальногоМасштаба != null)
                            {
                                SetOptimalZoomByFrame(РамкаОтложенногоОптимальногоМасштаба);
                                РамкаОтложенногоОптимальногоМасштаба = null;
                                EndOperation();
                            }
                            else
                            {
                                // On the first applied size only, the map fits all objects
                                // together with the grouped objects.
                                if (!КартаОтображается)
                                {
                                    КартаОтображается = true;
                                    SetOptimalZoom();

                                }
                            }
                            UpdateVisualization();
                            EndOperation();
                        }
                        );
                    }
                }
            }
            // Each pass that gets past the first check closes one operation; the counter never
            // goes below zero.
            EndOperation();
        }

        bool КартаОтображается;

        public void MouseDownHandler(object Source, MouseButtonEventArgs MouseParameters)
        {
            if (CurrentZoomLevelPresentation == null) return;
            // A double click reports the geographic point under the cursor and starts neither a
            // drag nor a selection.
            if (MouseButtonHelper.IsDoubleClick(Source, MouseParameters))
            {
                var Position = CurrentProjection.ScreenToGeo(new Point(this.Position.X + MouseParameters.GetPosition(Panel).X, this.Position.Y + MouseParameters.GetPosition(Panel).Y));
                if (OnLocationDblClick != null) OnLocationDblClick(this, Position);
            }
            else
            {
                var MousePosition = new Point(Position.X + MouseParameters.GetPosition(Panel).X, Position.Y + MouseParameters.GetPosition(Panel).Y);
                if (Graphics.ControlPressed())
                {
                    if (SelectionMode != null)
                    {
                        Panel.Cursor = Cursors.Hand;
                        Panel.CaptureMouse();
                        // The tool is built from SelectionMode through its parameterless
                        // constructor and cast to SelectionTool.
                        ObjectsSelection = (SelectionTool)Activator.CreateInstance(SelectionMode);
                        Panel.Children.Add(ObjectsSelection.BasicElement);
                        Canvas.SetZIndex(ObjectsSelection.BasicElement, 100);
                        ObjectsSelection.BeginSelection(new Point(MouseParameters.GetPosition(Panel).X, MouseParameters.GetPosition(Panel).Y));
                    }
                }
                else
                {
                    // Dragging remembers the starting offset and the cursor position, and pauses
                    // object animation on the current level until the button is released.
                    MapShiftedAfterAutoZooming = true;
                    BeginDraggingPosition.X = Position.X;
                    BeginDraggingPosition.Y = Position.Y;
                    BeginDragging = new Point(MouseParameters.GetPosition(Panel).X, MouseParameters.GetPosition(Panel).Y);
                    Dragging = true;
                    Panel.CaptureMouse();
                    ZoomLevelsObjectsPresenters[CurrentZoomLevelPresentation.ZoomLevel.Index].StopAnimation();
                }
            }
        }

        public void MouseMoveHandler(object Source, MouseEventArgs MouseParameters)
        {
            if (Dragging)
            {
                // The map follows the cursor. Example: with Position at (1000,500) and the press
                // at (300,200), moving to (250,220) gives (1050,480).
                Position.X = BeginDraggingPosition.X + BeginDragging.X - MouseParameters.GetPosition(Panel).X;
                Position.Y = BeginDraggingPosition.Y + BeginDragging.Y - MouseParameters.GetPosition(Panel).Y;
                // The redraw is posted to the dispatcher rather than run inline.
                Dispatcher.BeginInvoke(() =>
                {
                    UpdateVisualization();                    
                }
                );
            }
            if (ZoomingSelection != null)
            {
                ZoomingSelection.ChangeSelection(new Point(MouseParameters.GetPosition(Panel).X, MouseParameters.GetPosition(Panel).Y));
            }
            if (ObjectsSelection != null)
            {
                ObjectsSelection.ChangeSelection(new Point(MouseParameters.GetPosition(Panel).X, MouseParameters.GetPosition(Panel).Y));
            }
        }

        public void MouseUpHandler(object Source, MouseButtonEventArgs MouseParameters)
        {
            // Any event whose sender has a Tag is ignored, which leaves the drag state and mouse
            // capture unchanged.
            if (((FrameworkElement)Source).Tag != null) return;
            if (ObjectsSelection != null)
            {
                Panel.Cursor = Cursors.Arrow;
                // Each grouping object caught by the tool flips its Selected flag. All caught
                // objects, grouping or not, go to OnObjectsSelection, and grouping is then rebuilt
                // so the flags are shown.
                var Objs = ZoomLevelsObjectsPresenters[CurrentZoomLevelPresentation.ZoomLevel.Index].GetSelectedObjects(ObjectsSelection);
                foreach (var a in Objs)
                {
                    var Grouping = a as IGroupingMapObject;
                    if (Grouping != null)
                    {
                        Grouping.Selected = !Grouping.Selected;
                    }
                }
                if (OnObjectsSelection != null)
                {
                    OnObjectsSelection(Objs);
                }
                Panel.Children.Remove(ObjectsSelection.BasicElement);
                ObjectsSelection = null;

                UpdateGrouping();
            }
            // The drag ends and capture is released on every button-up, including after a
            // selection.
            Dragging = false;
            Panel.ReleaseMouseCapture();
            if (CurrentZoomLevelPresentation != null)
                ZoomLevelsObjectsPresenters[CurrentZoomLevelPresentation.ZoomLevel.Index].StartAnimation();
        }

        private void Panel_MouseWheel(object Source, MouseWheelEventArgs WheelParameters)
        {
            MouseWheelHandler(WheelParameters.Delta, WheelParameters.GetPosition(Panel));
            // Marking the event handled stops it from bubbling further.
            WheelParameters.Handled = true;
        }
        /// <summary>
        /// Добавлет спрайты в отдельный слой. Нужно, чтобы показывать спрайты, которые не 
        /// связаны ни с маршрутом, ни с командой / объектом. Например, если объект выбран как искомый,
        /// то помечаем это при помощи спрайтов
        /// </summary>
        public class LightObject
        {
            public GUI.Sprite Sprite;
            public GeoPoint Location = new GeoPoint();
        }
        /// <summary>
        /// Replaces any list under the same key. Light sprites reach the overlay only when
        /// UpdateGrouping runs, so a change shows after the next call to it.
        /// </summary>
        public void ShowLightObjects(object Key, List<LightObject> Sprites)
        {
            LightObjects[Key] = Sprites;
        }
        public void DeleteLightObjects(object Key)
        {
            if (LightObjects.ContainsKey(Key))
            {
                LightObjects.Remove(Key);
            }
        }
        public void ClearLightObjects()
        {
            LightObjects.Clear();
        }
        Dictionary<object, List<LightObject>> LightObjects = new Dictionary<object, List<LightObject>>();

        /// <summary>
        /// Active object set. SetGroupingObjectSet links it to this map through its Map property
        /// and clears that link on the set it replaces.
        /// </summary>
        VisibleGroupingObjectsSet CurrentSet;
        /// <summary>
        /// Добавляет набор объектов
        /// </summary>
        public void SetGroupingObjectSet(VisibleGroupingObjectsSet Set)
        {
            if (CurrentSet != null)
            {
                CurrentSet.Map = null;
            }
            CurrentSet = Set;
            CurrentSet.Map = this;
            UpdateGrouping();
            UpdateVisualization();
        }
        private Dictionary<object, List<IGroupingMapObject>> GroupingObjects = new Dictionary<object, List<IGroupingMapObject>>();
        /// <summary>
        /// Добавляет динамический слой объектов, с которыми работают при обычных
        /// условиях.
        /// </summary>
        public void AddGroupingObjects(object Key, List<IGroupingMapObject> Objects)
        {
            // A list under an existing key is replaced, not merged.
            if (GroupingObjects.ContainsKey(Key))
            {
                GroupingObjects.Remove(Key);
            }
            GroupingObjects.Add(Key, Objects);
            UpdateGrouping();
        }
        public void DeleteGroupingObjects(object Key)
        {
            if (GroupingObjects.ContainsKey(Key))
            {
                GroupingObjects.Remove(Key);
            }
            UpdateGrouping();
        }
        /// <summary>
        /// Границы ВСЕХ динамическх объектов на карте
        /// </summary>
        GeoFrame GroupFrame;
        /// <summary>
        /// Пересоздает визуальное представление объектов, которые можно отображать динамически -
        /// GroupingObjects и CurrentSet. 
        /// 
        /// Данный метод выполняется лишь при добавлении / удалении объектов из доступных карте,
        /// в этом методе высчитывается также положение этих объектов на слоях карты.
        /// </summary>
        public void UpdateGrouping()
        {
            List<ZoomLevelObjectsVisualizator.GroupingMapObject> ObjectsToGrouping = null;
            var ObjList = new List<IGroupingMapObject>();
            if (CurrentSet != null)
            {
                // The current set's objects come first, and the lists under every key are appended
                // after them.
                ObjList = CurrentSet.GetObjects();
            }
            foreach (var Objs in GroupingObjects.Values)
            {
                ObjList.AddRange(Objs);
            }
            /* Формируем границы всеx динамических объектов */
            GroupFrame = new GeoFrame();
            // GroupFrame grows to cover every grouping object; SetOptimalZoom later adds it to its
            // fit.
            foreach (var a1 in ObjList)
            {
                var a = a1;
                GroupFrame.AdjustByCoordinates(a.Coordinates);
            }
            // The overlay is rebuilt from scratch. One shared Sprite instance is placed at each
            // grouping object's coordinates, then each light object's own sprite is placed at its
            // location.
            Overlay.Clear();
            Sprite s = new Sprite();
            foreach (var a1 in ObjList)
            {
                var a = a1;
                Overlay.AddSprite(a.Coordinates, s);
            }
            foreach (var a in LightObjects.Values)
            {
                foreach (var l in a)
                {
                    Overlay.AddSprite(l.Location, l.Sprite);
                }
            }

            // Every level's presenter regroups the full list, walking from the last index down to
            // 0.
            for (int i = ZoomLevelsObjectsPresenters.Length - 1; i >= 0; i--)
            {
                var ZoomLevelPresentation = ZoomLevelsObjectsPresenters[i];
                ZoomLevelPresentation.CreateGrouping(ObjList);
            }
            UpdateVisualization();
        }

        private int ZoomLevelIndex;
        public string ObjectsSelectionMode
        {
            get
            {
                // Returns the short type name, or an empty string when selection is off.
                if (SelectionMode == null) return "";
                return SelectionMode.Name;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    SelectionMode = null;
                }
                else
                {
                    // The name is looked up only in CALTADEX.Maps; an unknown name gives null,
                    // which turns selection off.
                    SelectionMode = Type.GetType("CALTADEX.Maps." + value);
                }
            }
        }
    }

}
