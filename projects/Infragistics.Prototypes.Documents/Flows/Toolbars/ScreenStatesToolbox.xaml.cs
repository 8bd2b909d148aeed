/*
 * A toolbox panel that lists draggable thumbnail items, grouped into headed categories and sorted
 * by header, so the user can drag them onto a flow design surface. It runs in one of two modes. In
 * screen mode it opens every view file in the active project and adds one item per scene. In scene
 * mode it adds the built-in example scenes and shows a filter panel for gender, number of people,
 * place and characters. Initialize must run before anything else, because it supplies the
 * services, surface elements and flow that the loading, drag and filter code all rely on. A drag
 * starts with a mouse down that captures the mouse, continues as mouse moves that create and place
 * a drag control on the overlay, and ends with a mouse up or Escape that drops or cancels it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Flows.Controls;
using Infragistics.Prototypes.Documents.Flows.Services;
using Infragistics.Prototypes.Documents.ToolBars;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using Scene = Infragistics.Prototypes.Model.Views.Interactions.Scene;
using Image = System.Windows.Controls.Image;
using System.Windows.Controls.Primitives;

namespace Infragistics.Prototypes.Documents.Flows.Toolbars
{
    public partial class ScreenStatesToolbox : UserControl
    {
        /// <summary>
        /// Keeps the drag cursor image above the other children of the surface overlay.
        /// </summary>
        private const int DragCursorZIndex = 1000;
        /// <summary>
        /// The bound passed to GetRatioToFit and to the scene items, which limits thumbnail width
        /// and height.
        /// </summary>
        private const int MaxSize = 87;
        private const string CharactersResourcesPath = "/Infragistics.Prototypes.Documents.Flows;component/Resources/Scenes/Characters/";

        /// <summary>
        /// Built once per toolbox; mouse move repositions it only while it is a child of the
        /// overlay, and it is taken off the overlay once a real drag control appears.
        /// </summary>
        private readonly Popup _dragCursor = new Popup { Child = new Image { Source = new BitmapImage(new Uri("/Infragistics.Prototypes.Documents;component/Resources/dragCursor.png", UriKind.Relative)) }, IsOpen = false };
        private FlowDesignerServices _services;
        private Grid _surfaceContainer;
        private Canvas _surfaceOverlay;
        private ToolboxItemControl _capturedItemControl;
        private IDragControl _currentDraggingItem;
        private Flow _flow;
        private Project _project;
        /// <summary>
        /// One category per view file, keyed by the file's content reference, so that every scene
        /// of a view lands in the same group and a reload can look it up again.
        /// </summary>
        private Dictionary<DocRef, HeaderedContentControl> _contentControls;
        /// <summary>
        /// Scene-mode categories, keyed by the scene's category name.
        /// </summary>
        private Dictionary<string, HeaderedContentControl> _sceneContentControls;
        /// <summary>
        /// Mode switch set by Initialize: true shows example scenes and ignores document events;
        /// false lists project views.
        /// </summary>
        private bool _loadScenes;
        /// <summary>
        /// Time and target of the last mouse up that was not treated as a double click;
        /// CheckDoubleClick compares the next mouse up against them.
        /// </summary>
        private DateTime? _lastMouseDown;
        private FrameworkElement _lastItemMouseDown;
        /// <summary>
        /// Set on every drag move and read on mouse up, so a release over the toolbox or off the
        /// surface does not drop anything.
        /// </summary>
        private bool _dropDisabledOnCurrentDraggingItem;

        public ScreenStatesToolbox()
        {
            InitializeComponent();
            // The control is its own DataContext so that XAML bindings can reach FilterText and
            // the other public members.
            this.DataContext = this;
            Filtering.SearchTextChanged += FilterTextChanged;
            KeyDown += ToolboxKeyDown;
            // Escape is handled both on the control and on the scroll viewer, so a drag can be
            // cancelled wherever focus sits.
            ToolboxScrollViewer.KeyDown += ToolboxKeyDown;
            MouseLeftButtonDown += OnMouseLeftButtonDown;
        }

        public static readonly DependencyProperty FilterTextProperty = DependencyProperty.Register(
            "FilterText", typeof(string), typeof(ScreenStatesToolbox), null);

        public string FilterText
        {
            get { return (string)GetValue(FilterTextProperty); }
            set { SetValue(FilterTextProperty, value); }
        }

        public Dictionary<DocRef, HeaderedContentControl> ContentControls
        {
            get { return _contentControls; }
            set { _contentControls = value; }
        }

        public Dictionary<string, HeaderedContentControl> SceneContentControls
        {
            get { return _sceneContentControls; }
            set { _sceneContentControls = value; }
        }

        /// <summary>
        /// Wraps every scene from FlowStep.GetScenes in a SceneToolboxItem at the toolbox's
        /// thumbnail size; the query is lazy and is evaluated each time it is enumerated.
        /// </summary>
        public static IEnumerable<SceneToolboxItem> LoadSceneItems()
        {
            return FlowStep.GetScenes().Select(s => new SceneToolboxItem(s.Name, s, MaxSize, MaxSize));
        }

        /// <summary>
        /// Stores the collaborators that the later handlers depend on, subscribes to document
        /// events, fills the character picker and builds the categories. Components are loaded only
        /// while the container is empty, so a second call does not add duplicate categories.
        /// </summary>
        public void Initialize(FlowDesignerServices services, Grid surfaceContainer, Canvas surfaceOverlay, Flow flow, bool loadScenes = false)
        {
            _services = services;
            _surfaceContainer = surfaceContainer;
            _surfaceOverlay = surfaceOverlay;
            _flow = flow;
            _services.ActiveDocumentChanged += OnActiveDocumentchanged;
            _services.DocumentClosed += OnDocumentClosed;
            // A rename of the active flow rebuilds the list, so that category headers and tooltips
            // pick up the new names.
            _services.EnvironmentServices.EventAggregator.GetEvent<DocumentRenamedEvent>().Subscribe(OnDocumentRenamed);
            _project = _services.EnvironmentServices.ActiveProject;
            _loadScenes = loadScenes;
            ContentControls = new Dictionary<DocRef, HeaderedContentControl>();
            SceneContentControls = new Dictionary<string, HeaderedContentControl>();
            CharactersListBox.ItemsSource = LoadCharacters(); // initialize character pickups
            CharactersListBox.SelectionChanged += CharactersListBoxOnSelectionChanged;
            AnyHyperLink.Click += AnyHyperLinkOnClick;
            if (WidgetContainer.Children.Count == 0)
            {
                LoadComponents();
            }
        }

        /// <summary>
        /// Checks whether the toolbox shows an item for this screen file. If the file has no
        /// category the Where clause matches nothing and the result is false. Otherwise only the
        /// file's own category is searched for an item whose ViewId equals the file's content
        /// reference.
        /// </summary>
        public bool HasScreen(File screenFile)
        {
            // Finds the category registered for the file's content reference, then looks in its
            // items for one whose ViewId equals the file's content reference.
            return
                WidgetContainer.Children.OfType<HeaderedContentControl>().Where(
                    ex => ContentControls.ContainsKey(screenFile.Content) && ContentControls[screenFile.Content] == ex).SelectMany(
                        ex => ((ItemsControl)((HeaderedContentControl)ex).Content).ItemsSource.Cast<ScreenStateToolboxItem>()).Any(item => item.ViewId == screenFile.Content);
        }

        /// <summary>
        /// Returns the header of every category currently in the container, in display order, which
        /// is sorted by header text.
        /// </summary>
        public IEnumerable<string> GetScreenCategories()
        {
            return WidgetContainer.Children.OfType<HeaderedContentControl>().Select(ex => ex.Header.ToString());
        }

        /// <summary>
        /// Hides the container while items are added, and it becomes visible again through a
        /// deferred dispatcher call. In scene mode only the example scenes are added and project
        /// files are skipped. In screen mode each project file whose extension matches the View
        /// document type is loaded, and the items arrive through the asynchronous LoadFile
        /// callback.
        /// </summary>
        protected virtual void LoadComponents()
        {
            WidgetContainer.Opacity = 0;
            if (_loadScenes)
            {
                FilterButton.Visibility = Visibility.Visible;
                InsertExampleScene();

                // Deferred so the opacity is restored only after the newly added categories have
                // been processed by the dispatcher.
                Dispatcher.BeginInvoke(() => WidgetContainer.Opacity = 1);
                VisualStateManager.GoToState(this, "NoWarning", true);
                return;
            }

            var documentServices = _services.DocumentTypeServices.GetDocumentServices(DocumentType.View);

            if (_project != null)
            {
                var files = _project.EnumerateFiles(f => f.Extension == documentServices.FileExtension.Extension).ToList();

                foreach (var file in files)
                {
                    LoadFile(file);
                }
            }
            VisualStateManager.GoToState(this, "NoWarning", true);
        }

        /// <summary>
        /// Opens the file detached. If that fails but the same file is already open in the
        /// environment, the in-memory content is used, so open views still get listed. If both
        /// fail, the file adds nothing.
        /// </summary>
        private void LoadFile(File file)
        {
            _services.EnvironmentServices.Open(file, RepositoryOptions.Detached,
                result =>
                    {
                        if (result.Succeeded)
                        {
                            DocumentLoaded(file, result.Data);
                            return;
                        }

                        // check if the item is already loaded in memory if so get the loaded item
                        var item = _services.EnvironmentServices.OpenDocuments.FirstOrDefault(d => Equals(d.File, file));
                        if (item != null)
                        {
                            DocumentLoaded(file, item.Content);
                        }
                    });
        }

        /// <summary>
        /// Puts each example scene into the container for its category, creating the category on
        /// first use; scenes sharing a category therefore end up in one group.
        /// </summary>
        private void InsertExampleScene()
        {
            var categories = LoadSceneItems();
            foreach (var item in categories)
            {
                var itemsControl = GetSceneContainer(item.Scene.Category);
                ((System.Collections.IList)itemsControl.ItemsSource).Add(item);
            }
        }

        /// <summary>
        /// Any closed document triggers a rebuild, which also clears categories of views that are
        /// no longer reachable.
        /// </summary>
        private void OnDocumentClosed(object sender, DocumentClosedEventArgs e)
        {
            ReloadScreenToolbox();
        }

        private void OnDocumentRenamed(DocumentRenamedEventArgs obj)
        {
            var activeDoc = _services.EnvironmentServices.ActiveDocument;
            // Only renames that happen while this toolbox's flow is the active document cause a
            // rebuild.
            if (activeDoc != null && activeDoc.Content == _flow)
            {
                ReloadScreenToolbox();
            }
        }

        private void OnActiveDocumentchanged(object sender, ActiveDocumentChangedEventArgs e)
        {
            // Scene mode has no project views to refresh, so document activation is ignored there.
            if (e.OpenItem == null || _loadScenes)
            {
                return;
            }

            if (e.OpenItem.Content == _flow)
            {
                ReloadScreenToolbox();
            }
        }

        /// <summary>
        /// Empties both lookup dictionaries and the container together, so no category is kept in a
        /// dictionary after it leaves the visual tree, and then reloads from the project. Scene
        /// mode is left unchanged.
        /// </summary>
        private void ReloadScreenToolbox()
        {
            if (!_loadScenes)
            {
                SceneContentControls.Clear();
                WidgetContainer.Children.Clear();
                ContentControls.Clear();
                LoadComponents();
            }
        }

        /// <summary>
        /// Turns a loaded view into one item per scene under the view's category, and ignores
        /// content that is not a View. The header comes from the view's name, or from the file name
        /// when the view name is empty. Items are scaled by the ratio from GetRatioToFit and
        /// truncated by the int cast; for example, a ratio of 0.5 on a 175 by 121 viewport gives 87
        /// by 60.
        /// </summary>
        private void DocumentLoaded(File file, DataObject document)
        {
            var view = document as View;
            var name = file.NameWithoutExtension;
            if (view != null)
            {
                var viewportSize = view.Content.ViewportSize; // what is the size of the view

                double ratio = viewportSize.GetRatioToFit(MaxSize);
                var newWidth = (int)(viewportSize.Width * ratio);
                var newHeight = (int)(viewportSize.Height * ratio);

                var viewId = file.Content;
                var itemsControl = GetViewContainer(file, string.IsNullOrEmpty(view.Name) ? name : view.Name);
                var itemsCollection = (ObservableCollection<ScreenStateToolboxItem>)itemsControl.ItemsSource;

                foreach (var scene in view.Scenes)
                {
                    // Skips scenes already listed under this view, so loading the same file again
                    // does not duplicate items.
                    if (itemsCollection.All(state => state.SceneId != scene.Id))
                    {
                        // Read when the item is created and captured by the lambda below.
                        // Thumbnails of documents that are not open may update the disk cache,
                        // while open documents are rendered without writing it.
                        bool isOpen = _services.EnvironmentServices.IsOpen(file);
                        
                        // The thumbnail is rendered only when the item asks for its image, not
                        // during loading.
                        Func<ImageSource> imageProvider = () =>
                                                   _services.ThumbnailServices.GetThumbnail(viewId,
                                                                                            new
                                                                                                ViewThumbnailRenderOptions
                                                                                                    (scene.Id)
                                                                                                {
                                                                                                    UpdateDiskCache =
                                                                                                        !isOpen,
                                                                                                    Ratio =
                                                                                                        viewportSize
                                                                                                        .GetAspectRatio
                                                                                                        ()
                                                                                                });
                        
                        itemsCollection.Add(new ScreenStateToolboxItem(scene.Title, viewId, scene.Id,
                                                                       imageProvider, newWidth,
                                                                       newHeight));
                    }
                }
            }

            // Runs for every completed load, including non-view documents, to undo the hiding done
            // in LoadComponents.
            Dispatcher.BeginInvoke(() => WidgetContainer.Opacity = 1);
        }

        /// <summary>
        /// Returns the items host for a view file and creates its category on first use. The
        /// ItemsSource is always an ObservableCollection of ScreenStateToolboxItem, which
        /// DocumentLoaded casts to. New categories are inserted in header order and registered
        /// under the file's content reference.
        /// </summary>
        private ItemsControl GetViewContainer(File file, string viewName)
        {
            HeaderedContentControl hcc;
            if (!ContentControls.TryGetValue(file.Content, out hcc))
            {
                var itemsControl = new ItemsControl()
                                       {
                                           Style = Resources["DraggingResizablePanelStyle"] as Style,
                                           ItemsSource = new ObservableCollection<ScreenStateToolboxItem>()
                                       };
                hcc = new HeaderedContentControl
                          {
                              Header = viewName,
                              Style = Resources["HeaderedContentControlStyle"] as Style,
                              Content = itemsControl,
                              IsTabStop = false
                          };

                // New, unsaved files get no path tooltip; other files show their folder path on
                // hover.
                if (!file.IsNew)
                {
                    ToolTipService.SetToolTip(hcc,
                                              new ToolTip
                                                  {
                                                      Style =
                                                          Application.Current.Resources["TooltipStyle"] as Style,
                                                      Content = file.FullPathNoName
                                                  });
                }

                InsertCategory(hcc);

                ContentControls.Add(file.Content, hcc);
            }

            return ((ItemsControl)hcc.Content);
        }

        /// <summary>
        /// Scene-mode counterpart of GetViewContainer, keyed by category name and backed by an
        /// ObservableCollection of SceneToolboxItem.
        /// </summary>
        private ItemsControl GetSceneContainer(string category)
        {
            HeaderedContentControl hcc;
            if (!SceneContentControls.TryGetValue(category, out hcc))
            {
                var itemsControl = new ItemsControl()
                                       {
                                           Style = Resources["DraggingResizablePanelStyle"] as Style,
                                           ItemsSource = new ObservableCollection<SceneToolboxItem>()
                                       };
                hcc = new HeaderedContentControl
                          {
                              Header = category,
                              Style = Resources["HeaderedContentControlStyle"] as Style,
                              Content = itemsControl,
                              IsTabStop = false
                          };

                InsertCategory(hcc);
                SceneContentControls.Add(category, hcc);
            }

            return ((ItemsControl)hcc.Content);
        }

        /// <summary>
        /// Inserts a category before the first existing header that compares greater, which keeps
        /// the container sorted. For example, with "Alpha" and "Gamma" present, "Beta" goes in at
        /// index 1, and "Zeta" is appended at the end. Every child must be a HeaderedContentControl
        /// with a string header, because of the casts.
        /// </summary>
        private void InsertCategory(HeaderedContentControl categoryContent)
        {
            foreach (UIElement widget in WidgetContainer.Children)
            {
                var hcc = (HeaderedContentControl)widget;
                // Equal headers do not compare greater, so a duplicate header is placed after the
                // existing one.
                if (((string)hcc.Header).CompareTo(((string)categoryContent.Header)) > 0)
                {
                    var index = WidgetContainer.Children.IndexOf(widget);
                    WidgetContainer.Children.Insert(index, categoryContent);
                    return;
                }
            }

            WidgetContainer.Children.Add(categoryContent);
        }

        /// <summary>
        /// Starts a possible drag: the item captures the mouse so that moves and the release keep
        /// reaching it after the pointer leaves the toolbox.
        /// </summary>
        private void ToolboxItemControlMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var itemControl = (StateToolboxItemControl)sender;
            itemControl.CaptureMouse();
            // Unsubscribed again in the handler, so each capture adds exactly one subscription.
            itemControl.LostMouseCapture += ElementLostMouseCapture;

            _capturedItemControl = itemControl;
        }

        /// <summary>
        /// Capture can be lost outside the toolbox's control, for example to another element, and
        /// this handler then runs the same cleanup as a finished drag.
        /// </summary>
        private void ElementLostMouseCapture(object sender, MouseEventArgs e)
        {
            var itemControl = (StateToolboxItemControl)sender;
            itemControl.Cursor = Cursors.Arrow;
            itemControl.LostMouseCapture -= ElementLostMouseCapture;

            ReleaseMouseCaptureAndClearDragItem();
        }

        /// <summary>
        /// Shared cleanup for drop, cancel, double click and lost capture. It releases capture,
        /// disposes the drag control, empties the surface overlay and switches off the related
        /// surface adorners. The null checks make a second call, such as one from the lost-capture
        /// handler, find nothing left to release.
        /// </summary>
        private void ReleaseMouseCaptureAndClearDragItem()
        {
            if (_capturedItemControl != null)
            {
                _capturedItemControl.ReleaseMouseCapture();
                _capturedItemControl = null;
            }            
            ClearDragItem();
            _surfaceOverlay.Children.Clear();
            _services.DeacivateAssociateUIAdorners();
        }

        private void ClearDragItem()
        {
            if (_currentDraggingItem != null)
            {
                _currentDraggingItem.Dispose();
                _currentDraggingItem = null;
            }
        }

        /// <summary>
        /// Does nothing unless an item holds capture. The drag control is created only once the
        /// pointer first leaves the toolbox, so a press and release inside the toolbox stays a
        /// click. After that, each move updates the drop state, centres the control on the pointer
        /// and reports the same rectangle to the services.
        /// </summary>
        private void ToolboxItemControlMouseMove(object sender, MouseEventArgs e)
        {
            if (_capturedItemControl != null)
            {
                var mousePosition = e.GetPosition(_surfaceOverlay);
                var item = (ToolboxItemControl)sender;

                if (_surfaceOverlay.Children.Contains(_dragCursor))
                {
                    Canvas.SetLeft(_dragCursor, mousePosition.X);
                    Canvas.SetTop(_dragCursor, mousePosition.Y);
                    Canvas.SetZIndex(_dragCursor, DragCursorZIndex);
                    Canvas.SetZIndex(_dragCursor.Child, DragCursorZIndex);
                }

                var mouseInsideToolbox = MouseInsideToolbox(e);

                // Clearing the overlay first removes leftovers from an earlier drag, such as the
                // cursor image, before the new drag control is added.
                if (!mouseInsideToolbox && _currentDraggingItem == null)
                {
                    _surfaceOverlay.Children.Clear();                    
                    _currentDraggingItem = InitializeDragItem(item);
                    _surfaceOverlay.Children.Add(_currentDraggingItem.Control);
                    item.Cursor = Cursors.Arrow;

                    _surfaceOverlay.Children.Remove(_dragCursor);
                }

                if (_currentDraggingItem != null)
                {                                    
                    var control = _currentDraggingItem.Control;

                    // Dropping is blocked while the pointer is over the toolbox or on or beyond
                    // any edge of the overlay.
                    _dropDisabledOnCurrentDraggingItem = MouseOutsideSurface(mousePosition) || mouseInsideToolbox;
                    VisualStateManager.GoToState(control, _dropDisabledOnCurrentDraggingItem ? "DropDisabled" : "DropEnabled", true);

                    // Centring on the pointer: for a 60 by 40 control at pointer (100, 50), the
                    // top-left becomes (70, 30).
                    Canvas.SetLeft(control, mousePosition.X - (control.ActualWidth / 2));
                    Canvas.SetTop(control, mousePosition.Y - (control.ActualHeight / 2));

                    _services.ProcessScreenStateMove(new Rect(mousePosition.X - control.ActualWidth / 2, mousePosition.Y - control.ActualHeight / 2, control.ActualWidth, control.ActualHeight));
                }
            }
        }

        /// <summary>
        /// Checked in order. A second release on the same item within 300 ms is a double click and
        /// ends here, leaving the drag state to ItemDoubleClick. A release with no drag control or
        /// with dropping blocked only cleans up. Otherwise the item is released onto the surface if
        /// a hit test finds the canvas under the pointer.
        /// </summary>
        private void ToolboxItemControlMouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            if (CheckDoubleClick(_capturedItemControl))
            {
                return;
            }

            if (_currentDraggingItem == null || _dropDisabledOnCurrentDraggingItem)
            {
                ReleaseMouseCaptureAndClearDragItem();
                return;
            }

            var spawningElement = (ToolboxItemControl)sender;
            var toolboxItem = (ToolboxItem)spawningElement.DataContext;
            var mousePosition = e.GetPosition(Application.Current.RootVisual);

            // are we on canvas ?
            if (OnCanvas(mousePosition) && _currentDraggingItem != null)
            {
                var control = _currentDraggingItem.Control;
                // Uses the control's current Canvas position, which the last mouse move set,
                // rather than the release point, so the dropped rectangle matches what the user
                // saw.
                var arrangeRect = new Rect(Canvas.GetLeft(control), Canvas.GetTop(control), control.ActualWidth, control.ActualHeight);

                _services.ProcessScreenStateRelease(arrangeRect, toolboxItem);
            }            
            spawningElement.Cursor = Cursors.Arrow;
            ReleaseMouseCaptureAndClearDragItem();
        }        

        /// <summary>
        /// Escape cancels a drag in progress: local cleanup first, then the services are told so
        /// that they can undo any surface feedback.
        /// </summary>
        private void ToolboxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                ReleaseMouseCaptureAndClearDragItem();
                _services.ProcessScreenStateDragCancel();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Treats two releases on the same item no more than 300 ms apart as a double click. For
        /// example, a release at t=0 is recorded, and a second release at t=250 ms on the same item
        /// fires ItemDoubleClick and clears the time, so a third release starts over. A release on
        /// another item, or one that comes later, is recorded as the new first click.
        /// </summary>
        private bool CheckDoubleClick(ToolboxItemControl element)
        {
            if (_lastMouseDown != null && _lastItemMouseDown == element)
            {
                var now = DateTime.Now;
                if (now.Subtract(_lastMouseDown.Value).TotalMilliseconds <= 300)
                {
                    ItemDoubleClick(element);
                    _lastMouseDown = null;
                    return true;
                }
            }
            _lastMouseDown = DateTime.Now;
            _lastItemMouseDown = element;
            return false;
        }

        /// <summary>
        /// A double click ends any drag and, for screen-state items, activates the matching view
        /// and scene as a step; scene items do nothing further.
        /// </summary>
        private void ItemDoubleClick(object sender)
        {
            var item = (ToolboxItem)((FrameworkElement)sender).DataContext;
            ReleaseMouseCaptureAndClearDragItem();

            var screenStateToolboxItem = item as ScreenStateToolboxItem;
            if (screenStateToolboxItem != null)
            {
                _services.ActivateStep(screenStateToolboxItem.ViewId, screenStateToolboxItem.SceneId);
            }
        }

        /// <summary>
        /// Hit-tests the topmost element at the root-relative point and walks up its visual
        /// parents. The point counts as on the canvas only if the surface overlay or its container
        /// is an ancestor, so a point over another panel that covers the surface is rejected.
        /// </summary>
        private bool OnCanvas(Point position)
        {
            var element = VisualTreeHelper.FindElementsInHostCoordinates(position, Application.Current.RootVisual).FirstOrDefault();

            while (element != null)
            {
                if (element == _surfaceOverlay || element == _surfaceContainer)
                {
                    return true;
                }

                element = (UIElement)VisualTreeHelper.GetParent(element);
            }

            return false;
        }

        /// <summary>
        /// Uses inclusive bounds in the toolbox's own coordinates; a point exactly on the right or
        /// bottom edge still counts as inside.
        /// </summary>
        private bool MouseInsideToolbox(MouseEventArgs mouseEventArgs)
        {
            var mousePosition = mouseEventArgs.GetPosition(this);
            if (mousePosition.X < 0 || mousePosition.Y < 0 || mousePosition.X > ActualWidth || mousePosition.Y > ActualHeight)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses exclusive bounds: a point on any edge of the overlay, for example X = 0, already
        /// counts as outside.
        /// </summary>
        private bool MouseOutsideSurface(Point mousePosition)
        {
            return mousePosition.X <= 0 || mousePosition.Y <= 0 || mousePosition.X >= _surfaceOverlay.ActualWidth || mousePosition.Y >= _surfaceOverlay.ActualHeight;
        }

        private IDragControl InitializeDragItem(ToolboxItemControl item)
        {
            return item.GetDragControl(_services);
        }

        private void FilterTextChanged(object sender, TextChangedEventArgs e)
        {
            ApplyCurrentFilter();
        }

        /// <summary>
        /// Matches the search text against each category header, ignoring case. A matching category
        /// shows all its items, subject to the scene filters, while a non-matching one is collapsed
        /// and then shown again if any of its items match by name. The WidgetContainer check guards
        /// calls that arrive before the XAML parts exist.
        /// </summary>
        private void ApplyCurrentFilter()
        {
            if (WidgetContainer == null)
            {
                return;
            }

            foreach (var hcc in WidgetContainer.Children.OfType<HeaderedContentControl>())
            {
                var categoryItems = ((ItemsControl)hcc.Content).ItemsSource.OfType<ToolboxItem>();

                if (hcc.Header.ToString().ToLowerInvariant().Contains(Filtering.Text.ToLowerInvariant()))
                {
                    hcc.Visibility = Visibility.Visible;
                    ApplyItemsFilter(categoryItems, true, hcc);
                }
                else
                {
                    hcc.Visibility = Visibility.Collapsed;
                    ApplyItemsFilter(categoryItems, false, hcc);
                }
            }
        }

        private void ApplyItemsFilter(IEnumerable<ToolboxItem> categoryItems, bool isCategoryVisible, HeaderedContentControl category)
        {
            Gender gender;
            // A null IsChecked counts as not checked, so Male and 3 people are the fallbacks when
            // neither the Any option nor the specific option is set.
            if (GenderAny.IsChecked != null && GenderAny.IsChecked.Value)
            {
                gender = Gender.Both;
            }
            else
            {
                gender = GenderFemales.IsChecked != null && GenderFemales.IsChecked.Value ? Gender.Female : Gender.Male;
            }

            int numOfPeople;
            if (NPeopleAny.IsChecked != null && NPeopleAny.IsChecked.Value)
            {
                // Zero is passed to Scene.Filter when any number of people is allowed; otherwise
                // the value is 1 or 3.
                numOfPeople = 0;
            }
            else
            {
                numOfPeople = NPeopleOne.IsChecked != null && NPeopleOne.IsChecked.Value ? 1 : 3;
            }

            var chars = CharactersListBox.SelectedItems.Cast<CharacterItem>().ToList();
            // Assumes a place is always selected; ClearFilter resets the selection to the first
            // entry.
            var place = ((ComboBoxItem)PlaceFilter.SelectedValue).Content.ToString();

            if (isCategoryVisible)
            {
                // In scene mode a category is hidden until one of its scenes passes the filters,
                // so groups where nothing matches disappear. In screen mode a category whose
                // header matches stays visible.
                if (_loadScenes)
                {
                    category.Visibility = Visibility.Collapsed;
                }

                foreach (var categoryItem in categoryItems)
                {
                    // Each pass first resets every item to visible with no highlight, so results
                    // from an earlier filter never carry over.
                    categoryItem.FilterText = string.Empty;
                    categoryItem.Visibility = Visibility.Visible;
                    var scenItem = categoryItem as SceneToolboxItem;
                    if (scenItem != null)
                    {
                        var scene = scenItem.Scene;
                        if (!scene.Filter(gender, numOfPeople, place, chars.Select(c => c.Name)))
                        {
                            categoryItem.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            // show the category sicne at least one Scene is visible
                            category.Visibility = Visibility.Visible;
                        }
                    }
                }
            }
            else
            {
                foreach (var item in categoryItems)
                {
                    item.FilterText = string.Empty;
                    // Items that match by name get the FilterText property as their highlight
                    // text; the match itself is done against the search box text.
                    if (item.Name.ToLowerInvariant().Contains(Filtering.Text.ToLowerInvariant()))
                    {
                        item.FilterText = FilterText;
                        item.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        item.Visibility = Visibility.Collapsed;
                    }

                    var scenItem = item as SceneToolboxItem;
                    if (scenItem != null)
                    {
                        var scene = scenItem.Scene;
                        // Scene filters apply even when the name matched, so a scene must pass
                        // both to stay visible.
                        if (!scene.Filter(gender, numOfPeople, place, chars.Select(c => c.Name)))
                        {
                            item.Visibility = Visibility.Collapsed;
                        }
                    }

                    // if an item is visible show the category
                    if (item.Visibility == Visibility.Visible)
                        category.Visibility = Visibility.Visible;

                }
            }
        }

        private void FilterClicked(object sender, RoutedEventArgs e)
        {
            // A collapsed panel, with height 0, grows; any other height shrinks it, so the button
            // toggles the panel.
            if (FilterGrid.Height == 0)
            {
                ((Storyboard)Resources["sbGrow"]).Begin(this);
            }
            else
            {
                ((Storyboard)Resources["sbShrink"]).Begin(this);
            }
        }

        private void FilterChanged(object sender, RoutedEventArgs e)
        {
            ApplyCurrentFilter();
        }

        /// <summary>
        /// Resets every filter control to its default and refilters, so the whole list shows again
        /// except for what the search text still excludes.
        /// </summary>
        private void ClearFilter(object sender, RoutedEventArgs e)
        {
            GenderAny.IsChecked = true;
            NPeopleAny.IsChecked = true;
            PlaceFilter.SelectedIndex = 0;
            CharactersListBox.SelectedIndex = -1;
            ApplyCurrentFilter();
        }

        private void PickCharsClicked(object sender, RoutedEventArgs e)
        {
            if (CharacterSelectionPopUp.IsOpen)
            {
                CancelEditing();
            }
            else
            {
                CharacterSelectionPopUp.IsOpen = true;
            }
        }

        private void CancelEditing()
        {
            CharacterSelectionPopUp.IsOpen = false;
        }

        /// <summary>
        /// Keeps the picker open when focus moved onto one of its character entries, and returns
        /// focus to the button so that a later focus loss closes it again. Any other focus loss
        /// closes the picker.
        /// </summary>
        private void PickCharsLostFocus(object sender, RoutedEventArgs e)
        {
            if (FocusOnListbox())
            {
                PickCharacterButton.Focus();
            }
            else
            {
                CancelEditing();
            }
        }

        private bool FocusOnListbox()
        {
            var focusedElement = System.Windows.Input.FocusManager.GetFocusedElement() as ListBoxItem;
            if (focusedElement != null && focusedElement.DataContext is CharacterItem)
            {
                return true;
            }
            return false;
        }

        private void AnyHyperLinkOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            // Clearing the selection means no character restriction, and the same is done by the
            // ClearFilter handler.
            CharactersListBox.SelectedIndex = -1;
            ApplyCurrentFilter();
        }

        /// <summary>
        /// A fixed list of three characters with images from the scene resources folder; the names
        /// are what Scene.Filter compares against.
        /// </summary>
        private IEnumerable<CharacterItem> LoadCharacters()
        {
            return new List<CharacterItem>
                       {
                           new CharacterItem
                               {
                                   Name = "Diego", 
                                   Image = new Uri(CharactersResourcesPath + "DiegoCharacter.jpg", UriKind.Relative)
                               },
                           new CharacterItem
                               {
                                   Name = "Helena", 
                                   Image = new Uri(CharactersResourcesPath + "HelenaCharacter.jpg", UriKind.Relative)
                               },
                           new CharacterItem
                               {
                                   Name = "Family", 
                                   Image = new Uri(CharactersResourcesPath + "FamilyCharacter.jpg", UriKind.Relative)
                               },
                       };
        }

        /// <summary>
        /// Builds a comma list of the selected names and removes the trailing separator: two names
        /// become "A, B, " and then "A, B". With nothing selected the text stays empty, because
        /// Remove is only called on a non-empty string.
        /// </summary>
        private void CharactersListBoxOnSelectionChanged(object sender, SelectionChangedEventArgs selectionChangedEventArgs)
        {
            var chars = CharactersListBox.SelectedItems.Cast<CharacterItem>().ToList();
            var currentChars = string.Empty;
            chars.ForEach(c => currentChars += c.Name + ", ");
            CurrentCharacters.Text = string.IsNullOrEmpty(currentChars) ? currentChars : currentChars.Remove(currentChars.LastIndexOf(",", StringComparison.Ordinal), 2);
            ApplyCurrentFilter();
        }

        /// <summary>
        /// A click that lands directly on the background rectangle closes the character picker;
        /// clicks that start on other elements leave it open.
        /// </summary>
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            if (mouseButtonEventArgs.OriginalSource == BackgroundRectangle)
            {
                CancelEditing();
            }
        }
    }
}
