#region Using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;

using Infragistics.Prototypes;

#endregion Usings

namespace Infragistics.Prototypes.Controls
{
    [ContentProperty("PopupContent")]
	/// <summary>
	/// The DismissablePopop is a control that can be either inline, floating or full screen/modal dependent on the configuration options.  It can provide multiple placement options which takes encompasing panels and the current position of visual objects relative to the window.  It also provides placement alignment around a single placement point allowing for classic OK or Cancel buttons for example (Use the vertical and horizontal placement alignment options for centering, top or bottom).  When floating (floating means not inline and not full screen/modal) it will by default attempt to adjust position if the post feeds outside the current visible screen space.  
	/// <para>
	/// It includes default capture of mouse and/or hot keys to dismiss the popup as well.
	/// </para>
	/// <para>
	/// It also stays anchored relative to the placement location as the screen is scrolled and/or resized by listening to layout updates.
	/// </para>
	/// </summary>
    public partial class DismissiblePopup : UserControl
    {
        public static readonly DependencyProperty CloseStyleProperty = DependencyProperty.Register(
            "CloseStyle", typeof(Style), typeof(DismissiblePopup), new PropertyMetadata(null, OnCloseStyleChanged));

        /// <summary>
        /// At most one of _window and _popup is set at a time, and which one tells CloseCurrent how
        /// to detach the content.
        /// </summary>
        private ExtendedChildWindow _window;
        private Popup _popup;
        private FrameworkElement _rootVisual;
        /// <summary>
        /// The anchor that currently has this popup's Loaded, Unloaded and SizeChanged handlers.
        /// </summary>
        private FrameworkElement _relativeTo;

        /// <summary>
        /// The anchor origin in root coordinates at the last placement. OnLayoutUpdated compares
        /// against it.
        /// </summary>
        private Point _lastPosition;
        private bool _notifying;
        private bool _boundToLayoutUpdate;
        /// <summary>
        /// Tracks whether the open work has actually run, separately from the IsOpen property.
        /// </summary>
        private bool _isOpen;

        public static readonly DependencyProperty PopupContentProperty =
            DependencyProperty.Register("PopupContent", typeof(UIElement), typeof(DismissiblePopup), new PropertyMetadata(null, OnPopupContentChanged));

        // Optional style for the popup content.
        public static readonly DependencyProperty PopupContentStyleProperty
            = DependencyProperty.Register("PopupContentStyle", typeof(Style), typeof(DismissiblePopup), new PropertyMetadata(null, OnPopupContentStyleChanged));

        /// <summary>
        /// Identifies the IsOpen dependency property.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(DismissiblePopup), new PropertyMetadata(false, OnIsOpenChanged));

        /// <summary>
        /// Identifies the IsFullScreen dependency property.
        /// </summary>
        public static readonly DependencyProperty IsFullScreenProperty =
            DependencyProperty.Register("IsFullScreen", typeof(bool), typeof(DismissiblePopup), new PropertyMetadata(false, OnFullScreenChanged));

        // Option to show the close button.
        public static readonly DependencyProperty ShowCloseButtonProperty =
            DependencyProperty.Register("ShowCloseButton", typeof(bool), typeof(DismissiblePopup), new PropertyMetadata(true, OnShowCloseButtonChanged));

