using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Infragistics.Controls.Layouts.Primitives;
using System.Windows.Automation.Peers;
using System.Windows.Controls.Primitives;
using System.Collections.ObjectModel;

namespace Infragistics.Controls.Layouts
{
	/// <summary>
	/// Abstract base control representing an item that can be placed and resized using the <see cref="XamDockManager"/> control.
	/// </summary>
	[TemplatePart(Name = "HeaderElem", Type = typeof(FrameworkElement))]
	[TemplatePart(Name = "ResizableBorderLeft", Type = typeof(UIElement))]
	[TemplatePart(Name = "ResizableBorderTop", Type = typeof(UIElement))]
	[TemplatePart(Name = "ResizableBorderBottom", Type = typeof(UIElement))]
	[TemplatePart(Name = "ResizableBorderRight", Type = typeof(UIElement))]
	[TemplatePart(Name = "ResizeableBorderTopLeft", Type = typeof(UIElement))]
	[TemplatePart(Name = "ResizeableBorderTopRight", Type = typeof(UIElement))]
	[TemplatePart(Name = "ResizeableBorderBottomLeft", Type = typeof(UIElement))]
	[TemplatePart(Name = "ResizeableBorderBottomRight", Type = typeof(UIElement))]
	public abstract class PaneBase : Control, INotifyPropertyChanged, ICommandTarget, ISupportDockIndicators, IProvidePropertyPersistenceSettings
	{
		#region Private Members

		/// <summary>
		/// Minimum number of pixels of a floating pane (header height vertically, pane width
		/// horizontally) that position clamping keeps inside the host.
		/// </summary>
		private const int VisibleRestrictionLimit = 10;

		private XamDockManager _dock;
		private ContainerPane _owner;
		private ContainerPane _previousOwner;
		private DockIndicator _indicator;

		private UIElement _resizableBorderLeft;
		private UIElement _resizableBorderTop;
		private UIElement _resizableBorderBottom;
		private UIElement _resizableBorderRight;
		private UIElement _resizeableBorderTopLeft;
		private UIElement _resizeableBorderTopRight;
		private UIElement _resizeableBorderBottomLeft;
		private UIElement _resizeableBorderBottomRight;
		private FrameworkElement _header;

		private bool _isMouseDown;
		private bool _isDragging;
		private bool _isResizing;
		private Point _offsetPoint;
		private Point _originalPoint;

		private Popup _previewPopup;
		private PreviewIndicator _previewIndicator;

		private Size _originalSize;

		private ISupportDockIndicators _indicatorSupporter;
		private bool _isFloatingInternal;

		private bool _noUpdate;
		private bool _setFloatingNoRestore;
		private bool _setFloatingNoBackup;
		private bool _ignoreLoaded;
		/// <summary>
		/// The last visibility handled, compared by VerifyCurrentVisibility.
		/// </summary>
		private Visibility _currentVisibility;
		private FrameworkElement _currentMaximizedElement;
		private double _startFloatLeft;
		private double _startFloatTop;
		private double _startWidth;
		private double _startHeight;
		private bool _wasMaximized;
		private bool _firstTimeEnsured;
		/// <summary>
		/// -1 in both fields means no position has been saved before maximizing.
		/// </summary>
		private double _backupFloatLeft = -1;
		private double _backupFloatTop = -1;
		private Point _currentDraggingPoint;

		private IProvideDockType _currentDockType;
		/// <summary>
		/// One history item per state, written by BackupPane and read by RestorePaneFromBackup.
		/// </summary>
		private Dictionary<PaneState, PaneHistoryLogItem> _historyLog;
		private PaneState _stateBeforePaneClosed;
		private MouseEventArgs _draggingMouseEventArgs = null;
		private bool _floatHeightSet;
		private bool _floatWidthSet;
		private WeakEventHandler<PaneBase, Content, EventArgs> _contentResizeHandler;
		private WeakEventHandler<PaneBase, FrameworkElement, SizeChangedEventArgs> _rootResizedHandler;
		#endregion //Private Members

		#region Events

		/// <summary>
		/// Occurs when the property value changes
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region Dependency Properties

		#region Location

		/// <summary>
		/// This is a Dependency Property definition and exposes the orginiation location of this <see cref="PaneBase"/>.
		/// </summary>
		public static readonly DependencyProperty LocationProperty = DependencyProperty.Register(
		"Location",
		typeof(XamDockLocation),
		typeof(PaneBase),
		new PropertyMetadata(LocationChanged));

		/// <summary>
		/// Gets or sets the originating location of this <see cref="PaneBase"/>.
		/// </summary>
		public XamDockLocation Location
		{
			get { return (XamDockLocation)this.GetValue(LocationProperty); }
			set { this.SetValue(LocationProperty, value); }
		}

		private static void LocationChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			PaneBase pane = (PaneBase)obj;

			pane.OnPropertyChanged("Location");
			pane.OnLocationChanged();
		}

		#endregion //Location

		#region IsFloating

		/// <summary>
		/// This is a Dependency Property definition and exposes whether this pane is floating.
		/// </summary>
		public static readonly DependencyProperty IsFloatingProperty =
			DependencyProperty.Register("IsFloating", typeof(bool), typeof(PaneBase), new PropertyMetadata(IsFloatingChanged));

		/// <summary>
		/// Gets or sets whether this pane is floating.
		/// </summary>
		public bool IsFloating
		{
			get { return (bool)this.GetValue(IsFloatingProperty); }
			set { this.SetValue(IsFloatingProperty, value); }
		}

		private static void IsFloatingChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			PaneBase pane = (PaneBase)obj;

			// In a design tool the change is ignored, including the property notifications.
			if (DesignerProperties.IsInDesignTool)
				return;

			pane.OnIsFloatingChanging();

