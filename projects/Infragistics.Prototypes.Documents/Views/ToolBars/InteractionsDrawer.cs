/*
 * A collapsible panel whose content height works in three modes: collapsed to CollapsedHeight,
 * auto-sized between limits, or fixed at a height the user drags with the header or resize marker.
 * A drag captures the mouse on button down, changes the content height by the vertical mouse
 * movement on each move, and ends on button up or capture loss. A click on the header with no
 * movement toggles collapse. In auto-size mode the largest content height seen for each Scene in
 * CurrentState is remembered and used as a minimum. Sizing code uses the PanelContent template
 * part directly, so the template must be applied first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// Lets a XAML child element set Content directly.
    /// </summary>
    [ContentProperty("Content")]
    public class InteractionsDrawer : Control
    {
        /// <summary>
        /// Upper limit applied to the content's MaxHeight in auto-size mode.
        /// </summary>
        public static readonly DependencyProperty AutoSizeMaxHeightProperty =
            DependencyProperty.Register("AutoSizeMaxHeight", typeof(double), typeof(InteractionsDrawer), null);

        /// <summary>
        /// Lower limit for the content height in auto-size mode, combined with the remembered
        /// minimum of the current state.
        /// </summary>
        public static readonly DependencyProperty AutoSizeMinHeightProperty =
            DependencyProperty.Register("MinSizeAutoSize", typeof(double), typeof(InteractionsDrawer),
                new PropertyMetadata(null));

        /// <summary>
        /// NaN means no limit on dragging upward. Changing it can shrink or restore a user-set
        /// height; see UserDefinedMaxHeightChanged.
        /// </summary>
        public static readonly DependencyProperty UserDefinedMaxHeightProperty =
            DependencyProperty.Register("UserDefinedMaxHeight", typeof(double), typeof(InteractionsDrawer),
                new PropertyMetadata(double.NaN, UserDefinedMaxHeightChanged));

        public static readonly DependencyProperty ContentProperty =
                         DependencyProperty.Register("Content", typeof(FrameworkElement), typeof(InteractionsDrawer), null);

        public static readonly DependencyProperty HeaderProperty =
                         DependencyProperty.Register("Header", typeof(FrameworkElement), typeof(InteractionsDrawer), null);

        /// <summary>
        /// Each distinct Scene keeps its own remembered auto-size minimum. A change reapplies the
        /// auto-size limits only when the drawer is open and auto-sized.
        /// </summary>
        public static readonly DependencyProperty CurrentStateProperty =
                         DependencyProperty.Register("CurrentState", typeof(Scene), typeof(InteractionsDrawer), new PropertyMetadata(CurrentStateChanged));

        /// <summary>
        /// Also becomes the control's own MinHeight through UpdateCollapsedHeight.
        /// </summary>
        public static readonly DependencyProperty CollapsedHeightProperty =
                         DependencyProperty.Register("CollapsedHeight", typeof(double), typeof(InteractionsDrawer), new PropertyMetadata(OnCollapsedHeightChanged));

        public static readonly DependencyProperty IsCollapsedProperty =
                         DependencyProperty.Register("IsCollapsed", typeof(bool), typeof(InteractionsDrawer), new PropertyMetadata(OnIsCollapsedChanged));

        /// <summary>
        /// Set true when the user collapses the drawer by click or drag. Cleared when the user
        /// expands it or the content grows away from the collapsed height.
        /// </summary>
        public static readonly DependencyProperty IsCollapsedByUserProperty =
                         DependencyProperty.Register("IsCollapsedByUser", typeof(bool), typeof(InteractionsDrawer), new PropertyMetadata(false));

        /// <summary>
        /// Largest content height observed per Scene while auto-sized. An entry is removed when the
        /// user drags that state down to the collapsed height; ClearStateMinSizes empties the whole
        /// table.
        /// </summary>
        private readonly Dictionary<Scene, double> _autoSizeStateMinSize = new Dictionary<Scene, double>();

        private FrameworkElement _resizeMarker;

        /// <summary>
        /// Y of the last mouse position during a drag, in root visual coordinates, used to compute
        /// the movement on each step.
        /// </summary>
        private double _previousYPosition;

        /// <summary>
        /// Height chosen by dragging; null means auto-size mode, which is what IsAutoSize reports.
        /// </summary>
        private double? _userHeight;

        /// <summary>
        /// User height saved before a shrinking UserDefinedMaxHeight forced it lower, so it can be
        /// restored when the limit grows. Any drag clears it.
        /// </summary>
        private double? _previousToScreenResizeUserSetContentHeight;

        private FrameworkElement _panelContent;

        private FrameworkElement _drawerHeader;

        /// <summary>
        /// Tells a click from a drag, so button up toggles the drawer only when no move happened.
        /// </summary>
        private bool _mouseMovedBetweenHeaderUpAndDown = false;

        public event EventHandler<EventArgs> Collapsed;

        public event EventHandler<EventArgs> Expanded;

        public InteractionsDrawer()
        {
            DefaultStyleKey = typeof(InteractionsDrawer);
        }

        public FrameworkElement Content
        {
            get { return (FrameworkElement)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public FrameworkElement Header
        {
            get { return (FrameworkElement)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public Scene CurrentState
        {
            get { return (Scene)GetValue(CurrentStateProperty); }
            set { SetValue(CurrentStateProperty, value); }
        }

        public bool IsAutoSize
        {
            get { return _userHeight == null; }
        }

        public double UserDefinedMaxHeight
        {
            get { return (double)GetValue(UserDefinedMaxHeightProperty); }
            set { SetValue(UserDefinedMaxHeightProperty, value); }
        }

        public double AutoSizeMinHeight
        {
            get { return (double)GetValue(AutoSizeMinHeightProperty); }
            set { SetValue(AutoSizeMinHeightProperty, value); }
        }

        public double AutoSizeMaxHeight
        {
            get { return (double)GetValue(AutoSizeMaxHeightProperty); }
            set { SetValue(AutoSizeMaxHeightProperty, value); }
        }

        public double CollapsedHeight
        {
            get { return (double)GetValue(CollapsedHeightProperty); }
            set { SetValue(CollapsedHeightProperty, value); }
        }

        public bool IsCollapsed
        {
            get { return (bool)GetValue(IsCollapsedProperty); }
            set { SetValue(IsCollapsedProperty, value); }
        }

        public bool IsCollapsedByUser
        {
            get { return (bool)GetValue(IsCollapsedByUserProperty); }
            set { SetValue(IsCollapsedByUserProperty, value); }
        }

        /// <summary>
        /// Missing template parts are simply not hooked. Header and marker share one mouse-down
        /// handler, and UpdateIsCollapsed applies the current collapse state to the new content
        /// element.
        /// </summary>
        public override void OnApplyTemplate()
        {
            _panelContent = GetTemplateChild("PanelContent") as FrameworkElement;
            if (_panelContent != null)
                _panelContent.SizeChanged += PanelContentSizeChanged;
            
            _resizeMarker = GetTemplateChild("ResizeMarker") as FrameworkElement;

            if (_resizeMarker != null)
            {
                _resizeMarker.MouseLeftButtonDown += HeaderMouseDown;
            }

            _drawerHeader = GetTemplateChild("InteractionsDrawerHeader") as FrameworkElement;
            
            if (_drawerHeader != null)
            {
                _drawerHeader.MouseLeftButtonDown += HeaderMouseDown;
            }

            UpdateIsCollapsed();
        }

        public void OpenDrawer()
        {
            IsCollapsed = false;
        }

        public void CloseDrawer()
        {
            IsCollapsed = true;
        }

        /// <summary>
        /// Forgets every state's minimum, so the next auto-size uses AutoSizeMinHeight alone.
        /// </summary>
        public void ClearStateMinSizes()
        {
            _autoSizeStateMinSize.Clear();
        }

        private static void OnCollapsedHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((InteractionsDrawer)d).UpdateCollapsedHeight();
        }

        private static void CurrentStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var drawer = (InteractionsDrawer)d;
            // A user-set height or a collapsed drawer is left unchanged when the state switches.
            if ( drawer.IsAutoSize )
            {
                if ( drawer.IsCollapsed == false )
                {
                    drawer.AdjustSizeForAutoSize();
                }
            }
        }

        private static void UserDefinedMaxHeightChanged(DependencyObject t, DependencyPropertyChangedEventArgs e)
        {
            var drawer = (InteractionsDrawer)t;
            var isAutosize = drawer._userHeight == null;
            var newMaxHeight = (double)e.NewValue;
            var collapsedHeight = drawer.CollapsedHeight;
            //user set size
            //if we are decreasing the maximum height we want to decrease the user set height as well
            //if we are increasing the maximum height we want to retain the previous user defined height and if the maximum height is increased above that value
            if (( newMaxHeight < (double)e.OldValue ) && drawer._panelContent.ActualHeight > (double)e.NewValue && isAutosize == false && newMaxHeight > collapsedHeight)
            {
                // Only the first forced reduction saves a value, so several shrinking steps in a
                // row still restore the original user height.
                if ( drawer._previousToScreenResizeUserSetContentHeight == null )
                {
                    drawer._previousToScreenResizeUserSetContentHeight = drawer._userHeight;
                }
                drawer._userHeight = newMaxHeight;
                drawer._panelContent.Height = newMaxHeight;
            }
            //if we are increasing the height and previous height has been modified
            else if (( newMaxHeight > (double)e.OldValue ) && drawer._previousToScreenResizeUserSetContentHeight != null)
            {
                // Uses the smaller of the saved height and the new limit.
                double heightToUse = (newMaxHeight > drawer._previousToScreenResizeUserSetContentHeight)
                    ? drawer._previousToScreenResizeUserSetContentHeight.Value
                    : newMaxHeight;
                drawer._userHeight = heightToUse;
                drawer._panelContent.Height = heightToUse;
            }
        }

        private static void OnIsCollapsedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ( (InteractionsDrawer)d ).UpdateIsCollapsed();
        }

        /// <summary>
        /// A user-set height takes priority over auto-size. Without the PanelContent part nothing
        /// changes, not even the visual state.
        /// </summary>
        private void Open()
        {
            if ( _panelContent != null )
            {
                if ( _userHeight != null )
                {
                    _panelContent.Height = (double)_userHeight;
                }
                else
                {
                    AdjustSizeForAutoSize();
                }
                VisualStateManager.GoToState(this, "Opened", true);
            }
        }

        /// <summary>
        /// Pinning both Height and MinHeight to CollapsedHeight keeps the content from growing
        /// while closed; MaxHeight is left as it was.
        /// </summary>
        private void Close()
        {
            if (_panelContent != null)
            {
                _panelContent.Height = CollapsedHeight;
                _panelContent.MinHeight = CollapsedHeight;
                VisualStateManager.GoToState(this, "Closed", true);
            }
        }

        private void UpdateIsCollapsed()
        {
            if(IsCollapsed)
            {
                Close();
            }
            else
            {
                Open();
            }
        }

        private void UpdateCollapsedHeight()
        {
            MinHeight = CollapsedHeight;
        }

        /// <summary>
        /// The per-state minimum only grows: with a stored 120 and a new actual height of 150, it
        /// becomes 150 and the limits are reapplied. The handler then detects crossings of
        /// CollapsedHeight, using exact equality. Leaving that height counts as expanding and
        /// reaching it counts as collapsing; each event is raised after IsCollapsed is updated.
        /// </summary>
        private void PanelContentSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var currentSize = GetCurrentStateMinSize();

            //if the autosize is enabled and not collapsed
            if (IsCollapsed == false && IsAutoSize == true)
            {
                if ( currentSize == null || currentSize.Value < _panelContent.ActualHeight )
                {
                    SetCurrentStateMinSize(_panelContent.ActualHeight);
                    AdjustSizeForAutoSize();
                }
            }

            var old = e.PreviousSize;

            //if the theContent has been resized up
            if( old.Height == CollapsedHeight && e.NewSize.Height != CollapsedHeight)
            {
                IsCollapsedByUser = false;
                IsCollapsed = false;
                if (Expanded != null) Expanded(this, EventArgs.Empty);
                return;
            }

            //if the theContent has been collapsed
            if ( e.PreviousSize.Height != CollapsedHeight && e.NewSize.Height == CollapsedHeight)
            {
                IsCollapsed = true;
                if (Collapsed != null) Collapsed(this, EventArgs.Empty);
                return;
            }
        }

        private void SetCurrentStateMinSize(double minsize)
        {
            if ( CurrentState != null )
            {
                _autoSizeStateMinSize[CurrentState] = minsize;
            }
        }

        private double? GetCurrentStateMinSize()
        {
            double minSize;
            if ( CurrentState != null && _autoSizeStateMinSize.TryGetValue(CurrentState, out minSize) )
            {
                return minSize;
            }
            return null;
        }

        private void ClearCurrentStateMinSize()
        {
            if ( CurrentState != null )
            {
                _autoSizeStateMinSize.Remove(CurrentState);
            }
        }


        /// <summary>
        /// If capture fails, no drag starts. Handlers are attached on each press and removed in
        /// ReleaseHeaderEvents, so they do not pile up. The content is made visible and its
        /// rendered height is pinned as an explicit Height with limits removed, so moves can change
        /// it freely, even below the auto-size minimum.
        /// </summary>
        private void HeaderMouseDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = (FrameworkElement)sender;
            if ( element.CaptureMouse() == false )
                return;

            element.MouseLeftButtonUp += HeaderMouseLeftButtonUp;
            element.MouseMove += HeaderMouseMove;
            element.LostMouseCapture += HeaderLostMouseCapture;

            _previousYPosition = e.GetPosition(Application.Current.RootVisual).Y;

            _panelContent.Visibility = Visibility.Visible;
            _panelContent.Height = _panelContent.ActualHeight;
            _panelContent.MaxHeight = double.PositiveInfinity;
            _panelContent.MinHeight = 0;
        }

        private void HeaderMouseMove(object sender, MouseEventArgs e)
        {
            _mouseMovedBetweenHeaderUpAndDown = true;

            var currentPosition = e.GetPosition(Application.Current.RootVisual);
            var currentYPosition = currentPosition.Y;

            // A positive value means the mouse moved up, which grows the content. For example, a
            // previous Y of 500 and a current Y of 480 give a diff of 20, so the height grows by
            // 20.
            var diff = _previousYPosition - currentYPosition;

            _previousYPosition = currentYPosition;
            // Any drag step drops the height saved by UserDefinedMaxHeightChanged.
            _previousToScreenResizeUserSetContentHeight = null;

            var old = _panelContent.Height;

            var height = _panelContent.Height + diff;

            //set the height to the collapsed height in case the requested one is lower
            if ( height < CollapsedHeight )
            {
                height = CollapsedHeight;
            }
            

            _panelContent.Height = double.NaN;
            _panelContent.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            _panelContent.Height = old;

            bool isHeightHigherThanCollapsedHeight = (_panelContent.Height > CollapsedHeight);

            // Top of the resize marker in root visual coordinates, compared with the pointer
            // below.
            var resizeMarkerRelativeYPosition =
                _resizeMarker.TransformToVisual(Application.Current.RootVisual as UIElement).Transform(new Point(0,0)).Y;

            //check if the mouse positions were valid
            if ( diff < 0 && isHeightHigherThanCollapsedHeight == true )
            {
                if ( resizeMarkerRelativeYPosition > currentPosition.Y )
                {
                    return;
                }
            }
            else if ( diff > 0 )
            {
                if ( resizeMarkerRelativeYPosition < currentPosition.Y )
                {
                    return;
                }
                
            }
            else
            {
                return;
            }

            //cannot resize above the host or preview panel
            if ( diff > 0 && double.IsNaN(UserDefinedMaxHeight) == false && height > UserDefinedMaxHeight )
            {
                return;
            }

            _panelContent.Height = height;

            // Any height above the collapsed height switches to user-set mode. Reaching the
            // collapsed height returns to auto-size and forgets this state's minimum, so the next
            // open auto-sizes from scratch.
            if ( height != CollapsedHeight )
            {
                _userHeight = _panelContent.Height;
                IsCollapsedByUser = false;
                OpenDrawer();
            }
            else
            {
                ClearCurrentStateMinSize();
                _userHeight = null;
                IsCollapsedByUser = true;
                CloseDrawer();
            }
        }

        private void HeaderMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only a click on the header without movement toggles the drawer; releasing over the
            // resize marker never toggles.
            if (!_mouseMovedBetweenHeaderUpAndDown && sender != _resizeMarker)
            {
                if (IsCollapsed)
                {
                    IsCollapsedByUser = false;
                    OpenDrawer();
                }
                else
                {
                    IsCollapsedByUser = true;
                    CloseDrawer();
                }
            }

            ReleaseHeaderEvents((FrameworkElement) sender);
        }

        private void HeaderLostMouseCapture(object sender, MouseEventArgs e)
        {
            ReleaseHeaderEvents((FrameworkElement)sender);
        }

        /// <summary>
        /// Ends a drag by releasing capture, unhooking the per-press handlers and resetting the
        /// move flag. Running it twice does no harm, because removing handlers that are not
        /// attached has no effect.
        /// </summary>
        private void ReleaseHeaderEvents(FrameworkElement element)
        {
            element.ReleaseMouseCapture();

            element.MouseMove -= HeaderMouseMove;
            element.LostMouseCapture -= HeaderLostMouseCapture;
            element.MouseLeftButtonUp -= HeaderMouseLeftButtonUp;
            _mouseMovedBetweenHeaderUpAndDown = false;
        }

        /// <summary>
        /// Leaves user mode and clears the explicit Height so the content sizes to itself within
        /// the limits. Example: a stored minimum of 150 with AutoSizeMinHeight 100 gives a
        /// MinHeight of 150; with no stored value it is 100.
        /// </summary>
        private void AdjustSizeForAutoSize()
        {
            _userHeight = null;
            var minSize = GetCurrentStateMinSize();
            _panelContent.Height = double.NaN;
            _panelContent.MaxHeight = AutoSizeMaxHeight;
            _panelContent.MinHeight = minSize != null ? Math.Max(minSize.Value, AutoSizeMinHeight) : AutoSizeMinHeight;
        }
    }
}
