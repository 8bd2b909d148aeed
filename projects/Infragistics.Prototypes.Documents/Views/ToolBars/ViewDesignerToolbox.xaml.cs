/*
 * Side panel that hosts the UI elements toolbox, an optional screen parts toolbox and a layers
 * panel in a grid of expanders. Initialize picks the layout depending on whether the surface
 * supports screen parts, creates the toolboxes from the surface's container, and wires the open
 * state to the user profile. The layers panel is bound to the surface services only while it has a
 * height. Dragging the elements-and-layers header resizes the layers row, and a plain click
 * toggles it between a minimum and a default height.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public partial class ViewDesignerToolbox : UserControl, IDisposable
    {
        /// <summary>
        /// Heights in device-independent pixels: the smallest the layers row can be dragged to, and
        /// the height a click restores from that minimum.
        /// </summary>
        private const int MinRowHeight = 42;
        private const int DefaultHeight = 500;

        /// <summary>
        /// Set by Dispose, after which Initialize does nothing.
        /// </summary>
        private bool _disposed;
        private ViewDesignSurface _surface;
        private UIElementsToolbox _toolbox;
        private ScreenPartsToolbox _screenPartsToolbox;
        /// <summary>
        /// Set in Initialize, either to the screen parts layout's container or to ElementsContent's
        /// container.
        /// </summary>
        private Panel UIElementsContainer { get; set; }
        private Panel ScreenPartsContainer { get; set; }
        private FrameworkElement _elementsAndLayersHeader;
        /// <summary>
        /// Pointer position relative to this control at the last drag step, used to compute each
        /// vertical delta.
        /// </summary>
        private Point _previousPosition;
        /// <summary>
        /// Records whether the pointer moved since the press, which separates a drag from a click
        /// on release.
        /// </summary>
        private bool _mouseMove;
        /// <summary>
        /// Keeps a second press from attaching the drag handlers twice.
        /// </summary>
        private bool _eventsRegistered;
        private ViewDesignerToolboxContentWithScreenParts screenPartsContent;

        /// <summary>
        /// Loaded and Unloaded are hooked on the expander, whose visual children hold the header
        /// found in ViewDesignerToolboxLoaded.
        /// </summary>
        public ViewDesignerToolbox()
        {
            this.InitializeComponent();
            this.LayersPanelExpander.Loaded += ViewDesignerToolboxLoaded;
            this.LayersPanelExpander.Unloaded += ViewDesignerToolboxUnloaded;
            this.SizeChanged += ViewDesignerToolboxSizeChanged;
        }

        /// <summary>
        /// Each toolbox is removed from its container before it is disposed. Clearing
        /// SetToolboxOpen stops further writes to the profile.
        /// </summary>
        public void Dispose()
        {
            this.LayersPanel.SizeChanged -= this.OnLayersPanelSizeChanged;
            this.LayersPanel.Dispose();
            this.DocumentToolbox.SetToolboxOpen = null;

            if (this._toolbox != null)
            {
                UIElementsContainer.Children.Remove(this._toolbox);

                this._toolbox.Dispose();
                this._toolbox = null;
            }

            if (this._screenPartsToolbox != null && this.ScreenPartsContainer != null)
            {
                this.ScreenPartsContainer.Children.Remove(this._screenPartsToolbox);

                this._screenPartsToolbox.Dispose();
                this._screenPartsToolbox = null;
            }

            this._surface = null;
            this._elementsAndLayersHeader = null;

            this._disposed = true;
        }

        /// <summary>
        /// Order matters here: the layout must be chosen first so that UIElementsContainer and
        /// ScreenPartsContainer exist before the toolboxes are added to them. ScreenPartsContainer
        /// is set only in the screen parts layout, which decides whether a screen parts toolbox is
        /// created.
        /// </summary>
        public void Initialize(ViewDesignSurface surface, IShellServices shellServices, Canvas surfaceOverlay)
        {
            if (this._disposed)
            {
                return;
            }

            if (surface.Services.SupportsScreenParts())
            {
                this.ExpandersGrid.Children.Remove(this.ElementsContent);
                this.screenPartsContent = new ViewDesignerToolboxContentWithScreenParts();
                this.UIElementsContainer = this.screenPartsContent.UIElementsContainer;
                this.ExpandersGrid.Children.Add(this.screenPartsContent);
                this.ScreenPartsContainer = this.screenPartsContent.ScreenPartsContainer;
            }
            else
            {
                this.UIElementsContainer = this.ElementsContent.UIElementsContainer;
            }

            this._surface = surface;

            this._toolbox = this._surface.Container.GetExportedValue<UIElementsToolbox>();
            this._toolbox.Initialize(this._surface.Services, shellServices, surfaceOverlay);
            this.UIElementsContainer.Children.Add(this._toolbox);

            if (this.ScreenPartsContainer != null)
            {
                this._screenPartsToolbox = this._surface.Container.GetExportedValue<ScreenPartsToolbox>();
                this._screenPartsToolbox.Initialize(this._surface.Services, shellServices, surfaceOverlay);
                this._screenPartsToolbox.ShowScreenPartsAction = this.ShowScreenParts;
                this.ScreenPartsContainer.Children.Add(this._screenPartsToolbox);
                this.screenPartsContent.InnerDataContext = this._screenPartsToolbox.DataContext;
            }

            // Binds now only if the panel already has a height; otherwise OnLayersPanelSizeChanged
            // binds when it first grows.
            if (this.LayersPanel.ActualHeight > 0)
            {
                this.LayersPanel.Bind(this._surface.Services);
            }
            
            this.LayersPanel.SizeChanged += this.OnLayersPanelSizeChanged;

            // Restores the open state from the profile, and the callback writes every later change
            // back.
            this.DocumentToolbox.UpdateToolboxOpened(surface.Services.EnvironmentServices.UserRoot.Profile.ViewDesignerToolboxOpened);

            this.DocumentToolbox.SetToolboxOpen = (toolboxOpened) =>
            {
                surface.Services.EnvironmentServices.UserRoot.Profile.ViewDesignerToolboxOpened = toolboxOpened;
            };
        }

        /// <summary>
        /// Does nothing outside the screen parts layout; otherwise it opens the toolbox and selects
        /// the screen parts section.
        /// </summary>
        public void ShowScreenParts()
        {
            if (this.screenPartsContent != null)
            {
                this.DocumentToolbox.UpdateToolboxOpened(true);
                this.screenPartsContent.SelectScreenParts();
            }
        }

        /// <summary>
        /// Binds on the change from zero or empty height to a positive one, and unbinds when the
        /// height drops to zero. A resize between two positive heights does nothing.
        /// </summary>
        private void OnLayersPanelSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.NewSize.Height > 0 && (e.PreviousSize.IsEmpty || e.PreviousSize.Height == 0))
            {
                this.LayersPanel.Bind(this._surface.Services);
            }
            else if (e.NewSize.Height == 0 || e.NewSize.IsEmpty)
            {
                this.LayersPanel.Unbind();
            }
        }

        private void ViewDesignerToolboxLoaded(object sender, RoutedEventArgs e)
        {
            this._elementsAndLayersHeader = this.LayersPanelExpander.FindVisualChildByType<FrameworkElement>(element => element.Name == "ElementsAndLayersHeader", false);
            this._elementsAndLayersHeader.MouseLeftButtonDown += ElementsAndLayersHeaderMouseLeftButtonDown;
        }

        /// <summary>
        /// The drag handlers are cleared only if the header was found on load.
        /// </summary>
        private void ViewDesignerToolboxUnloaded(object sender, RoutedEventArgs e)
        {
            if (this._elementsAndLayersHeader != null)
            {
                this.UnregisterMouseEvents();
                this._elementsAndLayersHeader.MouseLeftButtonDown -= ElementsAndLayersHeaderMouseLeftButtonDown;
            }
        }

        /// <summary>
        /// Keeps the UI elements row at least its minimum height. For example, a grid of 800 with a
        /// minimum of 200 caps the layers row at 600.
        /// </summary>
        private void ViewDesignerToolboxSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.LayersPanelRowDefinition.MaxHeight = this.ExpandersGrid.ActualHeight - this.UIElementsRowDefinition.MinHeight;
        }

        /// <summary>
        /// A drag starts only if capture succeeds and no drag is already registered. The start
        /// position is recorded before the move handler can use it.
        /// </summary>
        private void ElementsAndLayersHeaderMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!this._elementsAndLayersHeader.CaptureMouse() || this._eventsRegistered)
            {
                return;
            }

            this._previousPosition = e.GetPosition(this);
            this._elementsAndLayersHeader.MouseLeftButtonUp += ElementsAndLayersHeaderMouseLeftButtonUp;
            this._elementsAndLayersHeader.MouseMove += ElementsAndLayersHeaderMouseMove;
            this._elementsAndLayersHeader.LostMouseCapture += ElementsAndLayersHeaderLostMouseCapture;
            this._eventsRegistered = true;
        }

        private void ElementsAndLayersHeaderLostMouseCapture(object sender, MouseEventArgs e)
        {
            this.UnregisterMouseEvents();
        }

        /// <summary>
        /// Moving up grows the layers row. For example, a previous Y of 300 and a current Y of 280
        /// give a delta of 20, so a height of 200 becomes 220. The result never drops below
        /// MinRowHeight.
        /// </summary>
        private void ElementsAndLayersHeaderMouseMove(object sender, MouseEventArgs e)
        {
            Point currentPosition = e.GetPosition(this);
            double deltaY = this._previousPosition.Y - currentPosition.Y;
            double newHeight = Math.Max(this.LayersPanelRowDefinition.Height.Value + deltaY, MinRowHeight);
            this.LayersPanelRowDefinition.Height = new GridLength(newHeight);
            this._previousPosition = currentPosition;
            this._mouseMove = true;
        }

        /// <summary>
        /// A press and release without movement toggles the row: at exactly 42 it opens to 500, and
        /// at any other height it collapses to 42.
        /// </summary>
        private void ElementsAndLayersHeaderMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!this._mouseMove)
            {
                this.LayersPanelRowDefinition.Height =
                    this.LayersPanelRowDefinition.Height.Value == MinRowHeight ?
                    new GridLength(DefaultHeight) :
                    new GridLength(MinRowHeight);
            }

            this.UnregisterMouseEvents();
        }

        /// <summary>
        /// The handlers are detached before the capture is released, so the LostMouseCapture raised
        /// by the release does not re-enter this method.
        /// </summary>
        private void UnregisterMouseEvents()
        {
            this._mouseMove = false;
            this._elementsAndLayersHeader.MouseLeftButtonUp -= ElementsAndLayersHeaderMouseLeftButtonUp;
            this._elementsAndLayersHeader.MouseMove -= ElementsAndLayersHeaderMouseMove;
            this._elementsAndLayersHeader.LostMouseCapture -= ElementsAndLayersHeaderLostMouseCapture;
            this._elementsAndLayersHeader.ReleaseMouseCapture();
            this._eventsRegistered = false;
        }
    }
}