			// Before anything else, an owner without any float size is sized first.
			if (pane.IsFloating)
			{
				if (pane.OwnerPane != null && double.IsNaN(pane.OwnerPane.FloatHeight) && double.IsNaN(pane.OwnerPane.FloatWidth))
					pane.OwnerPane.EnsureFloatingSize();

				// Set before the manager and visibility checks, so IsFloatingResovled follows the
				// new value even when the floating work below is skipped.
				pane._isFloatingInternal = true;

				//set floating properties
				if (pane.XamDockManager != null && pane.Visibility == Visibility.Visible)
				{
					//fire pane floating event
					XamDockManager dockManager = pane.XamDockManager;

					bool isCancel = dockManager.OnPaneFloating(pane);
					if (!isCancel)
					{
						// The backup is taken before the pane leaves its container, because the
						// history needs the current owner and index.
						if (!pane._setFloatingNoBackup)
						{
							if (pane.OwnerPane != null && pane.OwnerPane.DocumentContentHost != null)
							{
								pane.BackupPane(PaneState.DockAsTabbedDocument);
							}
							else if (pane.OwnerPane == null || !pane.OwnerPane.IsFloatingResovled)
							{
								// PreviousContainerPane is set to the current owner only while the
								// backups run. This makes CreateHistory's override resolve to the
								// live owner rather than a stale one. Every descendant is backed
								// up as Dock so each can return later.
								var previousContainer = pane.PreviousContainerPane;
								pane.PreviousContainerPane = pane.OwnerPane;
								var descendantPanes = pane.GetAllPanes();
								foreach (PaneBase descendantPane in descendantPanes)
								{
									descendantPane.BackupPane(PaneState.Dock);
								}
								pane.PreviousContainerPane = previousContainer;
							}
						}

						// Float size is taken while the pane is still laid out docked, before
						// RemoveFromContainer. It reads ActualWidth and ActualHeight.
						pane.EnsureFloatingSize();

						pane.RemoveFromContainer();
						dockManager.FloatingPanesInternal.Add(pane);
						dockManager.OpenPane(pane);
						pane.EnsureFloatLeftPositionRestricted();
						pane.EnsureFloatTopPositionRestricted();				
						// DockSize is reset so that a later dock starts from the container's
						// sizing rather than a stale size.
						pane.DockSize = new Size(0, 0);
						if(!pane._setFloatingNoRestore)
							pane.RestorePaneFromBackup(PaneState.Float);						
						pane.HookRootContainerSizeChange(); 
						dockManager.OnPaneFloated(pane);
					}
					else
					{
						// The floating was cancelled by the PaneFloating handler. A running drag
						// is ended as cancelled, and IsFloating is set back, which re-enters this
						// handler through the false branch.
						if (pane._isDragging)
						{
							pane.EndDrag(new Point(0, 0), true);
						}
						pane.IsFloating = false;
					}
				}
			}
			else
			{
				pane._isFloatingInternal = false;
				//close popup
				pane.ClosePopup();
				// The floating Height and Width are preserved as the float size, then cleared to
				// NaN so the docked layout sizes the pane.
				pane.FloatHeight = pane.Height;
				pane.FloatWidth = pane.Width;
				pane.DockSize = new Size(0, 0);
				pane.Width = Double.NaN;
				pane.Height = Double.NaN;
				
				if(pane.XamDockManager != null)
					pane.XamDockManager.FloatingPanesInternal.Remove(pane);

				if (!pane._setFloatingNoRestore)
					pane.RestorePaneFromBackup(PaneState.Dock);
				pane.UnhookRootContainerSizeChange();

			}
			pane.OnPropertyChanged("IsFloating");
			pane.OnIsFloatingChanged();
		}

		#endregion //IsFloating

		#region FloatHeight

		/// <summary>
		/// This is a Dependency Property definition and exposes this panes desired height when it is floating.
		/// </summary>
		public static readonly DependencyProperty FloatHeightProperty =
		 DependencyProperty.Register(
			   "FloatHeight",
			   typeof(double),
			   typeof(PaneBase),
			   new PropertyMetadata(double.NaN, FloatHeightChanged));

		/// <summary>
		/// Gets or sets this panes desired height when it is floating.
		/// </summary>
		public double FloatHeight
		{
			get { return (double)this.GetValue(FloatHeightProperty); }
			set { this.SetValue(FloatHeightProperty, value); }
		}

		private static void FloatHeightChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			PaneBase pane = (PaneBase)obj;

			pane.OnPropertyChanged("FloatHeight");

			// Only a floating pane applies the float size to Height; docked panes keep it for
			// later.
			if (pane.IsFloating)
				pane.Height = pane.FloatHeight;

			pane.FloatHeightChanged();

		}

		#endregion //FloatHeight

		#region FloatWidth

		/// <summary>
		/// This is a Dependency Property definition and exposes this panes desired width when it is floating.
		/// </summary>
		public static readonly DependencyProperty FloatWidthProperty =
		 DependencyProperty.Register(
			   "FloatWidth",
			   typeof(double),
			   typeof(PaneBase),
			   new PropertyMetadata(double.NaN, FloatWidthChanged));

		/// <summary>
		/// Gets or sets this panes desired width when it is floating.
		/// </summary>
		public double FloatWidth
		{
			get { return (double)this.GetValue(FloatWidthProperty); }
			set { this.SetValue(FloatWidthProperty, value); }
		}

		private static void FloatWidthChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			PaneBase pane = (PaneBase)obj;

			pane.OnPropertyChanged("FloatWidth");

			if (pane.IsFloating)
				pane.Width = pane.FloatWidth;

			pane.FloatWidthChanged();

		}

		#endregion //FloatWidth

		#region FloatTop

		/// <summary>
		/// This is a Dependency Property definition and exposes apporximately where this pane is anchored on the Y axis, when floating, relative in the XamDockManger.
		/// </summary>
		public static readonly DependencyProperty FloatTopProperty =
			DependencyProperty.Register("FloatTop", typeof(double), typeof(PaneBase), new PropertyMetadata(FloatTopChanged));

		/// <summary>
		/// Gets or sets where this pane is anchored on the Y axis when floating.
		/// </summary>
		public double FloatTop
		{
			get { return (double)this.GetValue(FloatTopProperty); }
			set { this.SetValue(FloatTopProperty, value); }
		}

		private static void FloatTopChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			PaneBase pane = (PaneBase)obj;
			pane.OnPropertyChanged("FloatTop");

			// Every change is clamped; the clamp writes back under _noUpdate.
			pane.EnsureFloatTopPositionRestricted();
		}

		#endregion //FloatTop

		#region FloatLeft

		/// <summary>
		/// This is a Dependency Property definition and exposes apporximately where this pane is anchored on the X axis, when floating, relative in the XamDockManger.
		/// </summary>
		public static readonly DependencyProperty FloatLeftProperty =
			DependencyProperty.Register("FloatLeft", typeof(double), typeof(PaneBase), new PropertyMetadata(FloatLeftChanged));

		/// <summary>
		/// Gets or sets where this pane is anchored on the X axis when floating.
		/// </summary>
		public double FloatLeft
		{
			get { return (double)this.GetValue(FloatLeftProperty); }
			set { this.SetValue(FloatLeftProperty, value); }
		}

		private static void FloatLeftChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			PaneBase pane = (PaneBase)obj;
			pane.OnPropertyChanged("FloatLeft");

			pane.EnsureFloatLeftPositionRestricted();
		}

		#endregion //FloatLeft

		#region SplitWeight

		/// <summary>
		/// This is a Dependency Property definition and exposes the weight this pane should be given when it is docked.
		/// </summary>
		public static readonly DependencyProperty SplitWeightProperty =
		 DependencyProperty.Register(
			   "SplitWeight",
			   typeof(double),
			   typeof(PaneBase),
			   new PropertyMetadata(1.0, SplitWeightChanged));

		/// <summary>
		/// Gets or sets the weight this pane should be given when it is docked.
		/// </summary>
		public double SplitWeight
		{
			get { return (double)this.GetValue(SplitWeightProperty); }
			set { this.SetValue(SplitWeightProperty, value); }
		}

		private static void SplitWeightChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			PaneBase pane = target as PaneBase;

			pane.OnPropertyChanged("SplitWeight");
			RefreshAll(pane);
		}

		#endregion //SplitWeight

		#region PaneLocation

		/// <summary>
		/// Gets the location of how this counts as for presentation purposes.
		/// </summary>
		public virtual PaneLocation PaneLocation
		{
			get
			{
				// Floating takes priority over Location.
				if (this.IsFloating)
					return PaneLocation.Floating;
				else if (this.Location == XamDockLocation.Right)
					return PaneLocation.DockedRight;
				else if (this.Location == XamDockLocation.Top)
					return PaneLocation.DockedTop;
				else if (this.Location == XamDockLocation.Left)
					return PaneLocation.DockedLeft;
				else if (this.Location == XamDockLocation.Bottom)
					return PaneLocation.DockedBottom;

				return PaneLocation.Unknown;
			}
		}

		#endregion //PaneLocation

		#region IsMaximized

		/// <summary>
		/// This is a Dependency Property definition and exposes whether this pane should maximized to fill the <see cref="XamDockManager"/>.
		/// </summary>
		public static readonly DependencyProperty IsMaximizedProperty =
			DependencyProperty.Register("IsMaximized", typeof(bool), typeof(PaneBase), new PropertyMetadata(IsMaximizedChanged));

		/// <summary>
		/// Gets or sets whether this pane is maximized.
		/// </summary>
		public bool IsMaximized
		{
			get { return (bool)this.GetValue(IsMaximizedProperty); }
			set { this.SetValue(IsMaximizedProperty, value); }
		}

		private static void IsMaximizedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			PaneBase pane = (PaneBase)obj;

			if (pane.IsMaximized)
				pane.EnsurePaneIsMaximized();
			else
				pane.EnsurePaneIsNotMaximized();
		}

		#endregion //IsMaximized

		#region CloseButtonVisibility

		/// <summary>
		/// This is a Dependency Property definition and exposes whether this pane can be closed from the user showing and hiding the associated close buttons.
		/// </summary>
		public static readonly DependencyProperty CloseButtonVisibilityProperty =
			DependencyProperty.Register("CloseButtonVisibility", typeof(Visibility), typeof(PaneBase), new PropertyMetadata(CloseButtonVisibilityChanged));

		/// <summary>
		/// Gets or sets the visibility of the close buttons of this pane.
		/// </summary>
		public Visibility CloseButtonVisibility
		{
			get { return (Visibility)this.GetValue(CloseButtonVisibilityProperty); }
			set { this.SetValue(CloseButtonVisibilityProperty, value); }
		}

		private static void CloseButtonVisibilityChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			PaneBase pane = (PaneBase)obj;
			pane.EnsureVisualStates(false);
			pane.OnCloseButtonVisibilityChanged();
		}

		#endregion //CloseButtonVisibility

		#region WindowPositionMenuVisibility

		/// <summary>
		/// This is a Dependency Property definition and exposes whether the user can see the window position menu.
		/// </summary>
		public static readonly DependencyProperty WindowPositionMenuVisibilityProperty =
			DependencyProperty.Register("WindowPositionMenuVisibility", typeof(Visibility), typeof(PaneBase), new PropertyMetadata(Visibility.Visible, WindowPositionMenuVisibilityChanged));

		/// <summary>
		/// Gets or sets the visibility of the window position menu.
		/// </summary>
		public Visibility WindowPositionMenuVisibility
		{
			get { return (Visibility)this.GetValue(WindowPositionMenuVisibilityProperty); }
			set { this.SetValue(WindowPositionMenuVisibilityProperty, value); }
		}

		private static void WindowPositionMenuVisibilityChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			PaneBase pane = (PaneBase)obj;

			pane.EnsureVisualStates(true);
		} 

		#endregion //WindowPositionMenuVisibility

		#region ResizeBorderThickness

		/// <summary>
		/// This is a Dependency Property definition and exposes the thicknes of the resize borders that a user may click to resize a floating pane.
		/// </summary>
		public static readonly DependencyProperty ResizeBorderThicknessProperty =
			DependencyProperty.Register("ResizeBorderThickness", typeof(double), typeof(PaneBase), new PropertyMetadata((double)5, ResizeBorderThicknessChanged));

		/// <summary>
		/// Gets or sets the thickness of the resize borders of a floating pane.
		/// </summary>
		public double ResizeBorderThickness
		{
			get { return (double)this.GetValue(ResizeBorderThicknessProperty); }
			set { this.SetValue(ResizeBorderThicknessProperty, value); }
		}

		private static void ResizeBorderThicknessChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
		}

		#region ResizeType

		/// <summary>
		/// This is a Dependency Property definition and exposes what this pane should do when resizing.
		/// </summary>
		protected static readonly DependencyProperty ResizeTypeProperty =
		 DependencyProperty.RegisterAttached(
			   "ResizeType",
			   typeof(ResizeType),
			   typeof(ContentPane), null);

		/// <summary>
		/// Returns the current Resize Type.
		/// </summary>
		/// <param name="element">The element.</param>
		protected static ResizeType GetResizeType(UIElement element)
		{
			return (ResizeType)element.GetValue(ResizeTypeProperty);
		}

		/// <summary>
		/// Sets the current Resize Type.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <param name="type">The <see cref="ResizeType"/></param>
		protected static void SetResizeType(UIElement element, ResizeType type)
		{
			element.SetValue(ResizeTypeProperty, type);
		}

		#endregion //ResizeType

		#endregion //ResizeBorderThickness

		#region DockedResizingType

		/// <summary>
		/// This property is used to help indicate where this pane should show its resizing indicator.
		/// </summary>
		internal static readonly DependencyProperty DockedResizingTypeProperty =
		 DependencyProperty.Register(
			  "DockedResizeIndicatorLocation",
			  typeof(Nullable<XamDockLocation>),
			  typeof(PaneBase),
			  new PropertyMetadata(DockedResizingTypeChanged));

		/// <summary>
		/// A null value maps to the NoResizing visual state.
		/// </summary>
		internal Nullable<XamDockLocation> DockedResizeIndicatorLocation
		{
			get { return (Nullable<XamDockLocation>)GetValue(DockedResizingTypeProperty); }
			set { SetValue(DockedResizingTypeProperty, value); }
		}

		private static void DockedResizingTypeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			PaneBase pane = (PaneBase)obj;

			pane.EnsureVisualStates(false);
		}

		#endregion //DockedResizingType

		#endregion //Dependency Properties

		#region Constructor

		/// <summary>
		/// Instantiates an instance of the <see cref="PaneBase"/> class.
		/// </summary>
		protected PaneBase()
		{
			_previewPopup = new Popup();
			_previewIndicator = new PreviewIndicator();
			_previewPopup.Child = _previewIndicator;
			_indicator = new DockIndicator();
			RefreshCommands();
			_currentVisibility = Visibility.Visible;
			DockSize = new Size(0, 0);

			// handledEventsToo is true, so a click that a child handles still closes unpinned
			// panes and reaches PaneMouseButtonDown. Bringing the pane to front and focusing it
			// only happen for unhandled clicks.
			this.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(PaneBase_MouseLeftButtonDown), true);

			this.Unloaded += new RoutedEventHandler(PaneBase_Unloaded);
			this.Loaded += new RoutedEventHandler(PaneBase_Loaded);
			this.LayoutUpdated += new EventHandler(PaneBase_LayoutUpdated);

			_historyLog = new Dictionary<PaneState, PaneHistoryLogItem>();
			this.SizeChanged += new SizeChangedEventHandler(PaneBase_SizeChanged); 
		}

		#endregion //Constructor

		#region Base Class Overrides

		#region OnApplyTemplate

		/// <summary>
		/// Applies the control template associated with this control.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Drag state is saved before the old header is unhooked. After the new template is
			// wired, the drag is restarted on the new header and the last move is replayed, so a
			// drag in progress survives re-templating.
			bool wasDragging = _isDragging;
			bool wasMouseDown = _isMouseDown;
			Point offset = _offsetPoint;
			MouseEventArgs mea = _draggingMouseEventArgs;

			#region Header

			if (_header != null)
			{
				_header.RemoveHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(Header_MouseLeftButtonDown));
				_header.RemoveHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler(Header_MouseLeftButtonUp));
				_header.MouseMove -= new MouseEventHandler(Header_MouseMove);
				_header.LostMouseCapture -= new MouseEventHandler(Header_LostMouseCapture);
				_header.MouseRightButtonUp -= new MouseButtonEventHandler(Header_MouseRightButtonUp);

				if (wasDragging || wasMouseDown)
					_header.ReleaseMouseCapture();				
			}

			_header = base.GetTemplateChild("HeaderElem") as FrameworkElement;

			if (_header != null)
			{
				// Header handlers also receive events already handled by child elements.
				_header.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(Header_MouseLeftButtonDown), true);
				_header.AddHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler(Header_MouseLeftButtonUp), true);
				_header.MouseMove += new MouseEventHandler(Header_MouseMove);
				_header.LostMouseCapture += new MouseEventHandler(Header_LostMouseCapture);
				_header.MouseRightButtonUp += new MouseButtonEventHandler(Header_MouseRightButtonUp);

			}

			#endregion //Header

			#region Border
			
			_resizableBorderTop = this.SetupResizeElement(_resizableBorderTop, "ResizableBorderTop", ResizeType.Top);
			_resizableBorderLeft = this.SetupResizeElement(_resizableBorderLeft, "ResizableBorderLeft", ResizeType.Left);
			_resizableBorderRight = this.SetupResizeElement(_resizableBorderRight, "ResizableBorderRight", ResizeType.Right);
			_resizableBorderBottom = this.SetupResizeElement(_resizableBorderBottom, "ResizableBorderBottom", ResizeType.Bottom);
			_resizeableBorderTopLeft = this.SetupResizeElement(_resizeableBorderTopLeft, "ResizeableBorderTopLeft", ResizeType.TopLeft);
			_resizeableBorderTopRight = this.SetupResizeElement(_resizeableBorderTopRight, "ResizeableBorderTopRight", ResizeType.TopRight);
			_resizeableBorderBottomLeft = this.SetupResizeElement(_resizeableBorderBottomLeft, "ResizeableBorderBottomLeft", ResizeType.BottomLeft);
			_resizeableBorderBottomRight = this.SetupResizeElement(_resizeableBorderBottomRight, "ResizeableBorderBottomRight", ResizeType.BottomRight);

			#endregion //Border

			EnsureVisualStates(true);

			if (_header != null)
			{
				if (wasMouseDown)
					this.StartDragFloating(offset, false);
				if (wasDragging)
					this.Header_MouseMove(_header, mea);
			}

			// The owner recomputes its min and max sizes with the new template.
			if (OwnerPane != null)
				OwnerPane.InvalidateMinMax();
		}

		#endregion //OnApplyTemplate

		#region OnLostFocus

		/// <summary>
		/// Handles the LostFocus event of the underlying control.
		/// </summary>
		protected override void OnLostFocus(RoutedEventArgs e)
		{
			base.OnLostFocus(e);
			HasFocus = false;
		}

		#endregion //OnLostFocus

		#region OnGotFocus

		/// <summary>
		/// Handles the GotFocus event of the underlying control.
		/// </summary>
		protected override void OnGotFocus(RoutedEventArgs e)
		{
			// HasFocus is set before the base call so that handlers raised from it see the new
			// value.
			HasFocus = true;
			base.OnGotFocus(e);
		}

		#endregion //OnGotFocus

		#region OnMouseEnter

		/// <summary>
		/// Handles the MouseEnter event of the underlying control.
		/// </summary>
		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
			IsMouseOver = true;
		}

		#endregion //OnMouseEnter

		#region OnMouseLeave

		/// <summary>
		/// Handles the MouseLeave event of the underlying control.
		/// </summary>
		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			IsMouseOver = false;
		}

		#endregion //OnMouseLeave

		#region OnKeyDown

		/// <summary>
		/// Handles the KeyDown event of the underlying control.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (this._isDragging)
			{
				// Ctrl during a drag hides the indicator and preview. Escape ends the drag as
				// cancelled at the last drag point.
				if (e.Key == Key.Ctrl)
				{
					if (_indicator.IsOpen)
						_indicator.IsOpen = false;

					if (_previewPopup.IsOpen)
					{
						IGPopupHelper.ClosePopup(_previewPopup);
					}
				}
				else if (e.Key == Key.Escape)
				{
					EndDrag(_currentDraggingPoint, true);
				}
			}
			else if (this._isResizing)
			{
				if(this.IsFloating)
				{
					if (e.Key == Key.Escape)
					{
						// Escape restores the geometry recorded when the resize began.
						EndResize(true);

						if (_resizableBorderLeft != null)
							_resizableBorderLeft.ReleaseMouseCapture();

						if (_resizableBorderTop != null)
							_resizableBorderTop.ReleaseMouseCapture();

						if (_resizableBorderRight != null)
							_resizableBorderRight.ReleaseMouseCapture();

						if (_resizableBorderBottom != null)
							_resizableBorderBottom.ReleaseMouseCapture();
					}
				}
			}

		}

		#endregion //OnKeyDown

		#region OnKeyUp

		/// <summary>
		/// Handles the KeyUp event of the underlying control.
		/// </summary>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);

			if (this._isDragging)
			{
				// Releasing Ctrl shows the indicators again at the last drag point.
				if (e.Key == Key.Ctrl)
				{
					OnDragging(_currentDraggingPoint);
				}
			}
		}

		#endregion //OnKeyUp

		#region OnCreateAutomationPeer

		/// <summary>
		/// Override of OnCreateAutomationPeer method
		/// </summary>
		/// <returns>Created PaneBaseAutomationPeer instance.</returns>
		/// <remarks>
		/// <para class="body">Owner UI Automation framework calls this method to instantiate a peer class.</para>
		/// </remarks>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new Infragistics.AutomationPeers.PaneBaseAutomationPeer(this); 
		}

		#endregion //OnCreateAutomationPeer
		#endregion //Base Class Overrides

		#region Properties

		#region Public Properties

		#region XamDockManager

		/// <summary>
		/// Gets or sets the <see cref="XamDockManager"/> that owns this pane.
		/// </summary>
		public XamDockManager XamDockManager
		{
			get
			{
				return _dock;
			}
			// For a closed pane, the closed-pane registration moves to the new manager. The backup
			// uses the state matching where the pane is, so reopening it restores it there.
			// EnsurePaneIsMaximized at the end reapplies maximizing against the new manager and
			// does nothing when not maximized.
			protected internal set
			{
				if (_dock != value)
				{
					if (_dock != null)
					{
						if (this.Visibility == System.Windows.Visibility.Collapsed)
						{
							_dock.UnregisterClosedPane(this);
						}

						_dock.PaneContainer.UnregisterPopup(_previewPopup);
					}

					XamDockManager oldManager = _dock;
					_dock = value;

					if (_dock != null)
					{
						if (this.Visibility == System.Windows.Visibility.Collapsed)
						{
							if (this.IsFloatingResovled)
							{
								this.BackupPane(PaneState.Float);							
							}
							else if (this.OwnerPane != null && this.OwnerPane.DocumentContentHost != null)
							{
								this.BackupPane(PaneState.DockAsTabbedDocument);
							}
							else
							{
								this.BackupPane(PaneState.Dock);
							}
							_dock.RegisterClosedPane(this);
						}

						_dock.PaneContainer.RegisterPopup(_previewPopup);
					}

					OnXamDockManagerAssigned(oldManager);
					OnPropertyChanged("XamDockManager");
					this.EnsurePaneIsMaximized();
				}
			}
		}

		#endregion //XamDockManager

		#region OwnerPane

		/// <summary>
		/// Gets or sets a panes that owns this pane.
		/// </summary>
		/// <value>The owner pane.</value>
		[Browsable(false)]
		public ContainerPane OwnerPane
		{
			get
			{
				return _owner;
			}
			protected internal set
			{
				if (_owner != value)
				{
					ContainerPane oldOwner = _owner;
					_owner = value;
					this.OnOwnerPaneAssigned(oldOwner);
					_previousOwner = oldOwner;
					this.OnPropertyChanged("OwnerPane");
				}
			}
		}

		#endregion //OwnerPane

		#region PreviousContainerPane

		internal ContainerPane PreviousContainerPane { get; set; } 

		#endregion //PreviousContainerPane

		#region DockSize

		/// <summary>
		/// Gets or sets the size of this pane when it is docked for presentation purposes.
		/// </summary>
		protected internal Size DockSize { get; set; }

		#endregion //DockSize

		#region PreviewDockSize

		/// <summary>
		/// Gets or sets the size of how big the transition size is when resizing locked panes.
		/// </summary>
		protected internal Size PreviewDockSize { get; set; }

		#endregion //PreviewDockSize

		#region DockSizeScaled

		internal double DockSizeScaled { get; set; }

		internal double DockSizeScaledPreview { get; set; }

		#endregion //DockSizeScaled

		#region PrevWidth/PrevHeight

		internal double PrevWidth { get; set; }

		internal double PrevHeight { get; set; }

		#endregion //PrevWidth/PrevHeight

		#region IsMouseOver

		/// <summary>
		/// Gets whether the mouse is over this pane.
		/// </summary>
		protected bool IsMouseOver { get; set; }

		#endregion //IsMouseOver

		#region HasFocus

		/// <summary>
		/// Gets whether the this pane has focus.
		/// </summary>
		protected bool HasFocus { get; set; }

		#endregion //HasFocus

		#region SupportsDocking

		/// <summary>
		/// Gets whether the given pane supports docking.
		/// </summary>
		protected internal virtual bool SupportsDocking
		{
			// Only floating panes offer the dock action.
			get { return this.IsFloating; }
		}

		#endregion //SupportsDocking

		#region SupportsFloating

		/// <summary>
		/// Gets whether the given pane supports floating.
		/// </summary>
		protected internal virtual bool SupportsFloating
		{
			// A pane already inside a floating tree cannot be floated again or unpinned.
			get { return !this.IsFloatingResovled; }
		}

		#endregion //SupportsFloating

		#region SupportsUnpinning

		/// <summary>
		/// Gets whether the given pane supports auto-hide.
		/// </summary>
		protected internal virtual bool SupportsUnpinning
		{
			get { return !this.IsFloatingResovled; }
		}
		#endregion //SupportsUnpinning

		#region CanPaneBeAddedToContainer

		/// <summary>
		/// Gets whether the pane can be added to a container.
		/// </summary>
		protected internal virtual bool CanPaneBeAddedToContainer
		{
			// Only docked, visible panes can be added to a container.
			get { return this.IsFloating == false && this.Visibility == Visibility.Visible; }
		}

		#endregion //CanPaneBeAddedToContainer

		#region ElementToCenterIndicatorTo

		/// <summary>
		/// Gets the element to center the indicator that displays docking instructions to.
		/// </summary>
		protected FrameworkElement ElementToCenterIndicatorTo
		{
			get { return this; }
		}

		#endregion //ElementToCenterIndicatorTo

		#region ResolvedSupportedDockTypes

		/// <summary>
		/// Gets a list of <see cref="DockType"/>s that are supported by this pane.
		/// </summary>
		/// <param name="pane">The pane that is being dragged.</param>
		protected virtual SupportedDockTypes ResolveSupportedDockType(PaneBase pane)
		{
			return SupportedDockTypes.None;
		}

		#endregion //ResolvedSupportedDockTypes

		#region IsPinnedResolved

		/// <summary>
		/// Gets whether the pane will stay open for users or auto-hide when the mouse is moved away.
		/// </summary>
		protected virtual bool IsPinnedResolved { get { return true; } }

		#endregion //IsPinnedResolved

		#region IsFloatingResovled


		/// <summary>
		/// Gets whether this pane is floating starting at the top most pane in the hierarchy.
		/// </summary>
		protected internal bool IsFloatingResovled
		{
			// Reads the root pane's internal flag rather than IsFloating. The flag is set at the
			// start of IsFloatingChanged, so it is current while the change handlers run.
			get
			{
				PaneBase pane = this;
				while (pane.OwnerPane != null)
				{
					pane = pane.OwnerPane;
				}

				return pane._isFloatingInternal;
			}
		}

		#endregion IsFloatingResovled

		#region RestrictToManager

		/// <summary>
		/// Gets whether this pane can float outside the given <see cref="XamDockManager"/>.
		/// </summary>
		protected virtual bool RestrictToManager
		{
			get { return !IsFloatingResovled; }
		}

		#endregion //RestrictToManager

		#region IsSilent

		internal bool IsSilent
		{
			get
			{
				return _setFloatingNoBackup && _setFloatingNoRestore;
			}
		} 

		#endregion //IsSilent

		#region SetIsFloatingSilently

		/// <summary>
		/// Changes IsFloating with both backup and restore suppressed; IsSilent is true only during
		/// this call. It is used when panes are re-parented by code that manages histories itself.
		/// </summary>
		internal void SetIsFloatingSilently(bool value)
		{
			_setFloatingNoRestore = true;
			_setFloatingNoBackup = true;
			this.IsFloating = value;
			_setFloatingNoRestore = false;
			_setFloatingNoBackup = false;
		}

		/// <summary>
		/// Backup still happens but the saved float position is not applied. A pane dragged out
		/// therefore stays under the cursor.
		/// </summary>
		internal void SetIsFloatingNoRestore(bool value)
		{
			_setFloatingNoRestore = true;
			this.IsFloating = value;
			_setFloatingNoRestore = false;
		}

		#endregion //SetIsFloatingSilently

		#region RootVisual

		/// <summary>
		/// Out of browser, the window content of the manager (or of this pane) is the root;
		/// otherwise the application's root visual is used.
		/// </summary>
		internal UIElement RootVisual
		{
			get
			{
				if (Application.Current.IsRunningOutOfBrowser)
				{
					DependencyObject elem = this.XamDockManager;

					if (elem == null)
						elem = this;

					Window w = Window.GetWindow(elem);

					if(w != null)
						return w.Content;
				}

				return Application.Current.RootVisual;
			}
		} 

		#endregion //RootVisual

		#endregion //Public Properties

		#endregion //Properties

		#region Methods

		#region Public Methods

		#region BringToFront

		/// <summary>
		/// Brings this pane to the front if it is floating and the <see cref="DockType.FloatInFront"/>.
		/// </summary>
		/// <remarks>
		/// <para class="note">
		/// <b>Note:</b> It is not guaranteed that the pane will always be in front as popups may open later, focus and mouse events in the browser can affect this too.
		/// </para>
		/// </remarks>
		public void BringToFront()
		{
			// Only floating panes with a manager are raised; OpenPane also reopens their popup.
			if (this.IsFloating && this.XamDockManager != null)
			{
				this.XamDockManager.PaneContainer.BringToFront(this);
				this.XamDockManager.OpenPane(this);
			}

		}

		#endregion //BringToFront

		#region DockPane

		/// <summary>
		/// Docks this pane A Pane cannot be docked if IsFloating is False, On Demand for unpinned panes or in a <see cref="TabGroupPane"/>.
		/// </summary>
		public virtual void DockPane()
		{
		}
		#endregion //DockPane

		#region InvalidatePanes
		/// <summary>
		/// Invalidates the panes when when the properties are changed.
		/// </summary>
		public virtual void InvalidatePanes()
		{
			this.InvalidateMeasure();
			EnsureVisualStates(false);


		}
		#endregion //InvalidatePanes

		#region DockAsTabbedDocument

		/// <summary>
		/// Docks this pane as a tabbed document in the document <see cref="SplitPane"/>, if it exists.
		/// </summary>
		public virtual void DockAsTabbedDocument()
		{
		} 
		#endregion //DockAsTabbedDocument

		#region ClosePane

		/// <summary>
		/// Closes this pane by setting <see cref="Visibility"/> to <b>Visibility.Collapsed</b>.
		/// </summary>
		public virtual void ClosePane()
		{
			if (this.Visibility != Visibility.Collapsed)
			{
				this.Visibility = Visibility.Collapsed;
				// _currentVisibility is updated so the next layout pass does not raise
				// OnVisibilityChanged a second time.
				_currentVisibility = System.Windows.Visibility.Collapsed;
				this.OnVisibilityChanged();
			}
		}

		#endregion //ClosePane

		#region OpenPane

		/// <summary>
		/// Opens this pane by setting <see cref="Visibility"/> to <b>Visibility.Visible</b>.
		/// </summary>
		public virtual void OpenPane()
		{
			OpenPane(true);
		}

		/// <summary>
		/// Opens this pane by setting <see cref="Visibility"/> to <b>Visibility.Visible</b>.
		/// </summary>
		/// <param name="fireVisChanged">Whether to fire the visibility change event.</param>
		protected virtual void OpenPane(bool fireVisChanged)
		{
			// fireVisChanged is false when a cancelled close reopens the pane, so
			// OnVisibilityChanged is not run again.
			if (this.Visibility != Visibility.Visible)
			{
				this.Visibility = Visibility.Visible;
				_currentVisibility = System.Windows.Visibility.Visible;

				if (fireVisChanged)
				{
					this.OnVisibilityChanged();
				}

				RefreshCommands();
			}
		}

		#endregion //OpenPane

		#endregion //Public Methods

		#region Protected/Internal Methods

		#region CreateStorage

		/// <summary>
		/// Creates the object that stores the layout of this pane.
		/// </summary>
		protected internal abstract PanePersistenceInfo CreateStorage();

		#endregion //CreateStorage

		#region OnXamDockManagerAssigned

		/// <summary>
		/// Invoked when the <see cref="XamDockManager "/> for this pane is set.
		/// </summary>
		/// <param name="previous"></param>
		protected virtual void OnXamDockManagerAssigned(XamDockManager previous) 
		{
			Action pinnedPaneClosedDelegate = null;

			if(previous != null)
			{
				previous.PaneContainer.UnregisterPane(this);

				if (this.IsFloating)
					previous.FloatingPanesInternal.Remove(this);

				previous.UnregisterPane(this);
			}

			if (this.XamDockManager != null)
			{
				this.XamDockManager.PaneContainer.RegisterPane(this);

				// A floating visible pane joins the new manager's floating list once. Its
				// container removal, clamping and sizing run on a later dispatcher turn, and only
				// if it is still floating then.
				if (this.IsFloating && this.Visibility == Visibility.Visible)
				{
					if (!this.XamDockManager.FloatingPanesInternal.Contains(this))
						this.XamDockManager.FloatingPanesInternal.Add(this);

					this.XamDockManager.OpenPane(this);

					this.Dispatcher.BeginInvoke(pinnedPaneClosedDelegate ?? (pinnedPaneClosedDelegate =delegate()
					{
						if (this.IsFloating)
						{
							this.RemoveFromContainer();
					    	this.EnsureFloatLeftPositionRestricted();
							this.EnsureFloatTopPositionRestricted();
							this.EnsureFloatingSize();
						}
					}
						));
					
				}

				this.XamDockManager.RegisterPane(this);

                #region BUG 109738

                // A docked pane keeps an explicit Height or Width as its float size, if none was
                // set, and clears it so that the docked layout sizes it.
                if (!this.IsFloating)
                {
                    if (!Double.IsNaN(this.Height))
                    {
                        if (Double.IsNaN(this.FloatHeight))
                            this.FloatHeight = this.Height;

                        this.Height = Double.NaN;
                    }

                    if (!Double.IsNaN(this.Width))
                    {
                        if (Double.IsNaN(this.FloatWidth))
                            this.FloatWidth = this.Width;

                        this.Width = Double.NaN;
                    }
                }

                #endregion //BUG 109738

            }

			_indicator.XamDock = this.XamDockManager;
		}

		#endregion //OnXamDockManagerAssigned

		#region OnOwnerPaneAssigned

		/// <summary>
		/// Invoked when the <see cref="OwnerPane "/> for this pane is set.
		/// </summary>
		/// <param name="previous"></param>
		protected virtual void OnOwnerPaneAssigned(ContainerPane previous)
		{
			EnsureVisualStates(true);
		}

		#endregion //OnOwnerPaneAssigned

		#region OnLocationChanged

		/// <summary>
		/// Invoked when the location of this pane has changed, see <see cref="Location"/> for more details.
		/// </summary>
		protected virtual void OnLocationChanged()
		{
		}

		#endregion //OnLocationChanged

		#region EnsureVisualStates

		/// <summary>
		/// Ensures whether the current display is properly configured.
		/// </summary>
		protected internal virtual void EnsureVisualStates(bool refreshCommands)
		{
			// A floating pane never shows a docked resize indicator.
			if (this.IsFloating)
			{
				VisualStateManager.GoToState(this, "NoResizing", false);

				if (this.IsMaximized)
				{
					VisualStateManager.GoToState(this, "FloatingMaximized", false);
				}
				else
				{
					VisualStateManager.GoToState(this, "Floating", false);
				}
			}
			else
			{
				VisualStateManager.GoToState(this, "NotFloating", false);

				switch (DockedResizeIndicatorLocation)
				{
					case XamDockLocation.Left:
						{
							VisualStateManager.GoToState(this, "LeftResizing", false);
							break;
						}
					case XamDockLocation.Top:
						{
							VisualStateManager.GoToState(this, "TopResizing", false);
							break;
						}
					case XamDockLocation.Right:
						{
							VisualStateManager.GoToState(this, "RightResizing", false);
							break;
						}
					case XamDockLocation.Bottom:
						{
							VisualStateManager.GoToState(this, "BottomResizing", false);
							break;
						}
					case null:
						{
							VisualStateManager.GoToState(this, "NoResizing", false);
							break;
						}
				}
			}

			if (this.IsFloatingResovled)
				VisualStateManager.GoToState(this, "FloatingResolved", false);
			else
				VisualStateManager.GoToState(this, "NotFloatingResolved", false);

			// Flow direction follows the manager when there is one.
			FlowDirection fD = this.XamDockManager != null ? this.XamDockManager.FlowDirection : this.FlowDirection;

			if (fD == FlowDirection.LeftToRight)
				VisualStateManager.GoToState(this, "LTR", false);
			else
				VisualStateManager.GoToState(this, "RTL", false);

			if (this.XamDockManager != null && this.XamDockManager.DocumentContentHost != null)
			{
				VisualStateManager.GoToState(this, "DocumentContentHostEnabled", false);
			}
			else
			{
				VisualStateManager.GoToState(this, "DocumentContentHostDisabled", false);
			}

			if (this.CloseButtonVisibility == Visibility.Visible)
				VisualStateManager.GoToState(this, "CloseButtonVisible", false);
			else
                VisualStateManager.GoToState(this, "CloseButtonCollapsed", false);

			if (this.WindowPositionMenuVisibility == Visibility.Visible)
				VisualStateManager.GoToState(this, "WindowPositionMenuVisible", false);
			else
				VisualStateManager.GoToState(this, "WindowPositionMenuCollapsed", false);

			if (refreshCommands)
				RefreshCommands();
		} 

		#endregion //EnsureVisualStates

		#region EndDrag

		/// <summary>
		/// Ends floating and will either move the location or will reset it. If released over an indicator it will do its docking operation.
		/// </summary>
		/// <param name="p">Where it was released.</param>
		/// <param name="cancel">Whether to revert to previous position.</param>
		protected virtual void EndDrag(Point p, bool cancel)
		{
			this._isMouseDown = false;
			this._isDragging = false;
			this._header.ReleaseMouseCapture();
			_draggingMouseEventArgs = null;

			IGPopupHelper.ClosePopup(_previewPopup);

			bool docked = false;

			if (_currentDockType != null)
			{
				_currentDockType.OnMouseLeaveDockType();
				_currentDockType = null;
			}

			if (this._indicator.IsOpen)
			{
				IProvideDockType ipdt = null;

				#region IPT in Indiciator

				// The drop target is searched in the indicator popup first, then the root visual,
				// then the pane container, the same order the preview uses.
				List<UIElement> elementsAtPoint = new List<UIElement>(VisualTreeHelper.FindElementsInHostCoordinates(p, _indicator.RootPopupPanel));

				ipdt = CheckForDockType(elementsAtPoint);

				#endregion //IPT in Indiciator

				#region IPT in Main

				if (ipdt == null || ipdt.DockType == null)
				{
					elementsAtPoint = new List<UIElement>(VisualTreeHelper.FindElementsInHostCoordinates(p, this.RootVisual));
					ipdt = CheckForDockType(elementsAtPoint);
				}

				#endregion //IPT in Main

				#region IPT in Manager'

				if (ipdt == null || ipdt.DockType == null)
				{
					elementsAtPoint = new List<UIElement>(VisualTreeHelper.FindElementsInHostCoordinates(p, XamDockManager.PaneContainer.RootElement));
					ipdt = CheckForDockType(elementsAtPoint);
				}

				#endregion //IPT in Manager'

				if (ipdt != null && ipdt.DockType != null)
				{
					// Docks through the supporter that the last OnDragging found under the
					// pointer.
					this._indicatorSupporter.PerformDockOperation(ipdt, this);
					docked = true;
				}

				_indicator.IsOpen = false;
			}

			// Without a drop, a cancelled drag returns to maximized if it started maximized;
			// otherwise it returns to the position recorded on the first drag step.
			if (!docked && cancel)
			{
				if (_wasMaximized)
					this.IsMaximized = true;
				else
				{

					this.FloatLeft = _startFloatLeft;
					this.FloatTop = _startFloatTop;
				}
			}
		}
		#endregion //EndDrag

		#region EndResize

		/// <summary>
		/// Ends the floating resize process for the pane.
		/// </summary>
		/// <param name="cancel">Whether the resize is cancelled or not.</param>
		protected virtual void EndResize(bool cancel)
		{
			this._isMouseDown = false;
			this._isResizing = false;

			if (cancel)
			{
				this.FloatLeft = _startFloatLeft;
				this.FloatTop = _startFloatTop;
				this.FloatHeight = _startHeight;
				this.FloatWidth = _startWidth;
			}
		}
		#endregion //EndResize

		#region OnDragging

		/// <summary>
		/// While dragging, shows the docking indicators and previews where the pane would be docked.
		/// </summary>
		/// <param name="p">The current mouse position.</param>
		protected virtual void OnDragging(Point p)
		{
			if (this.XamDockManager == null)
				return;

			// When this stays true, the hovered dock type is left and cleared at the end. The
			// deferred preview below sets it false so that it keeps the hovered target.
			bool removeCurrentIPDT = true;

			_currentDraggingPoint = p;

			// Holding Ctrl or the Windows key suppresses docking. OnKeyDown closes the indicators
			// when Ctrl goes down, and OnKeyUp calls this again when it is released.
			bool modifierPressed = ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control || (Keyboard.Modifiers & ModifierKeys.Windows) == ModifierKeys.Windows);

			if (!modifierPressed)
			{
				this._indicatorSupporter = null;
				// A dock target is searched in the pane container, then the root visual, then the
				// manager; the first supporter found wins.
				List<UIElement> elementsAtPoint = new List<UIElement>(VisualTreeHelper.FindElementsInHostCoordinates(p, XamDockManager.PaneContainer.RootElement));

				#region Top Container Pane

				this._indicatorSupporter = CheckForDockIndicatorSupporter(elementsAtPoint);

				#endregion //Top Container Pane

				#region Content

				if (this._indicatorSupporter == null)
				{
					elementsAtPoint = new List<UIElement>(VisualTreeHelper.FindElementsInHostCoordinates(p, this.RootVisual));
					this._indicatorSupporter = CheckForDockIndicatorSupporter(elementsAtPoint);
				}

				#endregion //Content

				#region DockManager

				if (this._indicatorSupporter == null)
				{
					elementsAtPoint = new List<UIElement>(VisualTreeHelper.FindElementsInHostCoordinates(p, XamDockManager));
					this._indicatorSupporter = CheckForDockIndicatorSupporter(elementsAtPoint);
				}

				#endregion //DockManager

				// A supporter that answers Ignore is treated as if none was found.
				if (this._indicatorSupporter != null && this._indicatorSupporter.ResolveSupportedDockType(this) == SupportedDockTypes.Ignore)
				{
					this._indicatorSupporter = null;
				}

				if (this._indicatorSupporter != null && EnsureDockingAllowed(this._indicatorSupporter))
				{
					FrameworkElement dockPane = _indicatorSupporter.ElementToCenterIndicatorTo;
					UIElement rootManager = this.XamDockManager.PaneContainer.RootElement;

					Point elementToCenterTo = dockPane.TransformToVisual(rootManager).Transform(new Point(0, 0));
					Point dockManagerTopLeft = XamDockManager.TransformToVisual(rootManager).Transform(new Point(0, 0));
					double zoomFactor = PlatformProxy.GetZoomFactor();

					if (this._indicator.FlowDirection != this.FlowDirection)
						this._indicator.FlowDirection = this.FlowDirection;

					this._indicator.SupportedDockTypes = this._indicatorSupporter.ResolveSupportedDockType(this);
					_indicator.IsOpen = true;
					Size desiredSize = _indicator.DesiredSize;

					// Before the indicator has been measured its size is zero. It is parked
					// off-screen until a later move can centre it.
					if (desiredSize.Width == 0 && desiredSize.Height == 0)
					{
						_indicator.X = -1000;
						_indicator.Y = -1000;


					}
					else
					{

						IGPopupHelper.OpenPopup(_indicator.MainPopup, XamDockManager);

						if (_indicator.Style != XamDockManager.DockIndicatorStyle)
							_indicator.Style = XamDockManager.DockIndicatorStyle;

						_indicator.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
						desiredSize = _indicator.DesiredSize;
						// The sizes are scaled by zoom for the centring maths and scaled back when
						// stored. Example with zoom 1: pane at (100, 50), 400 by 300, indicator
						// 120 by 120, gives x = 240 and y = 140.
						desiredSize.Height = desiredSize.Height * zoomFactor;
						desiredSize.Width = desiredSize.Width * zoomFactor;

						double rootHeight = dockPane.ActualHeight * zoomFactor;
						double rootWidth = dockPane.ActualWidth * zoomFactor;
						double x = 0;
						x = elementToCenterTo.X + (rootWidth / 2) - (desiredSize.Width / 2);
						double y = (rootHeight / 2) + elementToCenterTo.Y - (desiredSize.Height / 2);

						// A supporter restricted to the manager keeps the whole indicator within
						// the manager's bounds.
						if (_indicatorSupporter.RestrictToManager)
						{
							double actualPaneHeight = XamDockManager.ActualHeight * zoomFactor;
							double actualPaneWidth = XamDockManager.ActualWidth * zoomFactor;

							if (x < dockManagerTopLeft.X)
								x = dockManagerTopLeft.X;
							else if (x + desiredSize.Width > dockManagerTopLeft.X + actualPaneWidth)
								x = dockManagerTopLeft.X + actualPaneWidth - desiredSize.Width;

							if (y < dockManagerTopLeft.Y)
								y = dockManagerTopLeft.Y;
							else if (y + desiredSize.Height > dockManagerTopLeft.Y + actualPaneHeight)
								y = dockManagerTopLeft.Y + actualPaneHeight - desiredSize.Height;
						}

						_indicator.X = x / zoomFactor;
						_indicator.Y = y / zoomFactor;
					}
				}
				else
				{
					_indicator.IsOpen = false;
				}

				if (_indicator.IsOpen && this.IsFloating)
				{
					removeCurrentIPDT = false;

					// The preview hit test runs on a later dispatcher turn. It rechecks floating,
					// dragging and the supporter first, because the drag may have ended or moved
					// by then.
					this.Dispatcher.BeginInvoke(delegate()
					{
						
						if (!this.IsFloating || !this._isDragging || this._indicatorSupporter == null)
						{
							if(_currentDockType != null)
							{
								_currentDockType.OnMouseLeaveDockType();
								_currentDockType = null;
							}										

							IGPopupHelper.ClosePopup(_previewPopup);
							return;
						}

						removeCurrentIPDT = true;
						IProvideDockType ipdtPreview = null;

						#region IPT In Indicator

						elementsAtPoint = new List<UIElement>(VisualTreeHelper.FindElementsInHostCoordinates(p, _indicator.RootPopupPanel));
						ipdtPreview = CheckForDockType(elementsAtPoint);

						#endregion //IPT In Indicator

						#region IPT in Main

						if (ipdtPreview == null || ipdtPreview.DockType == null)
						{
							elementsAtPoint = new List<UIElement>(VisualTreeHelper.FindElementsInHostCoordinates(p, this.RootVisual));
							ipdtPreview = CheckForDockType(elementsAtPoint);
						}

						#endregion //IPT in Main

						#region IPT in Manager

						if (ipdtPreview == null || ipdtPreview.DockType == null)
						{
							elementsAtPoint = new List<UIElement>(VisualTreeHelper.FindElementsInHostCoordinates(p, XamDockManager.PaneContainer.RootElement));
							ipdtPreview = CheckForDockType(elementsAtPoint);
						}

						#endregion //IPT in Manager


						if (ipdtPreview != null && ipdtPreview.DockType != null)
						{
							Rect r = _indicatorSupporter.DisplayPreview(ipdtPreview, this);

							if (r.IsEmpty)
							{
								IGPopupHelper.ClosePopup(_previewPopup);
							}
							else
							{
								removeCurrentIPDT = false;

								// Leave is raised only when the hovered target changes; Enter is
								// raised on every pass.
								if (_currentDockType != null && ipdtPreview != _currentDockType)
									_currentDockType.OnMouseLeaveDockType();

								_currentDockType = ipdtPreview;

								ipdtPreview.OnMouseEnterDockType();

								double zoom = PlatformProxy.GetZoomFactor();
								IGPopupHelper.OpenPopup(_previewPopup, this.XamDockManager);

								if (_previewPopup.FlowDirection != this.FlowDirection)
									_previewPopup.FlowDirection = this.FlowDirection;

								if (this._previewIndicator.Style != this.XamDockManager.PreviewIndicatorStyle)
									this._previewIndicator.Style = this.XamDockManager.PreviewIndicatorStyle;

								this._previewIndicator.Height = r.Height;
								this._previewIndicator.Width = r.Width;

								// The preview rectangle is divided by the zoom factor, in the same
								// way as the indicator position.
								_previewPopup.HorizontalOffset = r.X / zoom;
								_previewPopup.VerticalOffset = r.Y / zoom;
							}
						}
						else
						{
							IGPopupHelper.ClosePopup(_previewPopup);
						}

						if (removeCurrentIPDT && _currentDockType != null)
						{
							_currentDockType.OnMouseLeaveDockType();
							_currentDockType = null;
						}
					});
				}
				else
				{
					IGPopupHelper.ClosePopup(_previewPopup);
				}
			}

			if (removeCurrentIPDT && _currentDockType != null)
			{
				_currentDockType.OnMouseLeaveDockType();
				_currentDockType = null;
			}
		}

		#endregion //OnDragging

		#region FloatHeightChanged

		/// <summary>
		/// Invoked after the property has been changed.
		/// </summary>
		protected virtual void FloatHeightChanged()
		{
			_floatHeightSet = true;
		}

		#endregion //FloatHeightChanged

		#region FloatWidthChanged

		/// <summary>
		/// Invoked after the property has been changed.
		/// </summary>
		protected virtual void FloatWidthChanged()
		{
			_floatWidthSet = true;
		}

		#endregion //FloatWidthChanged

		#region ApplyNewSizeFloat

		/// <summary>
		/// Applies the new floating size and point of the floating pane.
		/// </summary>
		/// <param name="newSize">The new size.</param>
		/// <param name="invertedSize">The new 'opposite' corner.</param>
		/// <param name="newPoint">The new top left point.</param>
		/// <param name="type">The type of resize that should be performed.</param>
		protected virtual void ApplyNewSizeFloat(Size newSize, Size invertedSize, Point newPoint, ResizeType type)
		{
			// newSize applies to edges that move the origin (left and top), invertedSize to edges
			// that keep it (right and bottom). The final FloatHeight and FloatWidth mirror
			// whatever size was applied.
			double originalLeft = this.FloatLeft;
			double originalTop = this.FloatTop;

			switch (type)
			{
				case ResizeType.Left:
					if (newSize.Width != this.Width)
					{
						this.Width = newSize.Width;

						if (!Double.IsNaN(newPoint.X))
							this.FloatLeft = newPoint.X;
					}

					break;
				case ResizeType.Top:

					if (newSize.Height != this.Height)
					{
						this.Height = newSize.Height;

						if (!Double.IsNaN(newPoint.Y))
						{
							// If the top was clamped, the height changes by the same amount so the
							// bottom edge does not move. Example: requested top 100, clamped to
							// 120, gives diff -20, and the height shrinks by 20.
							double diff = this.UpdateFloatTopPosition(newPoint.Y);

							if (diff != 0)
								this.Height = newSize.Height + diff;
						}
					}
					break;
				case ResizeType.Right:
					if (invertedSize.Width != this.Width)
					{
						this.Width = invertedSize.Width;

						// Widening to the right may trigger the left clamp. The width gives back
						// the shift and FloatLeft returns to where it was, so the left edge stays
						// fixed.
						double diff = this.EnsureFloatLeftPositionRestricted();

						if (diff != 0)
						{
							this.Width = invertedSize.Width - diff;
							this.FloatLeft = originalLeft;
						}
					}
					break;
				case ResizeType.Bottom:
					if (invertedSize.Height != this.Height)
					{
						this.Height = invertedSize.Height;
						double diff = this.EnsureFloatTopPositionRestricted();

						if (diff != 0)
						{
							this.Height = invertedSize.Height - diff;
							this.FloatTop = originalTop;
						}
					}
					break;
				case ResizeType.TopLeft:
					if (newSize.Height != this.Height)
					{
						this.Height = newSize.Height;

						if (!Double.IsNaN(newPoint.Y))
						{
							double diff = this.UpdateFloatTopPosition(newPoint.Y);

							if (diff != 0)
								this.Height = newSize.Height + diff;
						}
					}

					if (newSize.Width != this.Width)
					{
						this.Width = newSize.Width;

						if (!Double.IsNaN(newPoint.X))
						{
							double diff = this.UpdateFloatLeftPosition(newPoint.X);

							if (diff != 0)
								this.Width = newSize.Width + diff;
						}
					}
					break;
				case ResizeType.TopRight:
					if (newSize.Height != this.Height)
					{
						this.Height = newSize.Height;

						if (!Double.IsNaN(newPoint.Y))
						{
							double diff = this.UpdateFloatTopPosition(newPoint.Y);

							if (diff != 0)
								this.Height = newSize.Height + diff;
						}
					}
					if (invertedSize.Width != this.Width)
					{
						this.Width = invertedSize.Width;

						double diff = this.EnsureFloatLeftPositionRestricted();

						if (diff != 0)
						{
							this.Width = invertedSize.Width - diff;
							this.FloatLeft = originalLeft;
						}
					}
					break;
				case ResizeType.BottomLeft:
					if (invertedSize.Height != this.Height)
					{
						this.Height = invertedSize.Height;
						double diff = this.EnsureFloatTopPositionRestricted();

						if (diff != 0)
						{
							this.Height = invertedSize.Height - diff;
							this.FloatTop = originalTop;
						}
					}

					if (newSize.Width != this.Width)
					{
						this.Width = newSize.Width;

						if (!Double.IsNaN(newPoint.X))
						{
							double diff = this.UpdateFloatLeftPosition(newPoint.X);

							if (diff != 0)
								this.Width = newSize.Width + diff;
						}
					}
					break;
				case ResizeType.BottomRight:
					if (invertedSize.Height != this.Height)
					{
						this.Height = invertedSize.Height;
						double diff = this.EnsureFloatTopPositionRestricted();

						if (diff != 0)
						{
							this.Height = invertedSize.Height - diff;
							this.FloatTop = originalTop;
						}
					}
					if (invertedSize.Width != this.Width)
					{
						this.Width = invertedSize.Width;

						double diff = this.EnsureFloatLeftPositionRestricted();

						if (diff != 0)
						{
							this.Width = invertedSize.Width - diff;
							this.FloatLeft = originalLeft;
						}
					}
					break;
			}

			this.FloatHeight = this.Height;
			this.FloatWidth = this.Width;
		}
		#endregion //ApplyNewSizeFloat

		#region ApplyNewSizeDocked

		/// <summary>
		/// Applies the new docked size and point of the pane.
		/// </summary>
		/// <param name="newSize">The new size.</param>
		/// <param name="invertedSize">The new 'opposite' corner.</param>
		/// <param name="newPoint">The new top left point.</param>
		/// <param name="type">The type of resize that should be performed.</param>
		protected virtual void ApplyNewSizeDocked(Size newSize, Size invertedSize, Point newPoint, ResizeType type)
		{
			SplitPane split = this.OwnerPane as SplitPane;
			PanePanel panel = this.Parent as PanePanel;

			switch (type)
			{
				case ResizeType.Left:
					// In a split pane only the change is passed on: ActualWidth 200 and a new
					// width of 250 resize by +50. Otherwise the panel receives the full size, and
					// the flags say which dimension changed.
					if (split != null)
						split.ResizePane(this, type, newSize.Width - this.ActualWidth);
					else if (panel != null)
					{
						Size s = new Size(newSize.Width, this.ActualHeight);
						panel.SetNewDockSize(this, s, true, false);
					}

					break;
				case ResizeType.Top:

					if (split != null)
						split.ResizePane(this, type, newSize.Height - this.ActualHeight);
					else if (panel != null)
					{
						Size s = new Size(this.ActualWidth, newSize.Height);
						panel.SetNewDockSize(this, s, false, true);
					}

					break;
				case ResizeType.Right:
					if (split != null)
						split.ResizePane(this, type, invertedSize.Width - this.ActualWidth);
					else if (panel != null)
					{
						Size s = new Size(invertedSize.Width, this.ActualHeight);
						panel.SetNewDockSize(this, s, true, false);
					}


					break;
				case ResizeType.Bottom:
					if (split != null)
						split.ResizePane(this, type, invertedSize.Height - this.ActualHeight);
					else if (panel != null)
					{
						Size s = new Size(this.ActualWidth, invertedSize.Height);
						panel.SetNewDockSize(this, s, false, true);
					}
					break;
				case ResizeType.TopLeft:
					this.DockSize = newSize;
					break;
				case ResizeType.TopRight:
					this.Height = newSize.Height;

					if (!Double.IsNaN(newPoint.Y))
						this.FloatTop = newPoint.Y;

					this.Width = invertedSize.Width;
					break;
				case ResizeType.BottomLeft:
					this.Height = invertedSize.Height;
					this.Width = newSize.Width;

					if (!Double.IsNaN(newPoint.X))
						this.FloatLeft = newPoint.X;

					break;
				case ResizeType.BottomRight:
					this.Height = invertedSize.Height;
					this.Width = invertedSize.Width;
					break;
			}
		}
		#endregion //ApplyNewSizeDocked

		#region UnpinPane

		/// <summary>
		/// Unpins this pane by <b>closing</b> it. A Pane cannot be unpinned if <see cref="IsFloating"/> is true.
		/// </summary>
		protected internal virtual void UnpinPane()
		{
		}

		#endregion //UnpinPane

		#region OnIsFloatingChanging

		/// <summary>
		/// Invoked when the property is being changed.
		/// </summary>
		protected virtual void OnIsFloatingChanging()
		{
		}
		#endregion //OnIsFloatingChanging

		#region FloatPane

		/// <summary>
		/// Notifies the dock manager to float this pane.
		/// </summary>
		protected internal virtual void FloatPane()
		{
			// Inside a floating tree, floating is done silently so that histories are not
			// rewritten.
			if(IsFloatingResovled == false)
				IsFloating = true;
			else
				SetIsFloatingSilently(true);

		}
		#endregion //FloatPane

		#region ApplyNewSize

		/// <summary>
		/// Applies the given sizes, after mouse movement, to this pane for resizing.
		/// </summary>
		/// <param name="newSize"></param>
		/// <param name="invertedSize"> </param>
		/// <param name="newPoint"> </param>
		/// <param name="type"> </param>
		protected virtual void ApplyNewSize(Size newSize, Size invertedSize, Point newPoint, ResizeType type)
		{
			if (this.IsFloating)
				ApplyNewSizeFloat(newSize, invertedSize, newPoint, type);
			else
				ApplyNewSizeDocked(newSize, invertedSize, newPoint, type);
		}

		#endregion //ApplyNewSize

		#region OnVisibilityChanged

		/// <summary>
		/// Invoked when visibility property is changed. If closing closes this pane via the <see cref="XamDockManager"/>.
		/// </summary>
		protected virtual void OnVisibilityChanged()
		{
			if (this.XamDockManager != null)
			{
				if (this.Visibility == Visibility.Collapsed)
				{
					// OnPaneClosing returns true to cancel; the pane is then reopened without
					// running this handler again.
					if (!this.XamDockManager.OnPaneClosing(this))
					{
						// The pane records its state and backs it up before detaching, so the
						// history holds its owner and index.
						PreparePaneToBeClosed();

						this.XamDockManager.RegisterClosedPane(this);
						this.XamDockManager.OnPaneClosed(this);

					}
					else
					{
						OpenPane(false);
					}
				}
				else
				{
					this.XamDockManager.UnregisterClosedPane(this);
					// A pane that was never closed restores the state enum's default value.
					RestorePaneFromBackup(_stateBeforePaneClosed);
				}
			}
		}

		#endregion //OnVisibilityChanged

		#region PerformDockOperation

		/// <summary>
		/// Docks a pane to this one tab, in the situation where this pane is a <see cref="SplitPane"/>.
		/// </summary>
		protected void PerformDockOperation(IProvideDockType ipdt, PaneBase draggedPane)
		{
			// When the target is docked, the dragged pane and every pane inside it record a Float
			// backup with PreviousContainerPane cleared, so their float history does not point at
			// an old docked container.
			DockType dockType = ipdt.DockType.Value;
			
			if (this.IsFloatingResovled == false)
			{
				var panes = draggedPane.GetAllPanes();
				foreach (var pane in panes)
				{
					pane.PreviousContainerPane = null;
					pane.BackupPane(PaneState.Float);
				}
			}

			switch (dockType)
			{
				case DockType.SplitTop:
					this.SplitPane(draggedPane, Orientation.Vertical, true);
					break;
				case DockType.SplitBottom:
					this.SplitPane(draggedPane, Orientation.Vertical, false);
					break;
				case DockType.SplitLeft:
					this.SplitPane(draggedPane, Orientation.Horizontal, true);
					break;
				case DockType.SplitRight:
					this.SplitPane(draggedPane, Orientation.Horizontal, false);
					break;
				case DockType.InsertTop:
					this.XamDockManager.InsertPane(draggedPane, XamDockLocation.Top, true);
					break;
				case DockType.InsertBottom:
					this.XamDockManager.InsertPane(draggedPane, XamDockLocation.Bottom, true);
					break;
				case DockType.InsertLeft:
					this.XamDockManager.InsertPane(draggedPane, XamDockLocation.Left, true);
					break;
				case DockType.InsertRight:
					this.XamDockManager.InsertPane(draggedPane, XamDockLocation.Right, true);
					break;
				case DockType.Tab:
					this.TabPane(draggedPane, 0);
					break;
				case DockType.TabInsert:
					this.TabPane(draggedPane, ipdt.InsertIndex);
					break;
				case DockType.TabTop:
					this.InsertAsNewTabbedGroup(draggedPane, Orientation.Vertical, true);
					break;
				case DockType.TabBottom:
					this.InsertAsNewTabbedGroup(draggedPane, Orientation.Vertical, false);
					break;
				case DockType.TabLeft:
					this.InsertAsNewTabbedGroup(draggedPane, Orientation.Horizontal, true);
					break;
				case DockType.TabRight:
					this.InsertAsNewTabbedGroup(draggedPane, Orientation.Horizontal, false);
					break;
			}

			// A target inside a floating tree re-records its Float backup, so the history includes
			// the newly docked pane.
			if (this.IsFloatingResovled == true)
				this.BackupPane(PaneState.Float);
		}

		#endregion //PerformDockOperation

		/// <summary>
		/// Inserts a pane as a new pane on the top most level of pane.
		/// </summary>
		/// <param name="draggedPane">Pane thats going to be docked.</param>
		/// <param name="orientation">The orientation for the split pane.</param>
		/// <param name="before">Whether to insert before or after this panes orientation.</param>
		protected virtual void InsertAsNewTabbedGroup(PaneBase draggedPane, Orientation orientation, bool before)
		{
		}

		/// <summary>
		/// Inserts a preview of the way that a pane would look when docked with this new layout. /// </summary>
		/// <param name="draggedPane">Pane thats going to be docked.</param>
		/// <param name="orientation">The orientation for the split pane.</param>
		/// <param name="before">Whether to insert before or after this panes orientation.</param>
		protected virtual Rect InsertAsNewTabbedGroupPreview(PaneBase draggedPane, Orientation orientation, bool before)
		{
			return Rect.Empty;
		}

		/// <summary>
		/// Displays a preview of how the given dock type should appear for what this would output upon mouse up.
		/// </summary>
		/// <param name="ipdt">The <see cref="IProvideDockType"/> that was found underneath the mouse.</param>
		protected Rect DisplayPreview(IProvideDockType ipdt, PaneBase draggedPane)
		{
			DockType dockType = ipdt.DockType.Value;

			Rect r = Rect.Empty;

			switch (dockType)
			{
				case DockType.SplitTop:
					r = SplitPanePreview(draggedPane, Orientation.Vertical, true);
					break;
				case DockType.SplitBottom:
					r = SplitPanePreview(draggedPane, Orientation.Vertical, false);
					break;
				case DockType.SplitLeft:
					r = SplitPanePreview(draggedPane, Orientation.Horizontal, true);
					break;
				case DockType.SplitRight:
					r = SplitPanePreview(draggedPane, Orientation.Horizontal, false);
					break;
				case DockType.InsertTop:
					r = XamDockManager.InsertPanePreview(draggedPane, XamDockLocation.Top, true);
					break;
				case DockType.InsertBottom:
					r = XamDockManager.InsertPanePreview(draggedPane, XamDockLocation.Bottom, true);
					break;
				case DockType.InsertLeft:
					r = XamDockManager.InsertPanePreview(draggedPane, XamDockLocation.Left, true);
					break;
				case DockType.InsertRight:
					r = XamDockManager.InsertPanePreview(draggedPane, XamDockLocation.Right, true);
					break;
				// Tabbing previews the whole target pane, in pane container coordinates.
				case DockType.Tab:
				case DockType.TabInsert:
					r = new Rect(this.TransformToVisual(this.XamDockManager.PaneContainer.RootElement).Transform(new Point(0, 0)), new Size(this.ActualWidth, this.ActualHeight));
					break;
				case DockType.TabTop:
					r = InsertAsNewTabbedGroupPreview(draggedPane, Orientation.Vertical, true);
					break;
				case DockType.TabBottom:
					r = InsertAsNewTabbedGroupPreview(draggedPane, Orientation.Vertical, false);
					break;
				case DockType.TabLeft:
					r = InsertAsNewTabbedGroupPreview(draggedPane, Orientation.Horizontal, true);
					break;
				case DockType.TabRight:
					r = InsertAsNewTabbedGroupPreview(draggedPane, Orientation.Horizontal, false);
					break;
			}

			return r;
		}

		/// <summary>
		/// Gets the size of the preview before performing the docking operation for regular split panes.
		/// </summary>
		/// <param name="draggedPane">Pane thats going to be docked.</param>
		/// <param name="orientation">The orientation for the split pane.</param>
		/// <param name="before">Whether to insert before or after this panes orientation.</param>
		protected virtual Rect SplitPanePreview(PaneBase draggedPane, Orientation orientation, bool before)
		{
			return Primitives.SplitPanePanel.SplitPanePreview(this.OwnerPane as SplitPane, this, draggedPane, orientation, before);
		}
		/// <summary>
		/// Inserts a pane as a new pane on the top most level of pane.
		/// </summary>
		/// <param name="draggedPane">Pane thats going to be docked.</param>
		/// <param name="orientation">The orientation for the split pane.</param>
		/// <param name="before">Whether to insert before or after this panes orientation.</param>
		protected virtual void SplitPane(PaneBase draggedPane, Orientation orientation, bool before)
		{
			//split self		
			SplitPane mainSplitPane = this.OwnerPane as SplitPane;

			if (mainSplitPane != null)
			{
				// Leaves floating silently, so neither its Dock nor its Float history is replayed
				// while it is moved.
				draggedPane.SetIsFloatingSilently(false);

				#region Split Pane

				int newSplitPanelIndex = mainSplitPane.Panes.IndexOf(this);

				//same orientation then Insert 
				if (mainSplitPane.Orientation == orientation)
				{
					// With the same orientation the pane is inserted beside this one: before takes
					// this pane's index, after takes the next one.
					newSplitPanelIndex = before ? (newSplitPanelIndex) : (newSplitPanelIndex + 1);

					SplitPane splitDragged = draggedPane as SplitPane;

					if (splitDragged != null && splitDragged.Orientation == orientation)
					{
						// A dragged split with the same orientation is flattened. Its children are
						// inserted in reverse at one index so they keep their order: A, B, C
						// inserted as C, B, A all at index 2 end up as A, B, C at 2 to 4.
						ObservableCollection<PaneBase> panes = new ObservableCollection<PaneBase>(splitDragged.Panes);
						splitDragged.Panes.Clear();

						//insert and not add
						for (int i = panes.Count - 1; i >= 0; i--)
						{
							mainSplitPane.Panes.Insert(newSplitPanelIndex, panes[i]);
						}
					}
					else
						mainSplitPane.Panes.Insert(newSplitPanelIndex, draggedPane);
				}
				//insert at right location and switch orientation
				else
				{
					// With a different orientation, a new split takes this pane's slot, DockSize
					// and SplitWeight, and holds both panes in the requested order.
					SplitPane split = new SplitPane();
					#region m_info - Should only be dock size and not float info thats changed here on the new pane

					split.DockSize = this.DockSize;
					split.SplitWeight = this.SplitWeight;

					#endregion //m_info - Should only be dock size and not float info thats changed here on the new pane

					mainSplitPane.Panes.Insert(newSplitPanelIndex, split);

					mainSplitPane.RemovePane(this);
					split.Orientation = orientation;

					if (before)
					{
						split.Panes.Add(draggedPane);
						split.Panes.Add(this);
					}
					else
					{
						split.Panes.Add(this);
						split.Panes.Add(draggedPane);
					}

					this.XamDockManager.InvalidatePanes();
				}

				#endregion //Split Pane
			}
			else
			{

				SplitPane splitDragged = draggedPane as SplitPane;

				// This pane floats alone and the dragged split already has the wanted orientation.
				// The split takes this pane's float geometry, and this pane joins it on the side
				// opposite to before.
				if (splitDragged != null && splitDragged.Orientation == orientation && this.IsFloating)
				{
					splitDragged.FloatHeight = double.IsNaN(this.FloatHeight) ? this.ActualHeight : this.FloatHeight;
					splitDragged.FloatWidth = double.IsNaN(this.FloatWidth) ? this.ActualWidth : this.FloatWidth;
					splitDragged.FloatLeft = this.FloatLeft;
					splitDragged.FloatTop = this.FloatTop;
					this.SetIsFloatingSilently(false);

					if (before)
						splitDragged.Panes.Add(this);
					else
						splitDragged.Panes.Insert(0, this);
				}
				else
				{

					SplitPane split = new SplitPane();

					if (this.IsMaximized)
					{
						this.IsMaximized = false;
						split.IsMaximized = true;
					}

					PaneBase containingObjectToInsertInto = this;
					bool documentPane = false;
					int documentPaneIndex = -1;
					ContainerPane containerForDocument = null;
					bool insertOnly = false;

					// The new split replaces this pane's owner if it has one. That owner's slot in
					// the grandparent is then the insertion point.
					if (this.OwnerPane != null)
					{
						//use ownerpane
						containingObjectToInsertInto = this.OwnerPane;

						if (this.OwnerPane.OwnerPane != null)
						{
							containerForDocument = this.OwnerPane.OwnerPane;
							documentPaneIndex = this.OwnerPane.OwnerPane.GetPanes().IndexOf(this.OwnerPane);
						}
					}
					else
					{
						documentPane = !split.IsFloating;

						if (documentPane)
							documentPaneIndex = this.XamDockManager.Panes.IndexOf(this);
					}

					if (containingObjectToInsertInto != null)
					{
						SplitPane parentContainer = containingObjectToInsertInto.OwnerPane as SplitPane;
						// An owner that is the only child of a floating split reuses that split;
						// the dragged pane is then only inserted beside the owner.
						if (parentContainer != null && parentContainer.Panes.Count == 1 && parentContainer.IsFloating)
						{
							split = (SplitPane)containingObjectToInsertInto.OwnerPane;
							insertOnly = true;
						}
					}

					split.XamDockManager = this.XamDockManager;
					split.Orientation = orientation;

					bool isFloating = IsFloating;
					double left = FloatLeft;
					double top = FloatTop;

					// This pane is not floating itself but its tree is, so the split floats at the
					// floating owner's position.
					if (isFloating == false && IsFloatingResovled)
					{
						if (OwnerPane.IsFloating || split.IsFloating)
						{
							isFloating = true;

							left = OwnerPane.FloatLeft;
							top = OwnerPane.FloatTop;
						}
					}

					if (isFloating)
					{
						// Made floating silently so that no history is written for the new split.
						// The float size falls back to the actual size when no float size was set.
						split.SetIsFloatingSilently(isFloating);
						split.FloatLeft = left;
						split.FloatTop = top;
						split.FloatHeight = double.IsNaN(this.FloatHeight) ? this.ActualHeight : this.FloatHeight;
						split.FloatWidth = double.IsNaN(this.FloatWidth) ? this.ActualWidth : this.FloatWidth;
					}
					else
					{
						split.DockSize = this.DockSize;
						split.PrevWidth = split.Width;
						split.PrevHeight = split.Height;
					}

					split.Location = this.Location;

					// Both panes leave floating silently before they are re-parented into the
					// split.
					draggedPane.SetIsFloatingSilently(false);
					containingObjectToInsertInto.SetIsFloatingSilently(false);

					if (split.IsFloating)
					{
						split.IsFloating = true;
						split.BringToFront();
					}
					else if (documentPane)
						this.XamDockManager.Panes.Insert(documentPaneIndex, split);
					else
					{
						split.DockSize = containingObjectToInsertInto.DockSize;
						containerForDocument.InsertPane(documentPaneIndex, split);
					}

					//remove that pane from the list now no- one is taking it
					if (insertOnly == false)
					{
						// The pane is removed from its old container before it is added, since a
						// pane is in one container at a time.
						containingObjectToInsertInto.RemoveFromContainer();

						if (before)
						{
							split.Panes.Add(draggedPane);
							split.Panes.Add(containingObjectToInsertInto);
						}
						else
						{
							split.Panes.Add(containingObjectToInsertInto);
							split.Panes.Add(draggedPane);
						}
					}
					else
					{
						int index = split.Panes.IndexOf(containingObjectToInsertInto);

						if (before)
							split.Panes.Insert(index, draggedPane);
						else
							split.Panes.Insert(index + 1, draggedPane);
					}
				}
			}
		}

		/// <summary>
		/// Tabs the pane into the given <see cref="TabGroupPane"/>.
		/// </summary>
		/// <param name="draggedPane"></param>
		/// <param name="index"> Index to insert at</param>
		protected virtual void TabPane(PaneBase draggedPane, int index)
		{
		}

		/// <summary>
		/// Collects content panes depth first. With clear, each container is emptied only after its
		/// children were collected.
		/// </summary>
		protected internal List<ContentPane> GetAllContentPanes(PaneBase current, bool clear)
		{
			List<ContentPane> all = new List<ContentPane>();

			ContentPane cp = current as ContentPane;

			if (cp != null)
				all.Add(cp);
			else
			{
				ContainerPane sp = current as ContainerPane;

				if (sp != null)
				{
					ReadOnlyCollection<PaneBase> panes = sp.GetPanes();

					foreach (PaneBase pane in panes)
					{
						all.AddRange(GetAllContentPanes(pane, clear));
					}

					if (clear)
						sp.ClearPanes();
				}
			}

			return all;
		}

		/// <summary>
		/// Returns this pane followed by every descendant, parents before children.
		/// </summary>
		protected internal List<PaneBase> GetAllPanes()
		{
			List<PaneBase> all = new List<PaneBase>();

			all.Add(this);

			ContainerPane sp = this as ContainerPane;
			if (sp != null)
			{
				var panes = sp.GetPanes();

				foreach (PaneBase pane in panes)
				{
					all.AddRange(pane.GetAllPanes());
				}
			}

			return all;
		}

		/// <summary>
		/// Float takes priority, then a document host owner, then plain Dock. The choice decides
		/// which backup reopening restores.
		/// </summary>
		protected internal virtual void PreparePaneToBeClosed()
		{
			if (this.IsFloatingResovled)
			{
				_stateBeforePaneClosed = PaneState.Float;
			}
			else if (this.OwnerPane != null && this.OwnerPane.DocumentContentHost != null)
			{
				_stateBeforePaneClosed = PaneState.DockAsTabbedDocument;
			}
			else
			{
				_stateBeforePaneClosed = PaneState.Dock;
			}

			this.BackupPane(_stateBeforePaneClosed);

			this.RemoveFromContainer();

			if (this.IsFloating)
				SetIsFloatingSilently(false);
		}

		/// <summary>
		/// Keeps one history item per state; a newer backup replaces the older one. The returned
		/// item is the one stored.
		/// </summary>
		protected internal virtual PaneHistoryLogItem BackupPane(PaneState state)
		{
			PaneHistoryLogItem item = CreateHistory(state);

			if (_historyLog.ContainsKey(state))
				_historyLog[state] = item;
			else
				_historyLog.Add(state, item);

			return item;
		}

		/// <summary>
		/// Records owner, index and children for a state. For docked, non-document states it also
		/// copies the root container's Location onto this pane, as a side effect, so a later
		/// restore returns to the same side.
		/// </summary>
		protected virtual PaneHistoryLogItem CreateHistory(PaneState state)
		{
			PaneHistoryLogItem item = new PaneHistoryLogItem();

			ContainerPane container = this as ContainerPane;

			if (container != null)
			{
				item.AddChildPanes(container.GetPanes());
			}

			if (container == null || container.DocumentContentHost == null)
			{
				if (state != PaneState.DockAsTabbedDocument)
				{
					if (this.IsFloatingResovled == false)
					{
						ContainerPane root = GetRootContainer();

						if (root != null)
							this.Location = root.Location;
					}
				}
			}

			ContainerPane previousContainer = this.OwnerPane;

			// Without an owner, PreviousContainerPane is recorded. Failing that, the top-level
			// index is recorded, but only for the Dock state.
			if (previousContainer == null)
			{
				if (this.PreviousContainerPane != null)
				{
					item.OwnerPane = this.PreviousContainerPane;
				}
				else if (this.XamDockManager != null)
				{
					if (state == PaneState.Dock)
						item.DockedIndex = this.XamDockManager.Panes.IndexOf(this);
				}
			}
			else
			{
				// The owner is backed up for the same state too, so the whole chain up to the root
				// has history to restore from. PreviousContainerPane overrides the recorded owner
				// except inside document hosts.
				item.DockedIndex = previousContainer.GetPanes().IndexOf(this);
				previousContainer.BackupPane(state);

				if (this.PreviousContainerPane != null && previousContainer.DocumentContentHost == null)
				{
					previousContainer = this.PreviousContainerPane;
				}

				item.OwnerPane = previousContainer;
			}

			return item;
		}

		protected virtual PaneHistoryLogItem GetHistory(PaneState state)
		{
			PaneHistoryLogItem item = null;

			if (_historyLog.ContainsKey(state))
				item = _historyLog[state];

			return item;
		}

		protected internal void RestorePaneFromBackup(PaneState state)
		{
			RestorePaneFromBackup(GetHistory(state), state);
		}

		/// <summary>
		/// Puts the pane back where the history item for the given state says it was. A null
		/// history does nothing, not even a visual state refresh. Each branch leaves floating
		/// silently before re-parenting, so that restoring does not write or replay another backup.
		/// </summary>
		protected virtual void RestorePaneFromBackup(PaneHistoryLogItem history, PaneState state)
		{
			if (history != null)
			{
				if (state == PaneState.Dock)
				{
					ContainerPane ownerPane = history.OwnerPane;
					bool restored = false;

					if (ownerPane != null)
					{
						// The recorded owner is still in a docked tree. If it is still attached to
						// a manager and a parent, the pane goes back in at its old index.
						// Otherwise the owner is treated as dead and rebuilt from its own history.
						if (ownerPane.IsFloatingResovled == false)
						{
							if (this.OwnerPane != ownerPane)
							{
								if (ownerPane.XamDockManager != null && ownerPane.Parent != null)
								{
									this.SetIsFloatingSilently(false);
									this.RemoveFromContainer();
									ownerPane.InsertPane(history.DockedIndex, this);
								}
								else
								{
									this.RestoreDeadOwnerPaneFromHistory(ownerPane, state, history);
								}
							}
						}
						else if (ownerPane.XamDockManager != null)
						{
							PaneHistoryLogItem floatingHistory = ownerPane.GetHistory(state);

							if (floatingHistory != null)
							{
								bool isFloatingPaneDocked = false;

								foreach (WeakReferencePane wrPane in floatingHistory.ChildPanes)
								{
									PaneBase childDockedPane = wrPane.Pane;

									if (childDockedPane != null && childDockedPane != this && childDockedPane.IsFloatingResovled == false)
									{
										PaneHistoryLogItem childDockedHistory = childDockedPane.GetHistory(PaneState.Dock);

										if (childDockedHistory != null)
										{
											// The sibling sits directly in the manager. A clone of
											// the old owner takes the sibling's slot and copies
											// its sizes and Location, then holds the sibling and
											// this pane at this pane's recorded index.
											if (childDockedPane.OwnerPane == null)
											{
												int index = this.XamDockManager.Panes.IndexOf(childDockedPane);

												if (index != -1)
												{
													ContainerPane newSplit = ownerPane.ClonePane();
													newSplit.XamDockManager = this.XamDockManager;
													newSplit.SetIsFloatingSilently(false);
													newSplit.FloatWidth = childDockedPane.FloatWidth;
													newSplit.FloatHeight = childDockedPane.FloatHeight;
													newSplit.Height = childDockedPane.Height;
													newSplit.Width = childDockedPane.Width;
													newSplit.DockSize = childDockedPane.DockSize;
													newSplit.DockSizeScaled = childDockedPane.DockSizeScaled;
													newSplit.Location = childDockedPane.Location;

													this.SetIsFloatingSilently(false);
													this.RemoveFromContainer();
													childDockedPane.RemoveFromContainer();
													this.XamDockManager.InsertPane(index, newSplit);
													newSplit.AddPane(childDockedPane);
													newSplit.InsertPane(history.DockedIndex, this);
													isFloatingPaneDocked = true;
													break;
												}
											}
											else
											{
												// The sibling already lives in a container
												// equivalent to the old owner, so the pane is
												// inserted there.
												if (childDockedPane.OwnerPane.VerifySameContainer(ownerPane))
												{
													this.SetIsFloatingSilently(false);
													this.RemoveFromContainer();
													childDockedPane.OwnerPane.InsertPane(history.DockedIndex, this);
													isFloatingPaneDocked = true;
													break;
												}
											}
										}
									}
								}

								//if it was not docked in reference to other panes, it might be of its own control or be the soul pane left 
								// that should be merged back into the parent
								if (isFloatingPaneDocked == false)
								{
									// No docked sibling was found. The pane goes to the manager's
									// top level at the old owner's index and remembers that owner
									// as PreviousContainerPane, so later restores of siblings can
									// find it.
									this.PreviousContainerPane = ownerPane;
									this.Location = ownerPane.Location;
									this.SetIsFloatingSilently(false);
									this.RemoveFromContainer();
									this.XamDockManager.InsertPane(floatingHistory.DockedIndex, this);
								}
							}
						}
						else
						{
							this.RestoreDeadOwnerPaneFromHistory(ownerPane, state, history);

						}
					}
					else if (this.XamDockManager != null)
					{
						this.SetIsFloatingSilently(false);
						this.RemoveFromContainer();
						this.XamDockManager.InsertPane(history.DockedIndex, this);
					}

				}
				else if (state == PaneState.Float)
				{
					// Float restore: history.OwnerPane is the container this pane floated in. A
					// currently floating sibling whose Float history names that same container,
					// directly or through Original, is the one this pane rejoins.
					ContainerPane dockedParent = history.OwnerPane;

					if (dockedParent != null)
					{
						PaneHistoryLogItem dockedHistory = dockedParent.GetHistory(state);

						if (dockedHistory != null)
						{
							foreach (WeakReferencePane wrDockedPane in dockedHistory.ChildPanes)
							{
								PaneBase dockedPane = wrDockedPane.Pane;

								if (dockedPane != null && dockedPane != this && dockedPane.IsFloatingResovled)
								{
									PaneHistoryLogItem floatingOwnerHistory = dockedPane.GetHistory(PaneState.Float);

									if (floatingOwnerHistory != null)
									{
										ContainerPane hisftoricalFloatingParent = null;
										if (floatingOwnerHistory.OwnerPane != null && floatingOwnerHistory.OwnerPane.Original != null && floatingOwnerHistory.OwnerPane.Original.IsAlive)
											hisftoricalFloatingParent = floatingOwnerHistory.OwnerPane.Original.Target as ContainerPane;



										if (floatingOwnerHistory.OwnerPane == dockedParent || hisftoricalFloatingParent == dockedParent)
										{
											//what if there is no owner
											if (dockedParent.XamDockManager == null)
											{
												#region What if dockedPane doesnt have a parent

												// The container has no manager and the sibling
												// floats alone. The container is reattached as
												// floating with the sibling's geometry, and both
												// panes are put back in it. A sibling that no longer
												// floats is skipped.
												if (dockedPane.OwnerPane == null)
												{
													if (dockedPane.IsFloating == false)
														continue;

													dockedParent.XamDockManager = this.XamDockManager;
													dockedParent.SetIsFloatingSilently(true);
													dockedParent.FloatHeight = dockedPane.FloatHeight;
													dockedParent.FloatWidth = dockedPane.FloatWidth;
													dockedParent.FloatLeft = dockedPane.FloatLeft;
													dockedParent.FloatTop = dockedPane.FloatTop;
													this.SetIsFloatingSilently(false);
													dockedPane.SetIsFloatingSilently(false);
													dockedParent.AddPane(dockedPane);
													dockedParent.InsertPane(history.DockedIndex, this);
												}
												#endregion //What if dockedPane doesnt have a parent
												else
												{
													#region dockedPane already has a parent and therefore just need todo the docked operations
													if (dockedPane.OwnerPane.VerifySameContainer(dockedParent))
													{
														this.SetIsFloatingSilently(false);
														dockedPane.OwnerPane.InsertPane(history.DockedIndex, this);
													}
													else
													{
														// The sibling is in a different container. The old
														// container takes the sibling's slot there, the
														// sibling moves to index 0 in it, and this pane goes
														// to its recorded index.
														ContainerPane parentContainer = dockedPane.OwnerPane;
														this.SetIsFloatingSilently(false);
														int index = parentContainer.GetPanes().IndexOf(dockedPane);
														parentContainer.InsertPane(index, dockedParent);

														dockedPane.RemoveFromContainer();
														dockedParent.InsertPane(0, dockedPane);
														dockedParent.InsertPane(history.DockedIndex, this);

													}
													#endregion //dockedPane already has a parent and therefore just need todo the docked operations
												}
											}
											else
											{
												if (dockedPane.OwnerPane == null)
												{
													// The container is still attached, but the sibling
													// floats without it. A clone takes the sibling's
													// float geometry and children, and is made floating
													// only after both panes are inside.
													ContainerPane newSplit = dockedParent.ClonePane();
													newSplit.XamDockManager = this.XamDockManager;
													newSplit.FloatHeight = dockedPane.FloatHeight;
													newSplit.FloatWidth = dockedPane.FloatWidth;
													newSplit.FloatLeft = dockedPane.FloatLeft;
													newSplit.FloatTop = dockedPane.FloatTop;
													dockedPane.SetIsFloatingSilently(false);
													newSplit.AddPane(dockedPane);

													this.SetIsFloatingSilently(false);
													newSplit.InsertPane(history.DockedIndex, this);
													newSplit.SetIsFloatingSilently(true);

													dockedPane.EnsureVisualStates(false);
												}
												else
												{
													if (dockedPane.OwnerPane == dockedParent)
													{
														this.SetIsFloatingSilently(false);
														dockedParent.InsertPane(history.DockedIndex, this);
													}
													else
													{
														//your in the parent but you didnt create the split....what do u do
														if (dockedPane.OwnerPane.VerifySameContainer(dockedParent))
														{
															this.SetIsFloatingSilently(false);
															dockedPane.OwnerPane.InsertPane(history.DockedIndex, this);
														}
														else
														{
															ContainerPane newSplit = dockedParent.ClonePane();

															ContainerPane parentContainer = dockedPane.OwnerPane;
															this.SetIsFloatingSilently(false);
															int index = parentContainer.GetPanes().IndexOf(dockedPane);
															parentContainer.InsertPane(index, newSplit);

															dockedPane.RemoveFromContainer();
															newSplit.InsertPane(0, dockedPane);
															newSplit.InsertPane(history.DockedIndex, this);

															dockedPane.EnsureVisualStates(false);
														}
													}
												}
											}

											break;
										}
									}
								}
							}
						}
					}

					// No floating sibling adopted the pane, so it floats on its own.
					if (this.IsFloatingResovled == false)
					{
						this.SetIsFloatingSilently(true);
					}

				}
				else if (state == PaneState.DockAsTabbedDocument)
				{
					ContainerPane docParent = history.OwnerPane;

					// Only a document-host owner that differs from the current one is restored. If
					// that owner was detached, it is first put back into its DocumentContentHost
					// at its own recorded index.
					if (docParent != null && docParent.DocumentContentHost != null && docParent != this.OwnerPane)
					{
						//where is the parent docking information?
						if (docParent.XamDockManager != null)
						{
							this.RemoveFromContainer();
							this.SetIsFloatingSilently(false);
							docParent.InsertPane(history.DockedIndex, this);
						}
						else
						{
							PaneHistoryLogItem docHistory = docParent.GetHistory(state);

							if (docHistory != null)
							{
								docParent.DocumentContentHost.Panes.Insert(docHistory.DockedIndex, (TabGroupPane)docParent);
								this.RemoveFromContainer();
								this.SetIsFloatingSilently(false);
								docParent.InsertPane(history.DockedIndex, this);
							}
						}
					}
				}

				EnsureVisualStates(false);
			}
		}

		/// <summary>
		/// Tries to re-dock this pane next to a former sibling listed in ownerHistory that is
		/// docked now and remembers ownerPane, directly or via the clone's Original. It returns
		/// true once the pane has been inserted. It recurses through the sibling's previous
		/// container when that container's history lists this pane.
		/// </summary>
		protected bool RestoreDockingFromOwnerHistory(ContainerPane ownerPane, PaneHistoryLogItem ownerHistory, int dockedIndex)
		{
			foreach (WeakReferencePane wrPane in ownerHistory.ChildPanes)
			{
				PaneBase childDockedPane = wrPane.Pane;

				if (childDockedPane != null && childDockedPane != this && childDockedPane.IsFloatingResovled == false)
				{
					if (childDockedPane.OwnerPane == null || childDockedPane.OwnerPane.DocumentContentHost == null)
					{
						ContainerPane hisftoricalFloatingParent = null;
						if (ownerPane != null && ownerPane.Original != null && ownerPane.Original.IsAlive)
							hisftoricalFloatingParent = ownerPane.Original.Target as ContainerPane;

						if (childDockedPane.PreviousContainerPane == ownerPane || hisftoricalFloatingParent == childDockedPane.PreviousContainerPane)
						{
							if (childDockedPane.OwnerPane == null)
							{
								#region regular docking operation restoration
								XamDockManager dock = childDockedPane.XamDockManager;

								if (dock == null)
									continue;

								// A top-level sibling is only used if it is still in the manager
								// and has the owner's old Location, so the pane is not docked onto
								// a different side.
								int childDockedPaneIndex = this.XamDockManager.Panes.IndexOf(childDockedPane);

								//dont dock somewhere unless it had the same old location
								if (childDockedPaneIndex == -1 || childDockedPane.Location != ownerPane.Location)
									continue;

								// The owner takes the sibling's top-level slot, the sibling
								// becomes its first child, and this pane goes to dockedIndex.
								childDockedPane.RemoveFromContainer();
								this.XamDockManager.InsertPane(childDockedPaneIndex, ownerPane);
								ownerPane.InsertPane(0, childDockedPane);

								this.SetIsFloatingSilently(false);
								this.RemoveFromContainer();
								ownerPane.InsertPane(dockedIndex, this);

								return true;

								#endregion //regular docking operation restoration
							}
							else
							{
								//was docked in a parent split pane
								#region was docked in a split pane insert this pane at the correct time
								ContainerPane parentContainer = childDockedPane.OwnerPane;
								// The sibling is nested. If its container is equivalent to the
								// owner, the pane joins it. Otherwise the owner is wrapped around
								// the sibling in that container first.
								this.SetIsFloatingSilently(false);
								this.RemoveFromContainer();

								if (parentContainer.VerifySameContainer(ownerPane) == true)
								{
									parentContainer.InsertPane(dockedIndex, this);
								}
								else
								{
									int childDockedPaneIndex = parentContainer.GetPanes().IndexOf(childDockedPane);
									parentContainer.InsertPane(childDockedPaneIndex, ownerPane);

									childDockedPane.RemoveFromContainer();
									ownerPane.InsertPane(0, childDockedPane);

									ownerPane.InsertPane(dockedIndex, this);
								}

								return true;
								#endregion //was docked in a split pane insert this pane at the correct time
							}
						}
						else
						{
							if (childDockedPane.PreviousContainerPane != null)
							{
								PaneHistoryLogItem parentDockedHistory = childDockedPane.PreviousContainerPane.GetHistory(PaneState.Dock);

								if (parentDockedHistory != null)
								{
									foreach (WeakReferencePane wrParentPane in parentDockedHistory.ChildPanes)
									{
										PaneBase parentDockedPane = wrParentPane.Pane;

										if (parentDockedPane == this)
										{
											return this.RestoreDockingFromOwnerHistory(childDockedPane.PreviousContainerPane, parentDockedHistory, ownerHistory.DockedIndex);
										}
									}
								}
							}
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Re-docks when the recorded owner is no longer attached. Each detached ancestor is tried
		/// in turn, passing the index the child container had at that level. If nothing matches,
		/// the pane goes to the top level at the outermost detached ancestor's index.
		/// </summary>
		protected virtual void RestoreDeadOwnerPaneFromHistory(ContainerPane ownerPane, PaneState state, PaneHistoryLogItem history)
		{
			PaneHistoryLogItem deadHistory = ownerPane.GetHistory(state);

			if (deadHistory != null)
			{
				ContainerPane original = ownerPane;

					bool result = this.RestoreDockingFromOwnerHistory(ownerPane, deadHistory, history.DockedIndex);

				if (result == false)
				{
					int deadIndex = deadHistory.DockedIndex;

					PaneHistoryLogItem deadParentHistory = deadHistory;

					// Walks up while the recorded owner has no manager. deadIndex follows along,
					// so each level is tried with the slot its child container occupied.
					while (deadParentHistory != null && (deadParentHistory.OwnerPane != null && deadParentHistory.OwnerPane.XamDockManager == null))
					{
						ownerPane = deadParentHistory.OwnerPane;
						deadParentHistory = deadParentHistory.OwnerPane.GetHistory(state);

						if (deadParentHistory != null)
						{
							if (this.RestoreDockingFromOwnerHistory(ownerPane, deadParentHistory, deadIndex) == true)
							{								
								deadHistory.AddChildPane(this);
								this.PreviousContainerPane = history.OwnerPane;
								result = true;
								break;
							}
							else
							{
								deadIndex = deadParentHistory.DockedIndex;
							}
						}
					}

					if (result == false)
					{
						if (deadParentHistory != null)
						{
							this.PreviousContainerPane = original;

							// The pane is added to the dead owner's history only once, so repeated
							// closes or floats do not list it twice.
							bool addChildPane = true;
							foreach (WeakReferencePane wpr in deadHistory.ChildPanes)
							{
								if(wpr.Pane == this)
								{
									addChildPane = false;
									break;
								}
							}

							if(addChildPane)
								deadHistory.AddChildPane(this);

							this.Location = ownerPane.Location;
							this.SetIsFloatingSilently(false);
							this.RemoveFromContainer();
							this.XamDockManager.InsertPane(deadParentHistory.DockedIndex, this);
						}
					}
				}
			}
		}

		/// <summary>
		/// Detaches the pane from its owner or from the manager's top level and repairs the tree
		/// left behind. The manager reference is captured first because the steps below can change
		/// it.
		/// </summary>
		protected internal virtual void RemoveFromContainer()
		{
			XamDockManager dockManager = this.XamDockManager;

			if (this.OwnerPane != null)
			{
				ContainerPane parentContainer = this.OwnerPane;

				ReadOnlyCollection<PaneBase> existingPanes = parentContainer.GetPanes();
				parentContainer.RemovePane(this);
				parentContainer.EnsureVisualStates(true);

				// Counts are read after RemovePane, so 1 means one remaining sibling. Outside
				// document hosts the container collapses and that sibling takes its place.
				if (existingPanes.Count == 1 && parentContainer.DocumentContentHost == null)
				{
					PaneBase sibilngPane = existingPanes[0];
					//Keep track of the old owner so docking to empty space knows about closed historical pane
					sibilngPane.PreviousContainerPane = parentContainer;

					// A floating container left with one pane is replaced by that pane floating at
					// the same spot. The container is detached from the manager.
					if (parentContainer.IsFloating)
					{
						sibilngPane.FloatTop = parentContainer.FloatTop;
						sibilngPane.FloatLeft = parentContainer.FloatLeft;
						sibilngPane.SetIsFloatingSilently(true);
						sibilngPane.BringToFront();
						this.BringToFront();
						parentContainer.XamDockManager = null;
					}
					else if (parentContainer.OwnerPane != null)
					{
						ContainerPane grandParentContainer = parentContainer.OwnerPane;
						int parentIndex = grandParentContainer.GetPanes().IndexOf(parentContainer);
						grandParentContainer.RemovePane(parentContainer);

						parentContainer.RemovePane(sibilngPane);
						grandParentContainer.InsertPane(parentIndex, sibilngPane);
					}
					else
					{
						// For a top-level docked container, the sibling inherits its DockSize and
						// its slot in the manager's Panes. The container is kept in the visual
						// tree through KeepPaneInVisualTree.
						sibilngPane.DockSize = parentContainer.DockSize;

						if (dockManager != null)
						{
							int parentIndex = dockManager.Panes.IndexOf(parentContainer);
							dockManager.Panes.Remove(parentContainer);

							parentContainer.RemovePane(sibilngPane);

							if (parentIndex != -1)
								dockManager.Panes.Insert(parentIndex, sibilngPane);

							dockManager.KeepPaneInVisualTree(parentContainer);
						}	


					}
				}
				else
				{

					
					// An empty container is removed, and so is each ancestor that becomes empty as
					// a result. The walk stops at a split pane that hosts documents.
					while (parentContainer != null && existingPanes.Count == 0 && (!(parentContainer is SplitPane) || parentContainer.DocumentContentHost == null))
					{					
						ContainerPane toDelete = parentContainer;

						parentContainer = parentContainer.OwnerPane;

						if (parentContainer != null)
						{
							existingPanes = parentContainer.GetPanes();
							parentContainer.RemovePane(toDelete);
							toDelete.SetIsFloatingSilently(false);

							var tgp = toDelete as TabGroupPane;
							if (tgp != null && tgp.DocumentContentHost != null)
							{
								tgp.DocumentContentHost.Panes.Remove(tgp);
							}

						}
						else if (toDelete.OwnerPane == null && toDelete.XamDockManager != null)
						{
							var dockedManager = toDelete.XamDockManager;
							dockedManager.Panes.Remove(toDelete);							
							dockedManager.KeepPaneInVisualTree(toDelete);
							toDelete.SetIsFloatingSilently(false);

						}
					}
				}
			}
			else if(dockManager != null)
			{
				dockManager.Panes.Remove(this);
				dockManager.InvalidatePanes();
			}

			// Reassigns the manager captured on entry. The setter does nothing if the value is
			// unchanged, and re-registers the pane if the steps above cleared it.
			this.XamDockManager = dockManager;
		}

		protected virtual void PaneMouseButtonDown()
		{
		}

		#region EnsurePaneIsMaximized

		/// <summary>
		/// Maximizing forces floating. Float position and size are saved only when both backups
		/// hold -1, so repeated calls keep the position from before the first maximize.
		/// </summary>
		protected virtual void EnsurePaneIsMaximized()
		{
			if (DesignerProperties.IsInDesignTool)
				return;

			if (this.IsMaximized)
			{
				this.IsFloating = true;

				if (_currentMaximizedElement != null)
				{
					_currentMaximizedElement.SizeChanged -= new SizeChangedEventHandler(MaximizedElement_SizeChanged);
				}

				FrameworkElement maxElement = this.XamDockManager;
				Point itemPosition = new Point(0, 0);

				FrameworkElement rootVisual = this.RootVisual as FrameworkElement;

				if (rootVisual != null && this.XamDockManager != null)
				{
					if (this.XamDockManager.MaximizeType == MaximizeType.RootVisual)
					{
						maxElement = rootVisual;
						// For RootVisual maximizing, the root visual's origin in manager
						// coordinates is the position, so the pane covers the whole root visual.
						itemPosition = rootVisual.TransformToVisual(this.XamDockManager).Transform(new Point(0, 0));
					}
					else
					{
						itemPosition = this.XamDockManager.TransformToVisual(this.XamDockManager.PaneContainer.RootElement).Transform(new Point(0, 0));
					}
				}

				_currentMaximizedElement = maxElement;

				if (_currentMaximizedElement != null)
				{
					_currentMaximizedElement.SizeChanged += new SizeChangedEventHandler(MaximizedElement_SizeChanged);

					if (_backupFloatLeft == -1 && _backupFloatTop == -1)
					{
						_backupFloatLeft = this.FloatLeft;
						_backupFloatTop = this.FloatTop;
						this.FloatWidth = Double.IsNaN(this.Width) ? this.ActualWidth : this.Width;
						this.FloatHeight = Double.IsNaN(this.Height) ? this.ActualHeight : this.Height;
					}

					this.FloatLeft = itemPosition.X;
					this.FloatTop = itemPosition.Y;
					this.Height = _currentMaximizedElement.ActualHeight;
					this.Width = _currentMaximizedElement.ActualWidth;
				}

				this.EnsureVisualStates(true);
				this.BringToFront();
			}
		}

		#endregion //EnsurePaneIsMaximized

		#region EnsurePaneIsNotMaximized

		protected virtual void EnsurePaneIsNotMaximized()
		{
			if (!this.IsMaximized)
			{
				if (_currentMaximizedElement != null)
				{
					_currentMaximizedElement.SizeChanged -= new SizeChangedEventHandler(MaximizedElement_SizeChanged);
					_currentMaximizedElement = null;
				}

				// Restores the saved position and the float size; PaneBase_SizeChanged did not
				// overwrite that size while the pane was maximized. The backups then return to the
				// -1 sentinel.
				this.FloatTop = _backupFloatTop;
				this.FloatLeft = _backupFloatLeft;


				this.Height = this.FloatHeight;
				this.Width = this.FloatWidth;

				_backupFloatTop = _backupFloatLeft = -1;

				this.EnsureVisualStates(true);
			}
		}

		#endregion //EnsurePaneIsNotMaximized

		#region Activate

		/// <summary>
		/// Activates this pane.
		/// When IgnoreActivation is true then this method is ignored.
		/// </summary>
		protected internal virtual void Activate()
		{
		}

		#endregion //Activate

		#region EnsureDockingAllowed

		/// <summary>
		/// Determines whether or not the drop into the target is allowed.
		/// </summary>
		/// <param name="isdi">Supports dockig indicator, the pane we are trying to dock onto.</param>
		/// <returns>Returns true if the docking intent happns when this pane holds the mouse state.</returns>
		protected internal virtual Boolean EnsureDockingAllowed(ISupportDockIndicators isdi)
		{
			return true;
		}

		/// <summary>
		/// Determines whether or not the drop into the target is allowed.
		/// </summary>
		/// <param name="isdi">Supports dockig indicator, the pane we are trying to dock onto.</param>
		/// <param name="ipdt">Provides dock type, the current docking type that the mouse state is over.</param>
		/// <returns>Returns true if the docking intent happns when this pane holds the mouse state at this ipdt.</returns>
		protected internal virtual Boolean EnsureDockingAllowed(ISupportDockIndicators isdi, IProvideDockType ipdt)
		{
			return true;
		}

		#endregion //EnsureDockingAllowed

		#region SavePane

		internal PanePersistenceInfo SavePane()
		{
			PanePersistenceInfo info = this.CreateStorage();

			SavePane(info);

			return info;
		}

		/// <summary>
		/// Saves the <see cref="XamDockManager"/>.
		/// </summary>
		protected internal virtual void SavePane(PanePersistenceInfo info)
		{
			info.Location = this.Location;
			info.IsFloating = this.IsFloating;
			info.DockSize = this.DockSize;
			info.FloatingSize = new Size(this.FloatWidth, this.FloatHeight);
			info.FloatPosition = new Point(this.FloatLeft, this.FloatTop);
			info.Size = new Size(this.Width, this.Height);
			info.PreviousSize = new Size(this.PrevWidth, this.PrevHeight);
			info.SplitWeight = this.SplitWeight;
			info.Visible = this.Visibility == Visibility.Visible;
			info.IsMaximized = this.IsMaximized;
		}

		#endregion //SavePane

		#region LoadPane

		/// <summary>
		/// Loads the <see cref="XamDockManager"/>.
		/// </summary> 
		protected internal virtual void LoadPane(PanePersistenceInfo info)
		{
			this.Location = info.Location;
			this.SetIsFloatingSilently(info.IsFloating);
			this.FloatHeight = info.FloatingSize.Height;
			this.FloatWidth = info.FloatingSize.Width;
			this.DockSize = info.DockSize;
			this.FloatLeft = info.FloatPosition.X;
			this.FloatTop = info.FloatPosition.Y;
			this.Height = info.Size.Height;
			this.Width = info.Size.Width;
			this.PrevWidth = info.PreviousSize.Width;
			this.PrevHeight = info.PreviousSize.Height;
			this.SplitWeight = info.SplitWeight;
			// Visibility is set directly, so the close or open handling runs through
			// VerifyCurrentVisibility on the next layout pass.
			this.Visibility = info.Visible ? Visibility.Visible : Visibility.Collapsed;
			this.IsMaximized = info.IsMaximized;
			this._historyLog.Clear();
			this.PreviousContainerPane = null;

			this.EnsureVisualStates(true);
		}

		#endregion //LoadPane

		#region OnIsFloatingChanged

		/// <summary>
		/// Invoked when a call to the dependency property has occurred.
		/// </summary>
		protected virtual void OnIsFloatingChanged()
		{
			this.EnsureVisualStates(true);
		}

		#endregion //OnIsFloatingChanged

		#region OnCloseButtonVisibilityChanged

		/// <summary>
		/// Invoked when a call to the dependency property has occurred.
		/// </summary>
		protected virtual void OnCloseButtonVisibilityChanged()
		{
		}

		#endregion //OnCloseButtonVisibilityChanged

		#region StartDragFloating

		internal void StartDragFloating(MouseEventArgs e, bool checkToSeeIfFloating)
		{
			this.StartDragFloating(e.GetPosition(this), checkToSeeIfFloating);
		}

		/// <summary>
		/// The header captures the mouse only while visible; the offset is stored either way.
		/// _isMouseDown reflects whether capture succeeded.
		/// </summary>
		internal void StartDragFloating(Point mousePos, bool checkToSeeIfFloating)
		{
			if (checkToSeeIfFloating == false || this.IsFloating == true)
			{
				if (this._header.Visibility != Visibility.Collapsed)
				{
					this._isMouseDown = this._header.CaptureMouse();
				}
				this._offsetPoint = mousePos;
			}
		}

		#endregion //StartDragFloating

		#region RefreshCommands

		/// <summary>
		/// Refreshes all <see cref="PaneBase"/> related <see cref="CommandSource"/>s.
		/// </summary>
		internal static void RefreshCommands()
		{
			// Static: every pane command is re-queried, whichever pane changed.
			CommandSourceManager.NotifyCanExecuteChanged(typeof(DockCommand));
			CommandSourceManager.NotifyCanExecuteChanged(typeof(FloatCommand));
			CommandSourceManager.NotifyCanExecuteChanged(typeof(UnpinCommand));
			CommandSourceManager.NotifyCanExecuteChanged(typeof(HideCommand));
			CommandSourceManager.NotifyCanExecuteChanged(typeof(DockAsTabbedDocumentCommand));
		}

		#endregion //RefreshCommands

		#region ClosePopup

		/// <summary>
		/// Removes popup from the main container.
		/// </summary>
		internal void ClosePopup()
		{
			if (this.XamDockManager != null)
				this.XamDockManager.PaneContainer.ClosePane(this);
		}

		#endregion //ClosePopup

		#region CheckForDockType

		/// <summary>
		/// Returns a pane at the given point.
		/// </summary>
		/// <param name="elementsAtPoint">The pane to get, only if it is within this point</param>
		/// <returns>The found pane or the same pane if the point is out of range.</returns>
		internal IProvideDockType CheckForDockType(List<UIElement> elementsAtPoint)
		{
			foreach (UIElement element in elementsAtPoint)
			{
				IProvideDockType ipdt = element as IProvideDockType;

				if (ipdt != null)
				{
					if (ipdt.DockType != null)
					{
						// Only dock targets owned by the current supporter, or by no pane, count.
						// The first one in hit-test order that EnsureDockingAllowed accepts wins.
						if (ipdt.OwnerPane == null || ipdt.OwnerPane == this._indicatorSupporter as PaneBase)
						{
							if (EnsureDockingAllowed(this._indicatorSupporter, ipdt) == true)
							{
								return ipdt;
							}
						}
					}
				}
			}

			return null;
		}

		#endregion //CheckForPane

		#region CheckForDockIndicatorSupporter

		/// <summary>
		/// Returns a pane at the given point.
		/// </summary>
		/// <param name="elementsAtPoint">The pane to get, only if it is within this point</param>
		/// <returns>The found pane or the same pane if the point is out of range.</returns>
		internal ISupportDockIndicators CheckForDockIndicatorSupporter(List<UIElement> elements)
		{
			// Candidates are the pane itself or any pane inside it are skipped, so a pane cannot
			// be docked into itself. A candidate must share this pane's manager and support at
			// least one dock type.
			if (elements.Count > 2)
			{
				foreach (UIElement element in elements)
				{
					ISupportDockIndicators isdi = element as ISupportDockIndicators;

					if (isdi != null)
					{
						SupportedDockTypes dockTypes = isdi.ResolveSupportedDockType(this);

						if (dockTypes != SupportedDockTypes.None && isdi.Manager == this.XamDockManager)
						{
							bool hasBeenCheck = true;

							PaneBase paneBase = isdi as PaneBase;

							while (paneBase != null)
							{
								if (paneBase == this)
								{
									hasBeenCheck = false;
									break;
								}

								paneBase = paneBase.OwnerPane;
							}

							if (hasBeenCheck)
								return isdi;
						}
					}
				}
			}

			return null;
		}

		#endregion //CheckForPane  
		#endregion //Protected/Internal Methods

		#region Internal Methods

		#region RefreshAll

		/// <summary>
		/// Floating panes do not trigger a relayout. Otherwise the pane itself, if a container, and
		/// then its owner or manager are invalidated.
		/// </summary>
		private static void RefreshAll(PaneBase pane)
		{
			if (pane != null && pane.IsFloating == false)
			{
				ContainerPane cPane = pane as ContainerPane;

				if (cPane != null)
					cPane.InvalidatePanes();

				if (pane.OwnerPane != null)
				{
					pane.OwnerPane.InvalidatePanes();
				}
				else if (pane.XamDockManager != null)
					pane.XamDockManager.InvalidatePanes();
			}
		}

		#endregion //RefreshAll

		#region ClosePane

		public virtual void ClosePaneInternal()
		{
			this.Visibility = Visibility.Collapsed;
		}
		#endregion //ClosePaneInternal

		#region DockPaneInternal

		internal virtual void DockPaneInternal()
		{
			this.DockPane();
		}
		#endregion //DockPaneInternal

		#region VerifyCurrentVisibility

		/// <summary>
		/// Catches Visibility changes made without ClosePane or OpenPane and raises
		/// OnVisibilityChanged for them once, on LayoutUpdated.
		/// </summary>
		internal void VerifyCurrentVisibility()
		{
			if (this.Visibility != this._currentVisibility)
			{
				this._currentVisibility = this.Visibility;
				this.OnVisibilityChanged();
			}
		} 

		#endregion //VerifyCurrentVisibility

		#endregion //Internal Methods

		#region Private Methods

		#region GetRootContainer

		private ContainerPane GetRootContainer()
		{
			if (this.OwnerPane == null)
				return this as ContainerPane;

			return this.OwnerPane.GetRootContainer();
		}
		#endregion //GetRootContainer

		#region SetupResizeElement

		private UIElement SetupResizeElement(UIElement element, string name, ResizeType type)
		{
			if (element != null)
			{
				element.RemoveHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(ResizableBorder_MouseLeftButtonDown));
				element.RemoveHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler(ResizableBorder_MouseLeftButtonUp));
				element.MouseMove -= new MouseEventHandler(ResizableBorder_MouseMove);
				element.LostMouseCapture -= new MouseEventHandler(ResizableBorder_LostMouseCapture);
			}

			element = base.GetTemplateChild(name) as FrameworkElement;

			if (element != null)
			{
				SetResizeType(element, type);

				element.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(ResizableBorder_MouseLeftButtonDown), true);
				element.AddHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler(ResizableBorder_MouseLeftButtonUp), true);
				element.MouseMove += new MouseEventHandler(ResizableBorder_MouseMove);
				element.LostMouseCapture += new MouseEventHandler(ResizableBorder_LostMouseCapture);


			}


			return element;
		}

		#endregion //SetupResizeElements

		#region EnsureFloatTopPositionRestricted

		private double EnsureFloatTopPositionRestricted()
		{
			return this.UpdateFloatTopPosition(this.FloatTop);
		}

		/// <summary>
		/// Clamps a requested FloatTop so that at least VisibleRestrictionLimit pixels of the
		/// header stay inside the host, and returns requested minus applied. Callers such as
		/// ApplyNewSizeFloat add the result to the height so the opposite edge stays put. It
		/// returns 0 and writes nothing when the pane is not floating, the host has no height yet,
		/// the manager is not loaded, the transform fails, or the pane sits in a closed popup.
		/// </summary>
		private double UpdateFloatTopPosition(double value)
		{
			double diff = 0;

			#region _m_info - Rules of the game

			//don't let it outside the drawing area; in IE if its ever out of the drawing area it will increase the scrollbar
			// 
			//	-- if its going to expose 10 px or less of the header already ensured to pass back outside of the drawing area
			//	-- if its going to expose 10 px or less of the height of this items
			//	-- 10px to play with before hitting the shell

			#endregion //_m_info - Rules of the game


			if (this._noUpdate == false)
			{
				// The host size is divided by the browser zoom factor so it is in the same units
				// as the pane coordinates it is compared with.
				double zoom = PlatformProxy.GetZoomFactor();
				Content host = Application.Current.Host.Content;
				double shellHeight = host.ActualHeight / zoom;

				// Out of browser, the pane's window content sets the limit instead of the plugin
				// host.
				if (Application.Current.IsRunningOutOfBrowser)
				{
					DependencyObject elem = this.XamDockManager;

					if (elem == null)
						elem = this;

					Window w = Window.GetWindow(elem);

					if (w != null)
					{
						shellHeight = w.Content.ActualHeight / zoom;
					}
				}


				if (this.IsFloating && shellHeight > 0)
				{
					double newTop = value;

					// Measured with infinite space so the header's DesiredSize used below is
					// current, even before the popup has been arranged.
					this.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

					if (this.XamDockManager != null)
					{
						if(this.XamDockManager.IsLoaded == false)
							return 0;
						
						if (Double.IsNaN(newTop))
							newTop = 0;

						if (this._header != null)
						{
							Rect rect = new Rect(new Point(this.FloatLeft, newTop), this._header.DesiredSize);
							Rect vert = new Rect();

							// TransformToVisual can throw while the container root and the root
							// visual are not connected in one visual tree. The position is then
							// left as is and 0 reported.
							try
							{
								GeneralTransform vertTrans = this.XamDockManager.PaneContainer.RootElement.TransformToVisual(this.RootVisual);
								vert = vertTrans.TransformBounds(rect);
							}
							catch (Exception)
							{
								return 0;
							}


							// Worked example: shellHeight 600, header 30 high, vert.Top 600, so
							// vert.Bottom is 630. distanceOutOfBoundsBottom is 30 and
							// maxHideGapBottom is 20, so newTop moves up by 10 and 10 px of the
							// header remain visible.
							double distanceOutOfBoundsBottom = (vert.Bottom - shellHeight);
							double minViewable = VisibleRestrictionLimit;
							double maxHideGapBottom = vert.Height - minViewable;

							if (distanceOutOfBoundsBottom > maxHideGapBottom)
							{
								newTop -= (distanceOutOfBoundsBottom - maxHideGapBottom);
							}

							double headerOffset;
							try
							{
								Popup popup = this.Parent as Popup;
								if (popup != null && popup.IsOpen == false)
									return 0;

								Point point = this._header.TransformToVisual(this).Transform(new Point(0, 0));
								// headerOffset adds the header's own offset inside the pane,
								// because vert was built at the pane's top, not the header's.
								headerOffset = maxHideGapBottom + point.Y;
							}
							catch (Exception)
							{
								return 0;
							}

							// vert.Top is negative here, so the subtraction moves newTop down.
							// Example: header at Y 0 and 30 high gives headerOffset 20. With
							// vert.Top -50, newTop rises by 30, so the header top ends at -20 and
							// 10 px show.
							if (vert.Top < -headerOffset)
							{
								newTop -= (headerOffset + vert.Top);
							}
						}

						// The container position is set before FloatTop is written, so the pane
						// moves even though the FloatTop write below is guarded by _noUpdate.
						this.XamDockManager.PaneContainer.SetPaneYPos(this, newTop);

					}

					// Writing FloatTop re-enters FloatTopChanged, which calls back into this
					// method; _noUpdate makes that nested call a no-op so the clamp is not
					// recursive.
					this._noUpdate = true;
					diff = value - newTop;
					this.FloatTop = newTop;
					this._noUpdate = false;
				}
			}

			return diff;
		}

		#endregion //EnsureFloatTopPositionRestricted

		#region EnsureFloatLeftPositionRestricted

		private double EnsureFloatLeftPositionRestricted()
		{
			return this.UpdateFloatLeftPosition(this.FloatLeft);
		}
		/// <summary>
		/// Same rule as UpdateFloatTopPosition on the X axis, but it uses the whole pane's
		/// DesiredSize rather than the header's. It keeps VisibleRestrictionLimit pixels of the
		/// pane's width inside the host.
		/// </summary>
		private double UpdateFloatLeftPosition(double value)
		{
			#region _m_info - Rules of the game

			//don't let it outside the drawing area; in IE if its ever out of the drawing area it will increase the scrollbar
			// 
			//	-- if its going to expose 10 px or less of this item from the right.				 
			//	-- if its going to expose 10 px or less of the width of this items
			//	-- 10px to play with before hitting the shell

			#endregion //_m_info - Rules of the game

			double diff = 0;

			if (this._noUpdate == false)
			{
				double zoom = PlatformProxy.GetZoomFactor();
				Content host = Application.Current.Host.Content;
				double shellWidth = host.ActualWidth / zoom;

				if (Application.Current.IsRunningOutOfBrowser)
				{
					DependencyObject elem = this.XamDockManager;

					if (elem == null)
						elem = this;

					Window w = Window.GetWindow(elem);

					if (w != null)
					{
						shellWidth = w.Content.ActualWidth / zoom;
					}
				}


				if (this.IsFloating && shellWidth > 0)
				{
					double newLeft = value;

					this.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

					if (this.XamDockManager != null)
					{
						if (this.XamDockManager.IsLoaded == false)
							return 0;

						if (Double.IsNaN(newLeft))
							newLeft = 0;


						Rect rect = new Rect(new Point(newLeft, this.FloatTop), this.DesiredSize);
						Rect vert = new Rect();

						try
						{
							GeneralTransform vertTrans = this.XamDockManager.PaneContainer.RootElement.TransformToVisual(this.RootVisual);
							vert = vertTrans.TransformBounds(rect);
						}
						catch (Exception)
						{
							return 0;
						}

						// Worked example: vert.Width 200, so maxHideGapRight is 190. If the right
						// edge is 300 past the shell, the pane shifts by 110 and 10 px remain. In
						// RightToLeft the coordinates are mirrored, so the shift is added instead
						// of subtracted.
						double distanceOutOfBoundsRight = (vert.Right - shellWidth);
						double minViewable = VisibleRestrictionLimit;
						double maxHideGapRight = vert.Width - minViewable;

						if (distanceOutOfBoundsRight > maxHideGapRight)
						{
							double left = distanceOutOfBoundsRight - maxHideGapRight;

							if (this.FlowDirection == FlowDirection.RightToLeft)
							{
								newLeft += left;
							}
							else
							{
								newLeft -= left;
							}
						}

						double paneWidthOffset = maxHideGapRight;

						// Mirror of the right-hand rule: the left edge may go at most
						// maxHideGapRight past 0. With width 200 and vert.Left -250, the pane
						// shifts by 60 so that vert.Left becomes -190.
						if (vert.Left < -paneWidthOffset)
						{
							double left = paneWidthOffset + vert.Left;

							if (this.FlowDirection == FlowDirection.RightToLeft)
								newLeft += left;
							else
								newLeft -= left;
						}

						this.XamDockManager.PaneContainer.SetPaneXPos(this, newLeft);
					}

					this._noUpdate = true;
					diff = value - newLeft;
					this.FloatLeft = newLeft;

					this._noUpdate = false;
				}
			}

			return diff;
		}
		#endregion //EnsureFloatLeftPositionRestricted

		#region EnsureFloatingSize

		/// <summary>
		/// Sets Height and Width from the float size, filling an unset float size from the current
		/// layout. The first call ignores any existing float size as a fallback.
		/// </summary>
		private void EnsureFloatingSize()
		{

			if (this.IsFloating && IsMaximized == false)
			{
				double oldHeight = this.FloatHeight;
				double oldWidth = this.FloatWidth;

				if (!this._firstTimeEnsured)
				{
					oldHeight = Double.NaN;
					oldWidth = Double.NaN;
				}

				this._firstTimeEnsured = true;

				this.UpdateLayout();

				PaneBase paneBase = this;

				while (paneBase.OwnerPane != null)
					paneBase = paneBase.OwnerPane;

				bool fHTaken = false;
				bool fWTaken = false;

				// A pane nested in a floating root takes the root's actual size as its float size.
				if (paneBase != this && paneBase.IsFloating)
				{
					this.FloatHeight = paneBase.ActualHeight;
					this.FloatWidth = paneBase.ActualWidth;
					fHTaken = fWTaken = true;
				}
				else
				{
					if (Double.IsNaN(this.FloatHeight) && this.ActualHeight != 0)
					{
						this.FloatHeight = this.ActualHeight;
						fHTaken = true;
					}

					if (Double.IsNaN(this.FloatWidth) && this.ActualWidth != 0)
					{
						this.FloatWidth = this.ActualWidth;
						fWTaken = true;
					}
				}

				// If nothing was taken from the layout and the float size was never set through
				// the property, the old value (NaN on the first call) is put back.
				if (fWTaken == false && this._floatWidthSet == false)
				{
					this.FloatWidth = oldWidth;
				}

				if (fHTaken == false && this._floatHeightSet == false)
				{
					this.FloatHeight = oldHeight;
				}


				this.Height = this.FloatHeight;
				this.Width = this.FloatWidth;
			}
		}
		#endregion //EnsureFloatingSize

		#region HookRootContainerSizeChange

		/// <summary>
		/// Unhooks first so that repeated floating never subscribes twice. Out of browser it
		/// listens to the window content, or else to the root visual, or else to itself; in the
		/// browser it listens to the host content.
		/// </summary>
		private void HookRootContainerSizeChange()
		{
			UnhookRootContainerSizeChange();

			if (Application.Current.IsRunningOutOfBrowser)
			{
				DependencyObject elem = this.XamDockManager;

				if (elem == null)
					elem = this;

				Window w = Window.GetWindow(elem);

				FrameworkElement frameworkElem = w != null ? w.Content : Infragistics.PlatformProxy.GetRootVisual(this) as FrameworkElement;

				if (frameworkElem == null)
					frameworkElem = this;

				WeakEventHandler<PaneBase, FrameworkElement, SizeChangedEventArgs> weh = new WeakEventHandler<PaneBase, FrameworkElement, SizeChangedEventArgs>(
					 this, frameworkElem, (p, o, e) => p.Content_Resized(o, e), (eh, c) => c.SizeChanged -= new SizeChangedEventHandler(eh.OnEvent));

				this._rootResizedHandler = weh;


				frameworkElem.SizeChanged += new SizeChangedEventHandler(this._rootResizedHandler.OnEvent);

			}
			else
			{
				WeakEventHandler<PaneBase, Content, EventArgs> weh =
					new WeakEventHandler<PaneBase, Content, EventArgs>(
						this, Application.Current.Host.Content, (p, o, e) => p.Content_Resized(o, e),
						(eh, c) => c.Resized -= new EventHandler(eh.OnEvent));

				this._contentResizeHandler = weh;

				Application.Current.Host.Content.Resized += new EventHandler(this._contentResizeHandler.OnEvent);
			}
		}

		#endregion //HookRootContainerSizeChange

		#region UnhookRootContainerSizeChange

		private void UnhookRootContainerSizeChange()
		{
			if (this._rootResizedHandler != null)
			{
				var weh = this._rootResizedHandler;
				this._rootResizedHandler = null;

				weh.Detach();
			}

			if (this._contentResizeHandler != null)
			{
				var weh = this._contentResizeHandler;
				this._contentResizeHandler = null;

				weh.Detach();
			}
		}

		#endregion //UnhookRootContainerSizeChange

		#region Header MouseLeftButtonDown

		/// <summary>
		/// Moves the pane while it is dragged by its header, floating it on the first move.
		/// </summary>
		private void Header_MouseMove(object sender, MouseEventArgs e)
		{
			if (this._isMouseDown == true)
			{

				bool firstDrag = false;

				if (this._isDragging == false)
				{
					this._draggingMouseEventArgs = e;
					// A move event at the exact mouse-down point is not treated as the start of a
					// drag.
					Point posInHeader = e.GetPosition(this);

					//i pressed mouse down on a window that could not do anything, there for don't go nuts
					if (posInHeader == this._offsetPoint)
						return;


					// Dragging always unmaximizes first; _wasMaximized lets a cancelled drag
					// maximize again. If the pane is still maximized afterwards, the drag does not
					// start.
					this._wasMaximized = this.IsMaximized;

					this.IsMaximized = false;

					//i tried to undock a maximized window it must be maximized again
					if (this.IsMaximized == true)
						return;

					this._isDragging = true;

					// A docked pane floats without the saved float position being restored, so it
					// follows the cursor. Inside a floating tree this is done silently.
					if (this.IsFloating == false)
					{
						if (this.IsFloatingResovled == false)
						{
							this.SetIsFloatingNoRestore(true);
						}
						else
						{
							this.SetIsFloatingSilently(true);
						}
					}
					else
					{
						this.EnsureFloatingSize();

					}

					// The PaneFloating handler can refuse floating; in that case the drag is
					// abandoned.
					if (this.IsFloating == false)
					{
						this._isDragging = false;
						return;
					}

					this.BringToFront();

					firstDrag = true;
				}

				if (this.XamDockManager != null)
				{
					Point p = e.GetPosition(this.XamDockManager.PaneContainer.RootElement);
					// If the pane shrank when it floated, the mouse-down offset can fall outside
					// it. The cursor is then placed a quarter of the width in. Example: offset
					// 600, FloatWidth 300, p.X 700 gives newLeft 625.
					double newLeft = p.X - this._offsetPoint.X;
					double newTop = p.Y - this._offsetPoint.Y;
					Rect possibleRect = new Rect(newLeft, newTop, this.FloatWidth, this.FloatHeight);

					if (possibleRect.X > p.X || possibleRect.X + possibleRect.Width < p.X)
						newLeft = p.X - this.FloatWidth / 4;

					this.FloatLeft = newLeft;
					this.FloatTop = newTop;

					// Recorded only on the first step, as the position a cancelled drag returns
					// to.
					if (firstDrag)
					{
						this._startFloatLeft = FloatLeft;
						this._startFloatTop = FloatTop;
					}
				}

				OnDragging(e.GetPosition(null));
			}
		}

		/// <summary>
		/// This method occurs when the pane is go on to a drag.
		/// </summary>
		private void Header_LostMouseCapture(object sender, MouseEventArgs e)
		{
			EndDrag(e.GetPosition(null), false);
		}

		/// <summary>
		/// Method to end the floating operation when the user lets go of the mouse button.
		/// </summary>
		private void Header_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			EndDrag(e.GetPosition(null), false);
		}

		/// <summary>
		/// Method to inititate the mouse down floating operation.
		/// </summary>
		private void Header_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Focus is deferred to a later dispatcher turn so the mouse-down is processed first.
			if (!e.Handled)
			{
				this.StartDragFloating(e, false);
				this.Dispatcher.BeginInvoke(new Action(() =>
				{
					this.Focus();

				}));
			}
		}

		/// <summary>
		/// Method to notify concrete classes that the title bar has been
		/// right clicked.
		/// </summary>
		private void Header_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			this.PaneMouseButtonDown();
		}

		#endregion //Header MouseLeftButtonDown

		#region Resizing Element Methods

		private void ResizableBorder_LostMouseCapture(object sender, MouseEventArgs e)
		{
			EndResize(false);
		}

		private void ResizableBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			EndResize(false);
		}

		private void ResizableBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Resizing starts only if capture succeeded; focus is taken on a later dispatcher
			// turn.
			this._isMouseDown = ((FrameworkElement)sender).CaptureMouse();

			if (this._isMouseDown)
			{
				this.Dispatcher.BeginInvoke(new Action(() =>
				{
					this.Focus();

				}));

				// Starting geometry used by EndResize when Escape cancels.
				_startFloatLeft = this.FloatLeft;
				_startFloatTop = this.FloatTop;
				_startWidth = this.ActualWidth;
				_startHeight = this.ActualHeight;
			}

		}

		private void ResizableBorder_MouseMove(object sender, MouseEventArgs e)
		{
			if (this._isMouseDown == true)
			{
				if (this._isResizing == false)
				{
					// ActualHeight is 0 before the first layout, so Height is used. With NaN or
					// zero on both axes resizing waits for a later move.
					double origHeight = this.ActualHeight == 0 ? this.Height : this.ActualHeight;
					double origWidth = this.ActualWidth == 0 ? this.Width : this.ActualWidth;

					if (Double.IsNaN(origWidth) ||
						Double.IsNaN(origHeight) ||
						(origWidth == 0 && origHeight == 0))
					{
						return;
					}

					_isResizing = true;

					double ypos = this.XamDockManager.PaneContainer.GetPaneXPos(this);
					double xpos = this.XamDockManager.PaneContainer.GetPaneYPos(this);

					this._offsetPoint = e.GetPosition(this.XamDockManager);
					this._originalSize = new Size(origWidth, origHeight);
					this._originalPoint = new Point(ypos, xpos);
				}

				Point newPoint = e.GetPosition(this.XamDockManager);

				Point difPoint = new Point(newPoint.X - this._offsetPoint.X, newPoint.Y - this._offsetPoint.Y);
				// Left and top edges grow when the mouse moves left or up; right and bottom edges
				// grow when it moves right or down. Example: width 300 and a move of -40 gives
				// newSize 340 and invertSize 260. Both are clamped to MinWidth and MaxWidth.
				Size newSize = new Size
					(
						Math.Max(_originalSize.Width - difPoint.X, this.MinWidth),
						Math.Max(_originalSize.Height - difPoint.Y, this.MinHeight)
					);

				newSize.Width = Math.Min(newSize.Width, this.MaxWidth);
				newSize.Height = Math.Min(newSize.Height, this.MaxHeight);

				Size invertSize = new Size
					(
						Math.Max(_originalSize.Width + difPoint.X, this.MinWidth),
						Math.Max(_originalSize.Height + difPoint.Y, this.MinHeight)
					);

				invertSize.Width = Math.Min(invertSize.Width, this.MaxWidth);
				invertSize.Height = Math.Min(invertSize.Height, this.MaxHeight);

				// Recomputed from the clamped size, so the origin moves only as far as the size
				// really changed. With MinWidth 200, width 300 and a move of +150, the width stops
				// at 200 and the origin moves by 100.
				difPoint = new Point(_originalSize.Width - newSize.Width, _originalSize.Height - newSize.Height);

				Point newFloatPosition = new Point();

				if (this.IsFloating)
				{
                    #region FR16480

					if (newSize.Width != this.MinWidth)
					{

						newFloatPosition.X = _originalPoint.X + difPoint.X;

						if (newFloatPosition.X == 0) 
							newSize.Width = this.ActualWidth;
					}
					else
					{
						double prevValue = this.MinWidth - (_originalSize.Width - difPoint.X);
						newFloatPosition.X = _originalPoint.X + difPoint.X - prevValue;
					}

					if (newSize.Height != this.MinHeight)
					{
						newFloatPosition.Y = _originalPoint.Y + difPoint.Y;

						if (newFloatPosition.Y == 0) 
							newSize.Height = this.ActualHeight;
					}
					else
					{
						double prevValue = this.MinHeight - (_originalSize.Height - difPoint.Y);
						newFloatPosition.Y = _originalPoint.Y + difPoint.Y - prevValue;
					}
                    #endregion //FR16480
				}

				// The edge or corner comes from the attached ResizeType set on the border in
				// SetupResizeElement.
				ResizeType type = GetResizeType((FrameworkElement)sender);

				ApplyNewSize(newSize, invertSize, newFloatPosition, type);
			}
		}
		#endregion //Resizing Element Methods

		#region OnPaneBase_PreviewMouseLeftButtonDown

		private void PaneBase_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (this.IsFloating && this.XamDockManager != null)
			{
				this.XamDockManager.CloseUnpinnedPanes();
			}

			if(!e.Handled)
			{
				this.BringToFront();
				this.Focus();
			}

			this.PaneMouseButtonDown();
		}

		#endregion //OnPaneBase_PreviewMouseLeftButtonDown

		#region OnPaneBase_LayoutUpdated

		private void PaneBase_LayoutUpdated(object sender, EventArgs e)
		{
			this.VerifyCurrentVisibility();
		}

		#endregion //OnPaneBase_LayoutUpdated

		#region MaximizedElement_SizeChanged

		private void MaximizedElement_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (_currentMaximizedElement != null)
			{
				this.Height = _currentMaximizedElement.ActualHeight;
				this.Width = _currentMaximizedElement.ActualWidth;
			}
		}

		#endregion //MaximizedElement_SizeChanged

		#region PaneBase_Loaded

		private void PaneBase_Loaded(object sender, RoutedEventArgs e)
		{
			// After BringToFront in a previous Loaded, the next Loaded only refreshes the
			// indicator's manager.
			if (this._ignoreLoaded)
			{

				this._ignoreLoaded = false;

				if (this._indicator != null)
					this._indicator.XamDock = this.XamDockManager;
				return;
			}

			if (this.IsMaximized)
				EnsurePaneIsMaximized();

			if (this._isDragging)
				this.Focus();

			if (this.IsFloating == true)
			{
				this.HookRootContainerSizeChange();
				this.EnsureFloatingSize();

				if (this.IsMaximized == false)
				{
					this.EnsureFloatLeftPositionRestricted();
					this.EnsureFloatTopPositionRestricted();
				}

				if (this.XamDockManager != null)
				{
					this._ignoreLoaded = true;
					this.BringToFront();
				}
			}

			if (this._indicator != null)
				this._indicator.XamDock = this.XamDockManager;

		}
		#endregion //PaneBase_Loaded

		#region PaneBase_Unloaded

		private void PaneBase_Unloaded(object sender, RoutedEventArgs e)
		{
			if (_currentMaximizedElement != null)
			{
				_currentMaximizedElement.SizeChanged -= new SizeChangedEventHandler(MaximizedElement_SizeChanged);
				_currentMaximizedElement = null;
			}

			UnhookRootContainerSizeChange();

			// During a drag the indicator keeps its manager, so the drop can still be processed.
			if (this._indicator != null && !this._isDragging)
				this._indicator.XamDock = null;

		}
		#endregion //PaneBase_Unloaded

		#region PaneBase_SizeChanged

		private void PaneBase_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (this.XamDockManager != null)
				this.XamDockManager.InvalidatePanes();

			// While floating and not maximized, every size change becomes the float size.
			if (this.IsFloating && !this.IsMaximized)
			{
				this.FloatHeight = e.NewSize.Height;
				this.FloatWidth = e.NewSize.Width;
			}
		}

		#endregion //PaneBase_SizeChanged

		#region Content_Resized
		/// <summary>
		/// When the host resizes, the floating pane is clamped again.
		/// </summary>
		private void Content_Resized(object sender, System.EventArgs e)
		{
			this.EnsureFloatTopPositionRestricted();
			this.EnsureFloatLeftPositionRestricted();
		} 
		#endregion //Content_Resized
		#endregion //Private Methods
		#endregion //Methods

		#region ICommandTarget Members

		bool ICommandTarget.SupportsCommand(ICommand command)
		{
			return this.SupportsCommand(command);
		}

		object ICommandTarget.GetParameter(CommandSource source)
		{
			return this.GetParameter(source);
		}

		#endregion

		#region OnPropertyChanged
		protected virtual void OnPropertyChanged(string propertyName)
		{
			// A local copy is used so that an unsubscribe between the null check and the call
			// cannot null the handler.
			PropertyChangedEventHandler propertyChanged = this.PropertyChanged;

			if (propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));

			}
		}
		#endregion // OnPropertyChanged

		#region ICommandTarget (overridable) methods

		/// <summary>
		/// Gets the command parameter to use when executing the specified command source.
		/// </summary>
		/// <param name="source">The command source that is requesting the command parameter for the command it exposes.</param>
		/// <returns>The command parameter</returns>
		/// <remarks>
		/// <para class="body">
		/// This method is called only if the object that will be returned by this method is not null and the return value of ICommandTarget.SupportsCommand(ICommand) method for the corresponding command is true.
		/// </para>
		/// </remarks>
		protected virtual object GetParameter(CommandSource source)
		{
			// Pane commands use this pane as their parameter and target.
			if (source.Command is XamDockPaneCommandBase)
				return this;

			return null;
		}

		/// <summary>
		/// Returns whether the target supports the specified command.
		/// </summary>
		/// <param name="command">An instance of the command to check if this target supports.</param>
		/// <returns>
		/// True if this object should be used as a target. False otherwise.
		/// </returns>
		/// <remarks>
		/// <para class="body">
		/// If this method returns true, the object's GetCommandParameter method will be called so that the source can request the command parameter.
		/// </para>
		/// <para class="note">
		/// <b>Note:</b> the object's GetCommandParameter method will only be called if the returned object isn't null.  If null is returned from the GetCommandParameter method, the
		/// next target in the chain will be used.
		/// </para>
		/// </remarks>
		protected virtual bool SupportsCommand(ICommand command)
		{
			if (command is XamDockPaneCommandBase)
				return true;

			return false;
		}

		#endregion ICommandTarget (overridable) methods

		#region ISupportDockIndicators Members

		void ISupportDockIndicators.PerformDockOperation(IProvideDockType ipdt, PaneBase draggedPane)
		{
			this.PerformDockOperation(ipdt, draggedPane);
		}

		Rect ISupportDockIndicators.DisplayPreview(IProvideDockType ipdt, PaneBase draggedPane)
		{
			return this.DisplayPreview(ipdt, draggedPane);
		}

		FrameworkElement ISupportDockIndicators.ElementToCenterIndicatorTo
		{
			get { return this.ElementToCenterIndicatorTo; }
		}


		SupportedDockTypes ISupportDockIndicators.ResolveSupportedDockType(PaneBase pane)
		{
			return this.ResolveSupportedDockType(pane);
		}

		XamDockManager ISupportDockIndicators.Manager
		{
			get { return this.XamDockManager; }
		}

		bool ISupportDockIndicators.RestrictToManager
		{
			get { return this.RestrictToManager; }
		}

		#endregion

		#region IProvidePropertyPersistenceSettings Members

		private List<String> _PropertiesThatShouldntBePersisted;

		/// <summary>
		/// Gets a list of strings that lists the properties that should not be persisted
		/// </summary>
		/// <remarks>
		/// <para class="body">If this method returns null, it will be assumed that there is not properties to or not to persist , and thus all properties will be persisted.</para>
		/// <para class="note"><b>Note:</b> Once overriden it is safe to use a const or static list to return here.</para>
		/// </remarks>
		protected virtual List<String> PropertiesToIgnore
		{
			get 
			{
				// Manager and owner references are never persisted; the list is created per
				// instance on first use.
				if (this._PropertiesThatShouldntBePersisted == null)
					this._PropertiesThatShouldntBePersisted = new List<string>() { "XamDockManager", "OwnerPane" };

				return this._PropertiesThatShouldntBePersisted; 
			}
		}

		List<String> IProvidePropertyPersistenceSettings.PropertiesToIgnore { get { return this.PropertiesToIgnore; } }

		#region PriorityProperties

		private List<string> _prioirtyProperties;

		/// <summary>
		/// Gets a strings that lists a certain properties that should be persisted first.
		/// These could be combined with the Priority Types property.
		/// </summary>
		/// <remarks>
		/// <para class="body">If this method returns null, it will be assumed that there is not a specific list or array of strings to persist , and thus all properties will be persisted.</para>
		/// <para class="note"><b>Note:</b> Once overriden it is safe to use a const or static list to return here.</para>
		/// </remarks>
		protected virtual List<string> PriorityProperties
		{
			get
			{
				if (_prioirtyProperties == null)
					_prioirtyProperties = new List<string>();

				return _prioirtyProperties;
			}
		}

		List<string> IProvidePropertyPersistenceSettings.PriorityProperties { get { return this.PriorityProperties; } }

		#endregion //PriorityProperties

		/// <summary>
		/// Method that nofities that this current control has complted all of its persistence work.
		/// </summary>
		/// <remarks>
		/// <para class="note"><b>Note:</b> Sample uses of this can be finding a scroll bar and setting the offset property.</para>
		/// </remarks>
		protected virtual void FinishedLoadingPersistence() { }
		void IProvidePropertyPersistenceSettings.FinishedLoadingPersistence() { this.FinishedLoadingPersistence(); }

		#endregion
	}
}