        /// <summary>
        /// Identifies the IsModal dependency property.
        /// </summary>
        public static readonly DependencyProperty IsModalProperty
            = DependencyProperty.Register("IsModal", typeof(bool), typeof(DismissiblePopup), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the DismissOnClick dependency property.
        /// </summary>
        public static readonly DependencyProperty DismissOnClickProperty =
            DependencyProperty.Register("DismissOnClick", typeof(bool), typeof(DismissiblePopup), new PropertyMetadata(true, OnDismissOnClickChanged));

        /// <summary>
        /// Shares its callback with DismissOnClick, so both push all dismiss options again.
        /// </summary>
        public static readonly DependencyProperty DismissOnClickHandledProperty =
            DependencyProperty.Register("DismissOnClickHandled", typeof(bool), typeof(DismissiblePopup), new PropertyMetadata(false, OnDismissOnClickChanged));

        /// <summary>
        /// Identifies the DismissOnEsc dependency property.
        /// </summary>
        public static readonly DependencyProperty DismissOnEscProperty =
            DependencyProperty.Register("DismissOnEsc", typeof(bool), typeof(DismissiblePopup), new PropertyMetadata(true, OnDismissOnEscChanged));

        /// <summary>
        /// Identifies the RelativeTo dependency property.
        /// </summary>
        public static readonly DependencyProperty RelativeToProperty =
            DependencyProperty.Register("RelativeTo", typeof(FrameworkElement), typeof(DismissiblePopup), new PropertyMetadata(null, OnRelativeToChanged));

        /// <summary>
        /// When false, mouse dismissals inside the RelativeTo bounds are ignored. The fallback
        /// ancestor is not checked.
        /// </summary>
        public static readonly DependencyProperty DismissWhenClickInRelativeElementProperty =
            DependencyProperty.Register("DismissWhenClickInRelativeElement", typeof(bool), typeof(DismissiblePopup), new PropertyMetadata(true));

        /// <summary>
        /// Identifies the Placement dependency property.
        /// </summary>
        public static readonly DependencyProperty PlacementProperty =
            DependencyProperty.Register(
            "Placement", typeof(Placement), typeof(DismissiblePopup), new PropertyMetadata(Placement.TopLeft, OnPlacementChanged));

        /// <summary>
        /// Identifies the HorizontalPlacementAlignment dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalPlacementAlignmentProperty =
            DependencyProperty.Register(
            "HorizontalPlacementAlignment", typeof(HorizontalAlignment), typeof(DismissiblePopup), new PropertyMetadata(HorizontalAlignment.Right, OnPlacementChanged));

        /// <summary>
        /// Identifies the VerticalPlacementAlignment dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalPlacementAlignmentProperty =
            DependencyProperty.Register(
            "VerticalPlacementAlignment", typeof(VerticalAlignment), typeof(DismissiblePopup), new PropertyMetadata(VerticalAlignment.Top, OnPlacementChanged));

        /// <summary>
        /// Identifies the IsFloating dependency property.
        /// </summary>
        public static readonly DependencyProperty IsFloatingProperty =
            DependencyProperty.Register("IsFloating", typeof(bool), typeof(DismissiblePopup), new PropertyMetadata(false, OnIsFloatingChanged));

        /// <summary>
        /// Identifies the Title dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(object), typeof(DismissiblePopup), new PropertyMetadata(null, OnTitleChanged));

        /// <summary>
        /// Identifies the AdjustPositionToBounds dependency property.
        /// </summary>
        public static readonly DependencyProperty AdjustPositionToBoundsProperty =
            DependencyProperty.Register("AdjustPositionToBounds", typeof(bool), typeof(DismissiblePopup), new PropertyMetadata(true));

        /// <summary>
        /// Identifies the AlternateVerticalPlacementAlignment dependency property.
        /// </summary>
        public static readonly DependencyProperty AlternateVerticalPlacementAlignmentProperty =
            DependencyProperty.Register(
            "AlternateVerticalPlacementAlignment",
            typeof(VerticalAlignment?),
            typeof(DismissiblePopup),
            new PropertyMetadata(null, OnPlacementChanged));

        /// <summary>
        /// Identifies the AlternateHorizontalPlacementAlignment dependency property.
        /// </summary>
        public static readonly DependencyProperty AlternateHorizontalPlacementAlignmentProperty =
            DependencyProperty.Register(
            "AlternateHorizontalPlacementAlignment",
            typeof(HorizontalAlignment?),
            typeof(DismissiblePopup),
            new PropertyMetadata(null, OnPlacementChanged));

        /// <summary>
        /// Identifies the AlternatePlacement dependency property.
        /// </summary>
        public static readonly DependencyProperty AlternatePlacementProperty =
            DependencyProperty.Register("AlternatePlacement", typeof(Placement?), typeof(DismissiblePopup), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the ModalStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty ModalStyleProperty =
            DependencyProperty.Register("ModalStyle", typeof(Style), typeof(DismissiblePopup), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the IsSticky dependency property.
        /// </summary>
        public static readonly DependencyProperty IsStickyProperty
            = DependencyProperty.Register("IsSticky", typeof(bool), typeof(DismissiblePopup),
                    new PropertyMetadata(false, OnStickyChanged));
        /// <summary>
        /// When false, a dismissal only raises Dismissed.
        /// </summary>
        public static readonly DependencyProperty CloseWhenDismissedProperty =
            DependencyProperty.Register("CloseWhenDismissed", typeof(bool), typeof(DismissiblePopup), new PropertyMetadata(true));

        /// <summary>
        /// Identifies the CloseOnRelativeUnload dependency property.
        /// </summary>
        public static readonly DependencyProperty CloseOnRelativeUnloadProperty
            = DependencyProperty.Register("CloseOnRelativeUnload", typeof(bool), typeof(DismissiblePopup), new PropertyMetadata(true));
        
        public DismissiblePopup()
        {
            this.InitializeComponent();

            // The XAML makes DismissableContent this control's Content. It is detached here so a
            // host can take it on open. The control stays collapsed until opened.
            this.Content = null;
            this.Visibility = Visibility.Collapsed;
            this.DataContextChanged += this.OnDataContextChanged;

            // Handles SizeChanged of the content to keep the proper position when in multiple views
            this.DismissableContent.SizeChanged += OnSizeChanged;
            this.DismissableContent.LostFocus += new RoutedEventHandler(OnLostFocus);

            this.DismissableContent.Dismiss += new EventHandler<DismissEventArgs>(this.OnDismiss);

            // Pushes the default dismiss options, because change callbacks do not run for default
            // values.
            this.UpdateDismissOptions();
        }

        /// <summary>
        /// Gets or sets a value indicating a closing of the source element closes the popup.
        /// </summary>
        /// <value><c>true</c> if [close on relative unload]; otherwise, <c>false</c>.</value>
        public bool CloseOnRelativeUnload
        {
            get
            {
                return (bool)GetValue(CloseOnRelativeUnloadProperty);
            }
            set
            {
                SetValue(CloseOnRelativeUnloadProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the popup should close when dismissed by the user.
        /// </summary>
        /// <value><c>true</c> if [close when dismissed]; otherwise, <c>false</c>.</value>
        /// <remarks>If true, the popup is closed whenever dismissed by the user.
        /// If false, the popup stays open and only the Dismissed event is raised.
        /// </remarks>
        public bool CloseWhenDismissed
        {
            get
            {
                return (bool)GetValue(CloseWhenDismissedProperty);
            }
            set
            {
                SetValue(CloseWhenDismissedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the popup should close when the user clicks on the anchor element.
        /// </summary>
        /// <value><c>true</c> if [dismiss when click in relative element]; otherwise, <c>false</c>.</value>
        public bool DismissWhenClickInRelativeElement
        {
            get
            {
                return (bool)GetValue(DismissWhenClickInRelativeElementProperty);
            }
            set
            {
                SetValue(DismissWhenClickInRelativeElementProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether popup is sticky.
        /// </summary>
        /// <value><c>true</c> if sticky; otherwise, <c>false</c>.</value>
        /// <remarks>When true, whenever popup detects that its positiom needs to be adjusted
        /// in order to maintain its absolute visual location it adjusts itself.
        /// Typically indicates that a container of a visual element was scrolled.
        /// Floating and full screen popups always track their position.</remarks>
        public bool IsSticky
        {
            get
            {
                return (bool)GetValue(IsStickyProperty);
            }
            set
            {
                SetValue(IsStickyProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the close style.
        /// </summary>
        /// <value>The close style.</value>
        public Style CloseStyle
        {
            get
            {
                return (Style)GetValue(CloseStyleProperty);
            }
            set
            {
                SetValue(CloseStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the modal window's style.
        /// </summary>
        /// <value>The modal style.</value>
        /// <remarks>This is a special purpose property, to be set when the popup
        /// content must be placed in a ChildWindow,
        /// because being in a child window nullifies some of the properties of the
        /// popup (e.g. IsFloating=true in tab) and varies the standard style of the
        /// popup (e.g. at minimum there is no Close Button at the top).
        /// </remarks>
        public Style ModalStyle
        {
            get
            {
                return (Style)GetValue(ModalStyleProperty);
            }
            set
            {
                SetValue(ModalStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public object Title
        {
            get
            {
                return GetValue(TitleProperty);
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }

        /// <summary>
        /// Get or set the placement.
        /// </summary>
        public Placement Placement
        {
            get
            {
                return (Placement)GetValue(PlacementProperty);
            }
            set
            {
                SetValue(PlacementProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the vertical placement alignment.
        /// </summary>
        /// <value>The vertical placement alignment.</value>
        public VerticalAlignment VerticalPlacementAlignment
        {
            get
            {
                return (VerticalAlignment)GetValue(VerticalPlacementAlignmentProperty);
            }
            set
            {
                SetValue(VerticalPlacementAlignmentProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the horizontal placement alignment.
        /// </summary>
        /// <value>The horizontal placement alignment.</value>
        public HorizontalAlignment HorizontalPlacementAlignment
        {
            get
            {
                return (HorizontalAlignment)GetValue(HorizontalPlacementAlignmentProperty);
            }
            set
            {
                SetValue(HorizontalPlacementAlignmentProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the alternate placement.
        /// </summary>
        /// <value>The alternate placement.</value>
        public Placement? AlternatePlacement
        {
            get
            {
                return (Placement?)GetValue(AlternatePlacementProperty);
            } 
            set
            {
                SetValue(AlternatePlacementProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the alternate vertical placement alignment.
        /// </summary>
        /// <value>The alternate vertical placement alignment.</value>
        public VerticalAlignment? AlternateVerticalPlacementAlignment
        {
            get
            {
                return (VerticalAlignment?)GetValue(AlternateVerticalPlacementAlignmentProperty);
            }
            set
            {
                SetValue(AlternateVerticalPlacementAlignmentProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the alternate horizontal placement alignment.
        /// </summary>
        /// <value>The alternate horizontal placement alignment.</value>
        public HorizontalAlignment? AlternateHorizontalPlacementAlignment
        {
            get
            {
                return (HorizontalAlignment?)GetValue(AlternateHorizontalPlacementAlignmentProperty);
            }
            set
            {
                SetValue(AlternateHorizontalPlacementAlignmentProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets whether or not the position should be adjusted to fit inside the screen bounds.
        /// </summary>
        /// <value><c>true</c> if [adjust position to bounds]; otherwise, <c>false</c>.</value>
        public bool AdjustPositionToBounds
        {
            get
            {
                return (bool)GetValue(AdjustPositionToBoundsProperty);
            }
            set
            {
                SetValue(AdjustPositionToBoundsProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the anchor element.
        /// </summary>
        /// <value>The relative to.</value>
        public FrameworkElement RelativeTo
        {
            get
            {
                return (FrameworkElement)GetValue(RelativeToProperty);
            }
            set
            {
                SetValue(RelativeToProperty, value);
            }
        }

        /// <summary>
        /// Determines whether retains the popup as a floating container if no explicit anchor is specifed.
        /// </summary>
        /// <value><c>true</c> if this instance is floating; otherwise, <c>false</c>.</value>
        public bool IsFloating
        {
            get
            {
                return (bool)GetValue(IsFloatingProperty);
            }
            set
            {
                SetValue(IsFloatingProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets dismissing behavior of popup.
        /// </summary>
        /// <value><c>true</c> if [dismiss on click]; otherwise, <c>false</c>.</value>
        public bool DismissOnClick
        {
            get
            {
                return (bool)GetValue(DismissOnClickProperty);
            }
            set
            {
                SetValue(DismissOnClickProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [dismiss on click handled].
        /// </summary>
        /// <value><c>true</c> if [dismiss on click handled]; otherwise, <c>false</c>.</value>
        public bool DismissOnClickHandled
        {
            get
            {
                return (bool)GetValue(DismissOnClickHandledProperty);
            }
            set
            {
                SetValue(DismissOnClickHandledProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets dismissing behavior of popup.
        /// </summary>
        /// <value><c>true</c> if [dismiss on client]; otherwise, <c>false</c>.</value>
        public bool DismissOnEsc
        {
            get
            {
                return (bool)GetValue(DismissOnEscProperty);
            }
            set
            {
                SetValue(DismissOnEscProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets if control is modal.
        /// </summary>
        /// <value><c>true</c> if [this is modal]; otherwise, <c>false</c>.</value>
        /// <remarks>When the popup is rendered modal,
        /// it disregards all placement alignment.
        /// Additionally it will be rendered in a child window.</remarks>
        public bool IsModal
        {
            get
            {
                return (bool)GetValue(IsModalProperty);
            }
            set
            {
                SetValue(IsModalProperty, value);
            }
        }

        // Option to show the close button.
        public bool ShowCloseButton
        {
            get
            {
                return (bool)GetValue(ShowCloseButtonProperty);
            }
            set
            {
                SetValue(ShowCloseButtonProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets dimissiable content.
        /// </summary>
        public UIElement PopupContent
        {
            get
            {
                return (UIElement)GetValue(PopupContentProperty);
            }
            set
            {
                SetValue(PopupContentProperty, value);
            }
        }

        // Optional style for the popup content.
        public Style PopupContentStyle
        {
            get
            {
                return (Style)GetValue(PopupContentStyleProperty);
            }
            set
            {
                SetValue(PopupContentStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is open.
        /// </summary>
        /// <value><c>true</c> if this instance is open; otherwise, <c>false</c>.</value>
        public bool IsOpen
        {
            get
            {
                return (bool)GetValue(IsOpenProperty);
            }
            set
            {
                SetValue(IsOpenProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is full screen.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is full screen; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>When true the popup is rendered on top of the root visual.
        /// It disregards the anchor element, as well as the placement alignment.
        /// It assumes the full width and height of the root visual.
        /// </remarks>
        public bool IsFullScreen
        {
            get
            {
                return (bool)GetValue(IsFullScreenProperty);
            }
            set
            {
                SetValue(IsFullScreenProperty, value);
            }
        }

        /// <summary>
        /// Anchor used for placement. It falls back to the nearest FrameworkElement ancestor found
        /// by FindVisualAncestorByType.
        /// </summary>
        private FrameworkElement RelativeObject
        {
            get { return this.RelativeTo ?? this.FindVisualAncestorByType<FrameworkElement>(); }
        }

        /// <summary>
        /// Opens this instance.
        /// </summary>
        public void Open()
        {
            this.IsOpen = true;
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            this.IsOpen = false;
        }

        /// <summary>
        /// Whenever this element is rendered as a modal window,
        /// the child should point to a reference of the host element
        /// which will contain the window.
        /// </summary>
        /// <param name="child"></param>
        public void SetSelfAsOwner(DismissibleContent child)
        {
            child.SetHotspotOwner(this.DismissableContent);
        }

        #region Private Implementation

        #region Event Handlers

        /// <summary>
        /// Closing the ChildWindow directly still updates IsOpen, so the closing work runs.
        /// </summary>
        private void WindowClosed(object sender, EventArgs e)
        {
            this.IsOpen = false;
        }

        /// <summary>
        /// Occurs when on dismiss.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void OnDismiss(object sender, DismissEventArgs e)
        {
            // When clicks on the anchor are not meant to dismiss, a mouse dismissal inside the
            // anchor is ignored. The bounds are exclusive. For an 80x20 anchor, a click at (0,10)
            // or (80,10) counts as outside and dismisses. Keyboard dismissals have no mouse args
            // and always pass.
            if (!this.DismissWhenClickInRelativeElement && this.RelativeTo != null)
            {
                MouseEventArgs mouseEventArgs = e.InnerEventArgs as MouseEventArgs;
                if (mouseEventArgs != null)
                {
                    Point pos = mouseEventArgs.GetPosition(this.RelativeTo);
                    bool ptInRelativeElement = pos.X > 0 && pos.X < this.RelativeTo.ActualWidth &&
                        pos.Y > 0 && pos.Y < this.RelativeTo.ActualHeight;

                    if (ptInRelativeElement)
                        return;
                }
            }

            // Dismissed is raised before any close. With CloseWhenDismissed false, the event is
            // the only effect.
            if (this.Dismissed != null)
            {
                this.Dismissed(this, EventArgs.Empty);
            }

            if (this.CloseWhenDismissed)
            {
                this.IsOpen = false;
            }
        }
        /// <summary>
        /// Occurs when [close click].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            this.IsOpen = false;
        }

        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DismissiblePopup)d).UpdateOpenUpdated();
        }

        private static void OnFullScreenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DismissiblePopup)d).UpdateFullScreenChanged();
        }

        private static void OnShowCloseButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DismissiblePopup)d).UpdateShowCloseButton();
        }

        private static void OnPopupContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DismissiblePopup)d).UpdatePopupContent();
        }

        private static void OnDismissOnEscChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DismissiblePopup)d).UpdateDismissOptions();
        }

        private static void OnDismissOnClickChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DismissiblePopup)d).UpdateDismissOptions();
        }

        private static void OnRelativeToChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DismissiblePopup)d).UpdatePlacement();
        }

        private static void OnPlacementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DismissiblePopup)d).UpdatePlacement();
        }

        private static void OnIsFloatingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DismissiblePopup)d).UpdateFloating();
        }

        private static void OnStickyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DismissiblePopup)d).UpdateSticky();
        }

        private static void OnPopupContentStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DismissiblePopup)d).UpdatePopupContentStyle();
        }

        private static void OnCloseStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DismissiblePopup)d).UpdateCloseStyle();
        }

        private static void OnTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DismissiblePopup)d).UpdateTitle();
        }

        /// <summary>
        /// The header title is shown only when Title is non-null.
        /// </summary>
        private void UpdateTitle()
        {
            if (_window != null)
                _window.Title = this.Title;

            this.TitleContentControl.Visibility = this.Title == null ? Visibility.Collapsed : Visibility.Visible;
        }

        private void UpdateCloseStyle()
        {
            this.CloseButton.Style = this.CloseStyle;
        }

        private void UpdatePopupContentStyle()
        {
            this.PopupContentControl.Style = this.PopupContentStyle;
        }

        /// <summary>
        /// One flag drives both left and right click dismissal.
        /// </summary>
        private void UpdateDismissOptions()
        {
            this.DismissableContent.DismissOnEsc = this.DismissOnEsc;
            this.DismissableContent.DismissOnLeftClick = this.DismissOnClick;
            this.DismissableContent.DismissOnRightClick = this.DismissOnClick;
            this.DismissableContent.DismissOnClickHandled = this.DismissOnClickHandled;
        }

        private void UpdateShowCloseButton()
        {
            this.CloseButton.Visibility = this.ShowCloseButton ? Visibility.Visible : Visibility.Collapsed;
        }

        private void UpdateOpenUpdated()
        {
            if (this.IsOpen)
            {
                this.PerformOpen();
            }
            else
            {
                this.PerformClose();
            }
        }

        /// <summary>
        /// Root-size tracking is attached only while full screen and open. The content is then
        /// sized to the root visual's actual size. Turning IsFullScreen off detaches it.
        /// </summary>
        private void UpdateFullScreenChanged()
        {
            if (this.IsFullScreen && this.IsOpen)
            {
                if (this.IsOpen)
                {
                    FrameworkElement rootVisual = Application.Current.RootVisual as FrameworkElement;
                    if (rootVisual != null)
                    {
                        _rootVisual = rootVisual;
                        _rootVisual.SizeChanged += this.OnRootSizeChanged;
                        this.DismissableContent.Width = _rootVisual.ActualWidth;
                        this.DismissableContent.Height = _rootVisual.ActualHeight;
                    }
                }
            }
            else
            {
                if (_rootVisual != null)
                {
                    _rootVisual.SizeChanged -= this.OnRootSizeChanged;
                    _rootVisual = null;
                }
            }

            this.UpdateFloating();
        }

        /// <summary>
        /// Full screen and floating popups always track layout. Inline ones track it only when
        /// IsSticky is set. The flag keeps LayoutUpdated subscribed at most once.
        /// </summary>
        private void UpdateSticky()
        {
            if (this.IsOpen && (IsSticky || IsFloating || IsFullScreen))
            {
                if (!_boundToLayoutUpdate)
                {
                    _boundToLayoutUpdate = true;
                    this.LayoutUpdated += OnLayoutUpdated;
                }
            }
            else
            {
                if (_boundToLayoutUpdate)
                {
                    this.LayoutUpdated -= OnLayoutUpdated;
                    _boundToLayoutUpdate = false;
                }
            }
        }

        /// <summary>
        /// Chooses the host. Floating or full screen uses a Popup, and this wins over IsModal.
        /// Otherwise IsModal uses a ChildWindow, and the fallback is inline content. IsModal has no
        /// change callback. Changing it while open takes effect only on the next call here.
        /// </summary>
        private void UpdateFloating()
        {
            if (this.IsOpen)
            {
                if (this.IsFloating || this.IsFullScreen)
                {
                    this.OpenPopup();
                }
                else if (this.IsModal)
                {
                    this.OpenWindow();
                }
                else
                {
                    this.OpenInline();
                }
            }

            this.UpdateSticky();
        }

        /// <summary>
        /// The DataContext is pushed explicitly because the content may be hosted in a Popup or
        /// ChildWindow outside this control's tree. It is cleared while closed.
        /// </summary>
        private void UpdateDataContext()
        {
            if (this.IsOpen)
            {
                this.DismissableContent.DataContext = this.DataContext;
            }
            else
            {
                this.DismissableContent.DataContext = null;
            }
        }

        void UpdatePopupContent()
        {
            this.PopupContentControl.Content = this.PopupContent;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.UpdateDataContext();
        }

        /// <summary>
        /// Keeps full screen content the same size as the root visual. Any failure closes the popup
        /// rather than leaving it with a half-applied size.
        /// </summary>
        private void OnRootSizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                this.DismissableContent.Width = e.NewSize.Width;
                this.DismissableContent.Height = e.NewSize.Height;
                this.UpdatePlacement();
            }
            catch
            {// Closing on exceptions to recover the state
                this.IsOpen = false;
            }
        }
        /// <summary>
        /// Occurs when [size changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.SizeChangedEventArgs"/> instance containing the event data.</param>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                this.UpdatePlacement();
            }
            catch
            {// Closing on exceptions to recover the state
                this.IsOpen = false;
            }
        }

        private void OnRelativeToSizeChanged(object sender, EventArgs e)
        {
            try
            {
                this.UpdatePlacement();
            }
            catch
            {// Closing on exceptions to recover the state
                this.IsOpen = false;
            }
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (this.IsOpen)
            {
                // Only full screen and modal popups pull focus back to DismissableContent. This
                // happens when the focused element satisfies IsVisualParent(this).
                if (this.IsFullScreen || this.IsModal)
                {
                    UIElement uiElement = FocusManager.GetFocusedElement() as UIElement;
                    if (uiElement != null)
                    {
                        if (uiElement.IsVisualParent(this))
                        {
                            this.DismissableContent.Focus();
                        }
                    }
                }
            }
        }

        private void OnRelativeToLoad(object sender, EventArgs e)
        {
            if (_popup != null)
            {
                // The children of the floating popup are unloaded when the popup is closed, so reopen it.
                if (!_popup.IsOpen && this.IsOpen)
                {
                    _popup.IsOpen = true;
                }
            }
        }

        /// <summary>
        /// Runs when the anchor leaves the tree, such as a tab switch. It is skipped when
        /// CloseOnRelativeUnload is false.
        /// </summary>
        private void OnRelativeToUnload(object sender, EventArgs e)
        {
            if (!CloseOnRelativeUnload)
            {
                return;
            }

            this.Close();
        }

        /// <summary>
        /// LayoutUpdated fires after every layout pass anywhere in the tree. Placement is therefore
        /// redone only when the anchor's origin in root coordinates has moved, for example after a
        /// scroll. The origin is recorded only after UpdatePlacement succeeds. If it throws, the
        /// catch closes the popup.
        /// </summary>
        private void OnLayoutUpdated(object sender, EventArgs e)
        {
            try
            {
                FrameworkElement relativeObject = this.RelativeObject;
                if (relativeObject != null)
                {
                    // Unmeasured elements are skipped, so _lastPosition is not set from an empty
                    // layout.
                    if (relativeObject.ActualWidth > 0 && this.DismissableContent.ActualWidth > 0)
                    {
                        Point p = relativeObject.TransformToVisual(UIElementExtensions.RootVisual).Transform(new Point(0, 0));
                        if (p != _lastPosition)
                        {
                            this.UpdatePlacement();
                            _lastPosition = p;
                        }
                    }
                }
            }
            catch
            {// Closing on exceptions to recover the state
                this.IsOpen = false;
            }
        }
        #endregion

        /// <summary>
        /// Does the real opening work. _isOpen makes a second call a no-op until PerformClose has
        /// run. The steps go in this order: set the hotspot owner, pick the host, push the
        /// DataContext, focus, show the control, then raise Opened.
        /// </summary>
        private void PerformOpen()
        {
            if (_isOpen)
                return;

            _isOpen = true;

            // The owner is the nearest visual ancestor that implements IHotspotHandler, or null
            // when there is none.
            this.DismissableContent.SetHotspotOwner(this
                .FindVisualAncestors()
                .OfType<IHotspotHandler>()
                .FirstOrDefault());

            // Rendering method can vary depending on settings.
            this.UpdateFullScreenChanged();

            this.UpdateDataContext();

            // Focus goes to the content only under these conditions. Keyboard and click dismissal
            // depend on where focus is.
            if ((this.DismissOnEsc && this.DismissOnClick) || (this.IsFloating && this.IsFullScreen))
            {
                this.DismissableContent.Focus();
            }

            // The control becomes visible only after a host has been chosen and the DataContext
            // has been set.
            this.Visibility = Visibility.Visible;
            this.NotifyOpened();
        }

        /// <summary>
        /// The root visual is re-enabled before the _isOpen guard. So every close request does
        /// this, even when the popup is already closed. The rest runs only once per open.
        /// </summary>
        private void PerformClose()
        {
            ApplicationExtensions.EnableRootVisual(Application.Current);

            if (!_isOpen)
                return;

            _isOpen = false;
            // Detaching the content from its host comes first. With IsOpen now false,
            // UpdateFullScreenChanged opens no host; it only unbinds LayoutUpdated through
            // UpdateSticky.
            this.CloseCurrent();

            // Clear out the rendering method.
            this.UpdateFullScreenChanged();

            this.UpdateDataContext();

            this.Visibility = Visibility.Collapsed;
            this.NotifyClosed();
        }

        private void OpenWindow()
        {
            // No ChildWindow is created in design mode, so the designer shows nothing for a modal
            // popup.
            if (UIElementExtensions.IsInDesignMode)
            {
                return;
            }

            // The window shows its own title and close button, so the inline header versions are
            // hidden while the window hosts the content.
            this.CloseCurrent();

            this.CloseButton.Visibility = Visibility.Collapsed;
            this.TitleContentControl.Visibility = Visibility.Collapsed;

            _window = new ExtendedChildWindow();
            _window.HasCloseButton = this.ShowCloseButton;
            _window.Content = this.DismissableContent;

            _window.Closed += new EventHandler(WindowClosed);

            // Keeps the window from showing a context menu
            _window.MouseRightButtonDown += (sender, e) => { e.Handled = true; };

            if (ModalStyle != null)
            {
                _window.Style = ModalStyle;
            }

            if (this.Title != null)
            {
                _window.Title = this.Title;
            }

            _window.Show();
        }

        private void OpenInline()
        {
            this.CloseCurrent();

            this.UpdateTitle();
            this.Content = this.DismissableContent;
        }

        private void OpenPopup()
        {
            this.CloseCurrent();

            this.UpdateTitle();

            if (_popup == null)
            {
                _popup = new Popup();
            }

            // Resources.Add throws on a duplicate key. The popup branch of CloseCurrent removes
            // this key before any re-add.
            this.Resources.Add("_popupcontent_", _popup);

            _popup.Child = this.DismissableContent;
            _popup.IsOpen = true;

            // Paired with NotifyPopupClosed in CloseCurrent.
            EventSubscription.NotifyPopupOpened(_popup);
        }

        /// <summary>
        /// Closes the current visible state of this DismissablePopup
        /// </summary>
        private void CloseCurrent()
        {
            // At most one of _window and _popup is non-null, because every Open* method calls this
            // first. A UIElement can have only one parent, so DismissableContent must be detached
            // from the old host before another host takes it.
            if (_window != null)
            {
                _window.Close();

                // Replaces the content with a placeholder of the same size
                FrameworkElement frameworkElement = _window.Content as FrameworkElement;
                if (frameworkElement != null)
                {
                    _window.Content = new Canvas()
                    {
                        Width = frameworkElement.ActualWidth,
                        Height = frameworkElement.ActualHeight
                    };
                }
                else
                {
                    _window.Content = null;
                }

                _window = null;

                // Restores the close button that OpenWindow collapsed. Title visibility is
                // restored by UpdateTitle in OpenInline and OpenPopup.
                this.UpdateShowCloseButton();
            }
            else if (_popup != null)
            {
                this.Resources.Remove("_popupcontent_");

                _popup.IsOpen = false;
                _popup.Child = null;

                EventSubscription.NotifyPopupClosed(_popup);

                _popup = null;
            }
            else
            {
                this.Content = null;
            }
        }

        /// <summary>
        /// _notifying stops the Opened and Closed events from being raised inside each other's
        /// handlers. Suppose an Opened handler sets IsOpen to false. The nested PerformClose skips
        /// its Closed event because _notifying is set. The IsOpen check after the finally block
        /// then raises the missed Closed event.
        /// </summary>
        private void NotifyOpened()
        {
            if (!_notifying)
            {
                try
                {
                    _notifying = true;

                    if (this.Opened != null)
                    {
                        this.Opened(this, EventArgs.Empty);
                    }
                }
                finally
                {
                    _notifying = false;
                }
            }

            // Raises the event suppressed during reentrancy, so listeners end up seeing the latest
            // state.
            if (!this.IsOpen)
            {
                this.NotifyClosed();
            }
        }

        /// <summary>
        /// Mirror of NotifyOpened. Suppose a Closed handler reopens the popup. The nested Opened
        /// event is suppressed, then raised here once the handler returns.
        /// </summary>
        private void NotifyClosed()
        {
            if (!_notifying)
            {
                try
                {
                    _notifying = true;

                    if (this.Closed != null)
                    {
                        this.Closed(this, EventArgs.Empty);
                    }
                }
                finally
                {
                    _notifying = false;
                }
            }

            if (this.IsOpen)
            {
                this.NotifyOpened();
            }
        }

        /// <summary>
        /// Given the current state of every parameter impacting the position
        /// of the popup, it recalculates its position.
        /// </summary>
        private void UpdatePlacement()
        {
            // Placement is not applicable.
            if (!this.IsOpen || this.IsFullScreen || this.IsModal)
            {
                return;
            }

            FrameworkElement relativeObject = this.RelativeObject;

            // Moves the Loaded, Unloaded and SizeChanged handlers from the old anchor to the new
            // one. This keeps the handlers attached to exactly one element at a time.
            if (_relativeTo != relativeObject)
            {
                if (_relativeTo != null)
                {
                    _relativeTo.Unloaded -= this.OnRelativeToUnload;
                    _relativeTo.Loaded -= this.OnRelativeToLoad;
                    _relativeTo.SizeChanged -= this.OnRelativeToSizeChanged;
                }

                _relativeTo = relativeObject;

                if (_relativeTo != null)
                {
                    _relativeTo.Loaded += this.OnRelativeToLoad;
                    relativeObject.Unloaded += this.OnRelativeToUnload;
                    _relativeTo.SizeChanged += this.OnRelativeToSizeChanged;
                }
            }

            // A zero width means the anchor or the content has not been measured yet. Placing it
            // now would use a wrong size, so a later SizeChanged or LayoutUpdated triggers the
            // placement instead.
            if (relativeObject != null && (relativeObject.ActualWidth > 0 && this.DismissableContent.ActualWidth > 0))
            {
                Rect relativeToBounds = new Rect(0, 0, relativeObject.ActualWidth, relativeObject.ActualHeight);
                // Only inline popups look for a Canvas. A floating popup is positioned through the
                // Popup offsets instead.
                UIElement canvasChild = (_popup == null) ? GetCanvasChild(this) : null;

                if (relativeObject.IsInVisualTree(true))
                {
                    // The anchor bounds are converted into the coordinate space the offset will be
                    // applied in. A floating Popup uses the root visual. An inline child uses the
                    // Canvas that holds it. Otherwise the bounds are relative to this control.
                    relativeToBounds = relativeObject
                        .TransformToVisual(
                                // transform to:
                                this.IsFloating
                                    ? // Relative to root visual:
                                    UIElementExtensions.RootVisual
                                    : // Otherwise, relative to parent if contained by Canvas
                                    canvasChild != null
                                        ? (UIElement)VisualTreeHelper.GetParent(canvasChild)
                                        :// Otherwise, relative to self.
                                        this)
                        .TransformBounds(relativeToBounds);
                }
                else
                {// If is not in visual tree, this will close so it can recover...
                    // An anchor outside the visual tree cannot be transformed, so the popup closes
                    // instead of staying at a stale position.
                    this.Close();
                    return;
                }

                Size contentSize = new Size(this.DismissableContent.ActualWidth, this.DismissableContent.ActualHeight);
                Point pos = Position(
                    contentSize,
                    relativeToBounds,
                    this.Placement,
                    this.VerticalPlacementAlignment,
                    this.HorizontalPlacementAlignment);

                // AdjustToBounds is called when any alternate is set or AdjustPositionToBounds is
                // true. Its result changes only when an alternate is available.
                if (this.AdjustPositionToBounds ||
                    this.AlternateVerticalPlacementAlignment != null ||
                    this.AlternateHorizontalPlacementAlignment != null ||
                    this.AlternatePlacement != null)
                {
                    pos = AdjustToBounds(
                        new Rect(pos, contentSize),
                        relativeToBounds,
                        this.Placement,
                        this.VerticalPlacementAlignment,
                        this.HorizontalPlacementAlignment,
                        this.AlternatePlacement,
                        this.AlternateVerticalPlacementAlignment,
                        this.AlternateHorizontalPlacementAlignment);
                }

                // Exactly one of these targets is moved. A Popup takes its offsets. A Canvas child
                // takes Canvas.Left and Canvas.Top. Content in neither gets no position at all.
                if (_popup != null)
                {
                    _popup.HorizontalOffset = pos.X;
                    _popup.VerticalOffset = pos.Y;
                }
                else if (canvasChild != null)
                {
                    Canvas.SetLeft(canvasChild, pos.X);
                    Canvas.SetTop(canvasChild, pos.Y);
                }
            }
        }

        /// <summary>
        /// Given a dependency object, it traverses the visual tree up the current object's
        /// ansctors for the nearest Canvas object, and returns its visual child, which is
        /// the control that explicitly belongs to the canvas.
        /// </summary>
        /// <param name="current"></param>
        /// <returns></returns>
        private static UIElement GetCanvasChild(DependencyObject current)
        {
            DependencyObject parent = VisualTreeHelper.GetParent(current);
            while (parent != null && !(parent is Canvas))
            {
                current = parent;
                parent = VisualTreeHelper.GetParent(current);
            }

            if (parent == null)
            {
                return null;
            }
            return (UIElement)current;
        }

        /// <summary>
        /// Returns the top-left corner of the content in the anchor's coordinate space. Placement
        /// picks a point on the anchor rectangle. Vertical Top moves the content up by its full
        /// height so it sits above that point. Center moves it up by half the height. Bottom and
        /// Stretch leave the point as the top edge. Horizontal Left and Center work the same way
        /// along x, and Right and Stretch leave it as the left edge. With the defaults (TopLeft,
        /// Top, Right), an anchor at (100,50) and content 120x40 give (100,10): the content sits
        /// just above the anchor's top-left corner.
        /// </summary>
        private static Point Position(
            Size content,
            Rect relativeTo,
            Placement placement,
            VerticalAlignment verticalAlignment,
            HorizontalAlignment horizontalAlignment)
        {
            double x = relativeTo.X;
            double y = relativeTo.Y;

            if (placement == Placement.TopLeft)
            {
                x += 0;
                y += 0;
            }
            else if (placement == Placement.TopRight)
            {
                x += relativeTo.Width;
                y += 0;
            }
            else if (placement == Placement.TopCenter)
            {
                x += relativeTo.Width / 2;
                y += 0;
            }
            else if (placement == Placement.BottomLeft)
            {
                x += 0;
                // For example, BottomLeft with Top alignment, an anchor at (100,50) of size 80x20
                // and content 120x40: y = 50 + 20 - 40 = 30, x = 100.
                y += relativeTo.Height;
            }
            else if (placement == Placement.BottomRight)
            {
                x += relativeTo.Width;
                y += relativeTo.Height;
            }
            else if (placement == Placement.BottomCenter)
            {
                x += relativeTo.Width / 2;
                y += relativeTo.Height;
            }
            else if (placement == Placement.MiddleLeft)
            {
                x += 0;
                y += relativeTo.Height / 2;
            }
            else if (placement == Placement.MiddleRight)
            {
                x += relativeTo.Width;
                y += relativeTo.Height / 2;
            }
            else if (placement == Placement.MiddleCenter)
            {
                x += relativeTo.Width / 2;
                y += relativeTo.Height / 2;
            }
            else
            {
                // Any Placement value not listed above throws. Callers that wrap UpdatePlacement
                // in try/catch close the popup when this happens.
                throw new NotSupportedException("Placement not supported");
            }

            if (verticalAlignment == VerticalAlignment.Center)
            {
                y += -(content.Height / 2);
            }
            else if (verticalAlignment == VerticalAlignment.Top)
            {
                y += -content.Height;
            }

            if (horizontalAlignment == HorizontalAlignment.Center)
            {
                x += -(content.Width / 2);
            }
            else if (horizontalAlignment == HorizontalAlignment.Left)
            {
                x += -content.Width;
            }

            return new Point(x, y);
        }

        /// <summary>
        /// Given a set of parameters it realigns the postioning information
        /// of the popup to fit inside the canvas while respecting the original
        /// placement and alignment properties.
        /// </summary>
        /// <param name="contentBounds"></param>
        /// <param name="bounds"></param>
        /// <param name="placement"></param>
        /// <param name="verticalAlignment"></param>
        /// <param name="horizontalAlignment"></param>
        /// <param name="alternatePlacement"></param>
        /// <param name="alternateVerticalAlignment"></param>
        /// <param name="alternateHorizontalAlignment"></param>
        /// <returns></returns>
        private static Point AdjustToBounds(
            Rect contentBounds,
            Rect bounds,
            Placement placement,
            VerticalAlignment verticalAlignment,
            HorizontalAlignment horizontalAlignment,
            Placement? alternatePlacement,
            VerticalAlignment? alternateVerticalAlignment,
            HorizontalAlignment? alternateHorizontalAlignment)
        {
            // Get screen dimensions.
            FrameworkElement visual = UIElementExtensions.RootVisual as FrameworkElement;
            if (visual != null)
            {
                // Get root visual bounds.
                Rect visualBounds = visual.GetBounds();
                if (!visualBounds.Contains(contentBounds))
                {
                    // Check for alternate options, and find a position
                    // that fits inside, if applicable.
                    if (alternatePlacement != null || alternateVerticalAlignment != null || alternateHorizontalAlignment != null)
                    {
                        Placement innerPlacement = alternatePlacement != null ? alternatePlacement.Value : placement;
                        VerticalAlignment innerVerticalAlignment = alternateVerticalAlignment != null ? alternateVerticalAlignment.Value : verticalAlignment;
                        HorizontalAlignment innerHorizontalAlignment = alternateHorizontalAlignment != null ? alternateHorizontalAlignment.Value : horizontalAlignment;

                        return Position(new Size(contentBounds.Width, contentBounds.Height), bounds, innerPlacement, innerVerticalAlignment, innerHorizontalAlignment);
                    }
                }
            }

            return new Point(contentBounds.Left, contentBounds.Top);
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Occurs when this popup has opened.
        /// </summary>
        public event EventHandler<EventArgs> Opened;

        /// <summary>
        /// Occurs when popup's behavior indicates a close request.
        /// </summary>
		public event EventHandler<EventArgs> Dismissed;

        /// <summary>
        /// Occurs when the popup closes itself and raises a close change notification on the IsOpen property.
        /// </summary>
        public event EventHandler<EventArgs> Closed;

        #endregion
    }
}
