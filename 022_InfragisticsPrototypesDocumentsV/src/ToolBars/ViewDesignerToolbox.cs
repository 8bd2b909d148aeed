using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Toolbars;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// View Designer's toolbox UI container.
    /// </summary>
    public partial class ViewDesignerToolbox : UserControl, IDisposable
    {
        #region Constants
        /// <summary>
        /// This is the collapsed height of the layers row and the floor for drag resizing. It
        /// matches the row's MinHeight in XAML.
        /// </summary>
        private const int MinRowHeight = 42;
        /// <summary>
        /// The layers row opens to this height when a header click toggles it out of the collapsed
        /// state.
        /// </summary>
        private const int DefaultHeight = 500;
        #endregion //Constants

        #region Members
        private bool _disposed;
        private ViewDesignSurface _surface;
        private Canvas _surfaceOverlay;
        private UIElementsToolbox _toolbox;
        private ScreenPartsToolbox _screenPartsToolbox;
        private FrameworkElement _elementsAndLayersHeader;
        private Point _previousPosition;
        private bool _mouseMove, _eventsRegistered;
        private ViewDesignerToolboxContentWithScreenParts _screenPartsContent;
        #endregion //Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewDesignerToolbox"/> class.
        /// </summary>
        /// <remarks>
        /// Creation Date: 11/30/2010
        /// </remarks>
        public ViewDesignerToolbox()
        {
            this.InitializeComponent();
            this.LayersPanelExpander.Loaded += this.ViewDesignerToolboxLoaded;
            this.LayersPanelExpander.Unloaded += this.ViewDesignerToolboxUnloaded;
            this.SizeChanged += ViewDesignerToolboxSizeChanged;
        }
        #endregion

        #region Properties
        private Panel UIElementsContainer { get; set; }
        private Panel ScreenPartsContainer { get; set; }
        #endregion //Properties

        #region Methods
        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <remarks>
        /// Creation Date: 2011.01.05
        /// </remarks>
        public void Dispose()
        {
            // Unhooked first so a resize raised during teardown cannot bind to a surface that is
            // being cleared.
            this.LayersPanel.SizeChanged -= OnLayersPanelSizeChanged;
            this.LayersPanel.Dispose();
            this.DocumentToolbox.SetToolboxOpen = null;
            if (this._toolbox != null)
            {
                this.UIElementsContainer.Children.Remove(this._toolbox);
                this._toolbox.Dispose();
                this._toolbox = null;
            }

            // ScreenPartsContainer is set only when the surface supports screen parts.
            if (this._screenPartsToolbox != null && this.ScreenPartsContainer != null)
            {
                this.ScreenPartsContainer.Children.Remove(this._screenPartsToolbox);
                this._screenPartsToolbox.Dispose();
                this._screenPartsToolbox = null;
            }

            this._surface = null;
            this._surfaceOverlay = null;
            this._elementsAndLayersHeader = null;
            this._disposed = true;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Initializes the specified view design surface.
        /// </summary>
        /// <param name="surface">The view design surface.</param>
        /// <param name="surfaceOverlay">The surface overlay.</param>
        /// <remarks>
        /// Creation Date: 2011.07.04
        /// </remarks>
        public void Initialize(ViewDesignSurface surface, Canvas surfaceOverlay)
        {
            // After Dispose, the layers panel and toolboxes are already released, so a late
            // Initialize is ignored.
            if (this._disposed)
            {
                return;
            }
            if (surface.Services.SupportsScreenParts())
            {
                // The plain elements content is replaced with a variant that also hosts screen
                // parts. It is removed first because both would otherwise occupy row 0.
                this.ExpandersGrid.Children.Remove(this.ElementsContent);
                this._screenPartsContent = new ViewDesignerToolboxContentWithScreenParts();
                this.UIElementsContainer = this._screenPartsContent.UIElementsContainer;
                this.ExpandersGrid.Children.Add(this._screenPartsContent);
                this.ScreenPartsContainer = this._screenPartsContent.ScreenPartsContainer;
            }
            else
            {
                this.UIElementsContainer = this.ElementsContent.UIElementsContainer;
            }

            this._surface = surface;
            this._surfaceOverlay = surfaceOverlay;

            this._toolbox = this._surface.Container.GetExportedValue<UIElementsToolbox>();
            this._toolbox.Initialize(this._surface.Services, this._surfaceOverlay);

            this.UIElementsContainer.Children.Add(this._toolbox);

            if (ScreenPartsContainer != null)
            {
                this._screenPartsToolbox = this._surface.Container.GetExportedValue<ScreenPartsToolbox>();
                this._screenPartsToolbox.Initialize(this._surface.Services, this._surfaceOverlay);
                this._screenPartsToolbox.ShowScreenPartsAction = this.ShowScreenParts;

                this.ScreenPartsContainer.Children.Add(this._screenPartsToolbox);
            }

            // The layers panel binds only while it has visible height. OnLayersPanelSizeChanged
            // binds and unbinds it as it opens and collapses.
            if (this.LayersPanel.ActualHeight > 0)
            {
                this.LayersPanel.Bind(this._surface.Services);
            }

            this.LayersPanel.SizeChanged += OnLayersPanelSizeChanged;

            this.DocumentToolbox.UpdateToolboxOpened(surface.Services.EnvironmentServices.UserRoot.Profile.ViewDesignerToolboxOpened);
            // The opened state is first restored from the user profile, then written back to it on
            // every change.
            this.DocumentToolbox.SetToolboxOpen = toolboxOpened =>
                {
                    surface.Services.EnvironmentServices.UserRoot.Profile.ViewDesignerToolboxOpened = toolboxOpened;
                };
        }

        private void ShowScreenParts()
        {
            if (this._screenPartsContent != null)
            {
                this.DocumentToolbox.UpdateToolboxOpened(true);
                this._screenPartsContent.SelectScreenParts();
            }
        }

        private void OnLayersPanelSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Binding happens only on the transition from zero or empty height to a positive
            // height, so repeated resizes do not bind again. Collapsing to zero unbinds.
            if (e.NewSize.Height > 0 && 
                (e.PreviousSize.IsEmpty || 
                 e.PreviousSize.Height == 0))

            {
                this.LayersPanel.Bind(this._surface.Services);
            }
            else if (e.NewSize.Height == 0 || e.NewSize.IsEmpty)
            {
                this.LayersPanel.Unbind();
            }
        }

        #endregion

        #region Event handling methods

        /// <summary>
        /// Handles the Loaded event of the ViewDesignerToolbox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        /// <remarks>
        /// Creation Date: 12/07/2010
        /// </remarks>
        private void ViewDesignerToolboxLoaded(object sender, RoutedEventArgs e)
        {
            
            // The header is created by the HeaderTemplate, so it can only be found in the visual
            // tree after Loaded.
            this._elementsAndLayersHeader = this.LayersPanelExpander.FindVisualChildByType<FrameworkElement>(
                element => element.Name == "ElementsAndLayersHeader");
            this._elementsAndLayersHeader.MouseLeftButtonDown += ElementsAndLayersHeaderMouseLeftButtonDown;
        }

        /// <summary>
        /// Handles the Unloaded event of the ViewDesignerToolbox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        /// <remarks>
        /// Creation Date: 12/07/2010
        /// </remarks>
        private void ViewDesignerToolboxUnloaded(object sender, RoutedEventArgs e)
        {
            if (this._elementsAndLayersHeader != null)
            {
                this.UnregisterMouseEvents();
                this._elementsAndLayersHeader.MouseLeftButtonDown -= this.ElementsAndLayersHeaderMouseLeftButtonDown;
            }
        }

        void ViewDesignerToolboxSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The layers row is capped so the elements row keeps at least its MinHeight. For
            // example, a 600 high grid with a MinHeight of 100 gives a cap of 500.
            this.LayersPanelRowDefinition.MaxHeight = this.ExpandersGrid.ActualHeight - this.UIElementsRowDefinition.MinHeight;
        }

        /// <summary>
        /// Handles the LeftMouseButtonDown event of the ElementsAndLayersHeader control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        /// <remarks>
        /// Creation Date: 12/07/2010
        /// </remarks>
        private void ElementsAndLayersHeaderMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging starts only if capture succeeds. The flag prevents the handlers from being
            // attached twice.
            if (!this._elementsAndLayersHeader.CaptureMouse() || this._eventsRegistered)
            {
                return;
            }

            this._previousPosition = e.GetPosition(this);
            this._elementsAndLayersHeader.MouseLeftButtonUp += this.ElementsAndLayersHeaderMouseLeftButtonUp;
            this._elementsAndLayersHeader.MouseMove += this.ElementsAndLayersHeaderMouseMove;
            this._elementsAndLayersHeader.LostMouseCapture += this.ElementsAndLayersHeaderLostMouseCapture;
            this._eventsRegistered = true;
        }

        /// <summary>
        /// Handles the LostMouseCapture event of the ElementsAndLayersHeader control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
        /// <remarks>
        /// Creation Date: 12/07/2010
        /// </remarks>
        private void ElementsAndLayersHeaderLostMouseCapture(object sender, MouseEventArgs e)
        {
            this.UnregisterMouseEvents();
        }

        /// <summary>
        /// Handles the MouseMove event of the ElementsAndLayersHeader control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
        /// <remarks>
        /// Creation Date: 12/07/2010
        /// </remarks>
        private void ElementsAndLayersHeaderMouseMove(object sender, MouseEventArgs e)
        {
            var currentPosition = e.GetPosition(this);
            // Dragging upward gives a positive offset and grows the layers row. For example, a
            // move from Y=300 to Y=280 adds 20.
            double offset = this._previousPosition.Y - currentPosition.Y;
            double newLayersPanelCellHeight = Math.Max(this.LayersPanelRowDefinition.Height.Value + offset, MinRowHeight);
            this.LayersPanelRowDefinition.Height = new GridLength(newLayersPanelCellHeight);
            this._previousPosition = currentPosition;
            this._mouseMove = true;
        }

        /// <summary>
        /// Handles the LeftMouseButtonUp event of the ElementsAndLayersHeader control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        /// <remarks>
        /// Creation Date: 12/07/2010
        /// </remarks>
        private void ElementsAndLayersHeaderMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A press and release with no movement counts as a click. It toggles between the
            // collapsed 42 and the default 500. Any other height collapses to 42.
            if (!this._mouseMove)
            {
                this.LayersPanelRowDefinition.Height = this.LayersPanelRowDefinition.Height.Value == MinRowHeight
                                                             ? new GridLength(DefaultHeight)
                                                             : new GridLength(MinRowHeight);
            }
            this.UnregisterMouseEvents();
        }

        /// <summary>
        /// Unregisters the mouse events.
        /// </summary>
        /// <remarks>
        /// Creation Date: 12/07/2010
        /// </remarks>
        private void UnregisterMouseEvents()
        {
            // This runs on button up, lost capture and unload, so it must be safe to call more
            // than once. Releasing capture here can raise LostMouseCapture, which comes back into
            // this method.
            this._mouseMove = false;
            this._elementsAndLayersHeader.MouseLeftButtonUp -= this.ElementsAndLayersHeaderMouseLeftButtonUp;
            this._elementsAndLayersHeader.MouseMove -= this.ElementsAndLayersHeaderMouseMove;
            this._elementsAndLayersHeader.LostMouseCapture -= this.ElementsAndLayersHeaderLostMouseCapture;
            this._elementsAndLayersHeader.ReleaseMouseCapture();
            this._eventsRegistered = false;
        }
        #endregion
        #endregion //Methods
    }
}
