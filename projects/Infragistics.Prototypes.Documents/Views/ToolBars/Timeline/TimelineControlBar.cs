/*
 * Shows one control's actions as a lane of TimelineActionBar children on a templated canvas and
 * keeps that canvas in step with the observable Actions collection. Each collection change runs
 * LoadActions, which removes bars whose action is gone, closes up emptied lanes, and adds bars for
 * new actions. It then refreshes the invalid-operation warning and the latest animation end, and
 * reports the added and removed bars to the owning Timeline. Bar move and resize events update
 * three extents: the scrollable width, the rightmost used pixel and the latest end time. Each
 * extent grows at once and is recomputed from all bars when it may have shrunk. Timeline must be
 * set before the template is applied, because loading and every bar handler call into it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline
{
    [TemplatePart(Name = "ActionCanvas", Type = typeof(Panel))]
    [TemplatePart(Name = "InvalidOpWarning", Type = typeof(Path))]
    public class TimelineControlBar : Control
    {
        public TimelineControlBar() { DefaultStyleKey = typeof(TimelineControlBar); }


        #region DependencyProperties
        /// <summary>
        /// Changing the collection moves the CollectionChanged subscription to the new instance and
        /// reloads the bars.
        /// </summary>
        public static readonly DependencyProperty ActionsProperty =
            DependencyProperty.Register("Actions", typeof(ObservableCollection<object>), typeof(TimelineControlBar),
                new PropertyMetadata(ActionsChanged));

        public static readonly DependencyProperty ControlProperty =
            DependencyProperty.Register("Control", typeof(object), typeof(TimelineControlBar), null);

        public static readonly DependencyProperty ControlReferenceProperty =
            DependencyProperty.Register("ControlReference", typeof(string), typeof(TimelineControlBar), null);

        public static readonly DependencyProperty TimelineBarStyleProperty =
            DependencyProperty.Register("TimelineBarStyle", typeof(Style), typeof(TimelineControlBar), null);

        public static readonly DependencyProperty ControlTemplateProperty =
            DependencyProperty.Register("ControlTemplate", typeof(DataTemplate), typeof(TimelineControlBar), null);

        public static readonly DependencyProperty ControlDescriptionProperty =
            DependencyProperty.Register("ControlDescription", typeof(string), typeof(TimelineControlBar),null);

        public static readonly DependencyProperty ControlNameViewModelProperty =
            DependencyProperty.Register("ControlNameViewModel", typeof(ControlNameViewModel), typeof(TimelineControlBar), null);

        public static readonly DependencyProperty HasAnimationsDefinedProperty =
            DependencyProperty.Register("HasAnimationsDefined", typeof (bool), typeof (TimelineControlBar), null);

        /// <summary>
        /// On change, raises MaxAnimationMillisecondsEndChanged with the old and new end times.
        /// </summary>
        public static readonly DependencyProperty MaxAnimationMillisecondsEndProperty =
            DependencyProperty.Register("MaxAnimationMillisecondsEnd", typeof (int), typeof (TimelineControlBar), 
            new PropertyMetadata(OnMaxAnimationMillisecondsEndChanged));

		/// <summary>
		/// Rightmost RightPosition over all bars, starting at 0; every change is forwarded through
		/// ActionsSizeChanged.
		/// </summary>
		public static readonly DependencyProperty ActionsUsedPixelsProperty =
			DependencyProperty.Register("ActionsUsedPixels", typeof(int), typeof(TimelineControlBar), new PropertyMetadata(0, OnActionsUsedPixelsChanged));
        #endregion



        #region Public Properties
        /// <summary>
        /// Plain property rather than a dependency property; loading and every bar handler
        /// dereference it, so it must be set before the template is applied.
        /// </summary>
        public Timeline Timeline { get; set; }

        public ObservableCollection<object> Actions
		{
			get { return (ObservableCollection<object>)GetValue(ActionsProperty); }
            set { SetValue(ActionsProperty, value); }
        }

        public Style TimelineBarStyle
        {
            get { return (Style)GetValue(TimelineBarStyleProperty); }
            set { SetValue(TimelineBarStyleProperty, value); }
        }

        public string ControlDescription
        {
            get { return (string)GetValue(ControlDescriptionProperty); }
            set { SetValue(ControlDescriptionProperty, value); }
        }

        public ControlNameViewModel ControlNameViewModel
        {
            get { return (ControlNameViewModel) GetValue(ControlNameViewModelProperty); }
            set { SetValue(ControlNameViewModelProperty, value); }
        }

        public DataTemplate ControlTemplate
        {
            get { return (DataTemplate)GetValue(ControlTemplateProperty); }
            set { SetValue(ControlTemplateProperty, value); }
        }

        public bool HasAnimationsDefined
        {
            get { return (bool) GetValue(HasAnimationsDefinedProperty); }
            set { SetValue(HasAnimationsDefinedProperty, value); }
        }

        public int MaxAnimationMillisecondsEnd
        {
            get { return (int) GetValue(MaxAnimationMillisecondsEndProperty); }
            set { SetValue(MaxAnimationMillisecondsEndProperty, value); }
        }

        public object Control
		{
			get
			{
				return GetValue(ControlProperty);
			}
			set
			{
				SetValue(ControlProperty, value);
			}
		}

		public string ControlReference
		{
			get
			{
				return (string)GetValue(ControlReferenceProperty);
			}
			set
			{
				SetValue(ControlReferenceProperty, value);
			}
		}

		public int ActionsUsedPixels
		{
			get
			{
				return (int)GetValue(ActionsUsedPixelsProperty);
			}
			set
			{
				SetValue(ActionsUsedPixelsProperty, value);
			}
		}

        /// <summary>
        /// Casts every canvas child, so the canvas must hold only TimelineActionBar elements;
        /// before the template is applied this yields an empty sequence.
        /// </summary>
        public IEnumerable<TimelineActionBar> ActionBars
        {
            get
            {
                return _actionCanvas != null ? _actionCanvas.Children.Cast<TimelineActionBar>() : new TimelineActionBar[0];
            }
        }

        public bool HasActions
        {
            // Reads the canvas directly, so it needs the template to be applied first.
            get { return _actionCanvas.Children.Count > 0; }
        }

        public double BarCanvasWidth
        {
            get
            {
                if (_actionCanvas != null)
                {
                    return _actionCanvas.ActualWidth;
                }
                return 0;
            }
        }

        /// <summary>
        /// The 0.001 tolerance keeps floating-point noise from raising BarScrollableWidthChanged
        /// for widths that are equal in practice.
        /// </summary>
        public double BarScrollableWidth
        {
            get
            {
                return _barScrollableWidth;
            }
            set
            {
                if (Math.Abs(_barScrollableWidth - value) > 0.001)
                {
                    var oldValue = _barScrollableWidth;
                    _barScrollableWidth = value;
                    var handler = BarScrollableWidthChanged;
                    if (handler != null)
                    {
                        handler(this, new RoutedPropertyChangedEventArgs<double>(oldValue, value));
                    }
                }
            }
        }
        #endregion

        public override void OnApplyTemplate()
        {
            // LoadActions reads all three parts, so a template that lacks one fails there rather
            // than here.
            _actionCanvas = GetTemplateChild("ActionCanvas") as Panel;
            _invalidOpWarning = GetTemplateChild("InvalidOpWarning") as UIElement;
            _controlNameEdit = GetTemplateChild("ControlDescription") as ControlNameEdit;
            if (_actionCanvas != null)
            {
                // A transparent brush, unlike no background, makes the empty parts of the canvas
                // hit-testable, so clicks between bars reach the canvas handler.
                _actionCanvas.Background = new SolidColorBrush {Color = Colors.Transparent};
                _actionCanvas.MouseLeftButtonDown += TimelineControlBarCanvasMouseLeftButtonDown;
                // The canvas starts with no height and grows bar by bar in AddActionBar.
                _actionCanvas.Height = 0;
            }
            MouseLeftButtonDown += TimelineControlBarMouseLeftButtonDown;
            // Runs after the parts are fetched, because LoadActions returns without work while the
            // canvas is null.
            InitActions();
        }

        /// <summary>
        /// A click on the canvas itself, and not on the control bar's other parts, also tells the
        /// Timeline that the user selected this canvas.
        /// </summary>
        private void TimelineControlBarCanvasMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Timeline.Focus();
            Timeline.ControlBarCanvasSelectedByUser = true;
        }

        private void TimelineControlBarMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Timeline.Focus();
        }

        /// <summary>
        /// Canvas left is LeftPosition plus the timeline's shift. For example, LeftPosition 120
        /// with BarsLeftShift -40 places a bar at 80.
        /// </summary>
        internal void UpdateBarLeft()
        {
            if (ActionBars == null)
            {
                return;
            }
            foreach (var child in ActionBars)
            {
                SetLeft(child, child.LeftPosition + Timeline.BarsLeftShift);
            }
        }

        internal void UpdateEnableAnimationEditing()
        {
            if (ActionBars != null)
            {
                foreach (var bar in ActionBars)
                {
                    bar.UpdateEnableAnimationEditing();
                }
            }
        }

        /// <summary>
        /// Enabled bars stack above disabled ones (100 against 10). Text visibility is then
        /// recomputed, since its lane order breaks ties by z-index.
        /// </summary>
        internal void OnTimelineActionBarIsEnabledChanged(TimelineActionBar bar)
        {
            Canvas.SetZIndex(bar, bar.IsEnabled ? 100 : 10);
            FixActionTextVisiblity(bar);
        }

        private static void OnActionsUsedPixelsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var timelineControlBar = (TimelineControlBar)d;
            timelineControlBar.NotifyActionsSizeChanged(e);
        }

        private static void OnMaxAnimationMillisecondsEndChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = (TimelineControlBar) sender;
            var handler = control.MaxAnimationMillisecondsEndChanged;
            if (handler != null)
            {
                handler(control, new RoutedPropertyChangedEventArgs<int>((int) e.OldValue, (int) e.NewValue));
                // HasAnimationsDefined is refreshed inside this block, after listeners have seen
                // the new end time.
                control.HasAnimationsDefined = control.MaxAnimationMillisecondsEnd > 0;
            }
        }

        /// <summary>
        /// The old collection is detached here, and InitActions attaches the new one. A null new
        /// value loads nothing and leaves the current bars as they are.
        /// </summary>
        private static void ActionsChanged(DependencyObject timelineControlBar, DependencyPropertyChangedEventArgs e)
        {
            var bar = (TimelineControlBar)timelineControlBar;
            var oldValue = (ObservableCollection<object>)e.OldValue;
            if (oldValue != null)
            {
                oldValue.CollectionChanged -= bar.ActionsCollectionChanged;
            }
            bar.InitActions();
        }

        private void InitActions()
        {
            if (Actions != null)
            {
				// Removing before adding keeps one subscription even though both OnApplyTemplate
				// and ActionsChanged call this for the same collection.
				Actions.CollectionChanged -= ActionsCollectionChanged;
                Actions.CollectionChanged += ActionsCollectionChanged;
                LoadActions();
            }
        }

        private void ActionsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            LoadActions();
            // This is the furthest bar end, LeftPosition plus ActualWidth. Bars added just now may
            // not be measured yet; BarSizeChanged widens the value once layout gives them a width.
            BarScrollableWidth = (ActionBars != null && ActionBars.Any())
                ? ActionBars.Select(b => b.LeftPosition + b.ActualWidth).Max()
                : 0.0;
        }

        /// <summary>
        /// Action objects that currently have a bar; each bar's DataContext is its action, which
        /// links the two.
        /// </summary>
        private readonly HashSet<object> _includedActions = new HashSet<object>();
        /// <summary>
        /// The bar whose move or resize is in progress, or null between gestures.
        /// </summary>
        private TimelineActionBar _resizingOrMovingBar;
        private Panel _actionCanvas;
        private UIElement _invalidOpWarning;
        private double _barScrollableWidth;
        private ControlNameEdit _controlNameEdit;

        /// <summary>
        /// Needs Actions to be non-null, which InitActions checks. Removal runs before addition, so
        /// a new bar's lane is picked against the remaining bars.
        /// </summary>
        private void LoadActions()
        {
            if (_actionCanvas == null)
            {
                return;
            }
            var added = new List<TimelineActionBar>();
            var removed = new List<TimelineActionBar>();
            var maxRepositioned = false;
            // A lazy query over _includedActions; it is run inside the next query and consumed by
            // ToList there, before the loop below changes the set.
            var actionsToRemove = _includedActions.Where(action => !Actions.OfType<object>().Contains(action));
            var barsToRemove =
                _actionCanvas.Children.OfType<TimelineActionBar>()
                    .Where(bar => actionsToRemove.Contains(bar.DataContext))
                    .ToList();
            if (barsToRemove.Count > 0)
            {
                // When every child is going, the canvas is reset in one step, so there is no
                // lane-by-lane close-up.
                if (barsToRemove.Count == _actionCanvas.Children.Count)
                {
                    foreach (var bar in barsToRemove)
                    {
                        Timeline.UnselectAction(bar);
                        UnbindActionBar(bar);
                    }
                    removed.AddRange(_actionCanvas.Children.OfType<TimelineActionBar>());
                    _actionCanvas.Children.Clear();
                    _actionCanvas.Height = 0;
                    _includedActions.Clear();
                    // An empty canvas brings the used-pixel extent back to 0 through
                    // UpdateActionsUsedPixels.
                    maxRepositioned = true;
                }
                else
                {
                    foreach (var act in barsToRemove)
                    {
                        Timeline.UnselectAction(act);
                        UnbindActionBar(act);
                        // The top is read before removal so that it can be checked below whether
                        // any bar remains in that lane.
                        var actionTop = Canvas.GetTop(act);
                        // Only a bar that reached the current rightmost pixel can lower that
                        // extent when it goes, so only then is a recompute needed.
                        if (act.RightPosition == ActionsUsedPixels)
                        {
                            maxRepositioned = true;
                        }
                        removed.Add(act);
                        _actionCanvas.Children.Remove(act);
                        _includedActions.Remove(act.DataContext);

                        // An emptied lane is closed up: every lower lane moves up by one bar's
                        // height, as lanes are placed. For example, height 20 moves a lane at 40
                        // to 20 and the canvas shrinks by 20.
                        if (!(_actionCanvas.Children.OfType<TimelineActionBar>()
                            .Any(child => Canvas.GetTop(child) == actionTop)))
                        {
                            var heightToMove = act.Height;
                            foreach (var child in _actionCanvas.Children.OfType<TimelineActionBar>())
                            {
                                var childTop = Canvas.GetTop(child);
                                if (childTop > actionTop)
                                {
                                    SetTop(child, childTop - heightToMove);
                                }
                            }
                            _actionCanvas.Height -= heightToMove;
                        }
                    }
                }
            }
            foreach (var action in Actions)
            {
                if (!_includedActions.Contains(action))
                {
                    var bar = new TimelineActionBar
                    {
                        Style = TimelineBarStyle,
                        Timeline = Timeline,
                        TimelineControlBar = this,
                        DataContext = action
                    };
                    // Events and bindings are attached before the first position is set, so the
                    // bar's own changes from then on reach this control.
                    BindActionBar(bar);
                    bar.VerticalAlignment = VerticalAlignment.Top;
                    bar.UpdateEnableAnimationEditing();
                    // The bar is not on the canvas yet, so GetActionBarTop scans only the existing
                    // bars.
                    SetTop(bar, GetActionBarTop(bar));
                    SetLeft(bar, bar.LeftPosition + Timeline.BarsLeftShift);
                    // A new bar that reaches past the used extent triggers a full recompute at the
                    // end, rather than a one-by-one raise.
                    if (bar.RightPosition > ActionsUsedPixels)
                    {
                        maxRepositioned = true;
                    }
                    AddActionBar(bar);
                    added.Add(bar);
                    _includedActions.Add(action);
                }
            }
            // The warning and the disabled name editor follow whether every operation is invalid. A
            // disabled editor takes no input, so its hit testing stays with the template's binding.
            var allInvalid = Actions.OfType<Operation>().Any() && Actions.OfType<Operation>().All(op => op.IsInvalid);
            // Needs at least one Operation among the actions; when none are Operations, the
            // warning is collapsed and the editor is enabled.
            _invalidOpWarning.Visibility = allInvalid ? Visibility.Visible : Visibility.Collapsed;
            _controlNameEdit.IsEnabled = !allInvalid;

            // A control with no actions left removes itself from the timeline.
            if (_includedActions.Count == 0)
            {
                Timeline.RemoveControl(this);
            }

            // Latest end over all bars, start plus duration. For example, bars at 0 lasting 500 ms
            // and at 300 lasting 1000 ms give 1300; with no bars it is 0.
            MaxAnimationMillisecondsEnd = !ActionBars.Any() ? 0 : ActionBars.Max(ab => ab.InitialTimeMilliseconds + ab.DurationMilliseconds);

            if (maxRepositioned)
            {
                UpdateActionsUsedPixels();
            }
            // Called on every load, even when both lists are empty.
            Timeline.NotifyActionsChanged(added, removed);
        }

        /// <summary>
        /// Every subscription here must be mirrored in UnbindActionBar, or removed bars would keep
        /// calling into this control.
        /// </summary>
        private void BindActionBar(TimelineActionBar bar)
        {
            bar.Loaded += BarLoaded;
            bar.MoveStarted += BarMoveOrResizeStarted;
            bar.ResizeStarted += BarMoveOrResizeStarted;
            bar.MoveEnded += BarMoveOrResizeEnded;
            bar.ResizeEnded += BarMoveOrResizeEnded;
            bar.LeftChanged += BarLeftChanged;
            bar.SizeChanged += BarSizeChanged;
            bar.ActionBarMouseLeftButtonDown += OnActionBarMouseLeftButtonDown;
            bar.ActionBarMouseRightButtonDown += OnActionBarMouseRightButtonDown;
            bar.ActionBarMouseLeftButtonUp += OnActionBarMouseLeftButtonUp;
            bar.ActionBarMouseRightButtonUp += OnActionBarMouseRightButtonUp;
            // One-way bindings to the Timeline pass its zoom and snap changes to every bar without
            // the bars writing back.
            bar.SetBinding(TimelineActionBar.PixelsPerSecondProperty,
                                   new Binding("PixelsPerSecond")
                                   {
                                       Source = Timeline,
                                       Mode = BindingMode.OneWay
                                   });
            bar.SetBinding(TimelineActionBar.SnapMillisecondsProperty,
                                   new Binding("SnapMilliseconds")
                                   {
                                       Source = Timeline,
                                       Mode = BindingMode.OneWay
                                   });
        }

        private void UnbindActionBar(TimelineActionBar bar)
        {
            bar.Loaded -= BarLoaded;
            bar.MoveStarted -= BarMoveOrResizeStarted;
            bar.ResizeStarted -= BarMoveOrResizeStarted;
            bar.MoveEnded -= BarMoveOrResizeEnded;
            bar.ResizeEnded -= BarMoveOrResizeEnded;
            bar.LeftChanged -= BarLeftChanged;
            bar.SizeChanged -= BarSizeChanged;
            bar.ActionBarMouseLeftButtonDown -= OnActionBarMouseLeftButtonDown;
            bar.ActionBarMouseRightButtonDown -= OnActionBarMouseRightButtonDown;
            bar.ActionBarMouseLeftButtonUp -= OnActionBarMouseLeftButtonUp;
            bar.ActionBarMouseRightButtonUp -= OnActionBarMouseRightButtonUp;
            // Clearing the values also drops the bindings to the Timeline.
            bar.ClearValue(TimelineActionBar.PixelsPerSecondProperty);
            bar.ClearValue(TimelineActionBar.SnapMillisecondsProperty);
        }

        private void SetTop(TimelineActionBar action, double top)
        {
            Canvas.SetTop(action, top);
        }

        private void SetLeft(TimelineActionBar action, double left)
        {
            Canvas.SetLeft(action, left);
        }

        /// <summary>
        /// Picks a bar's lane: a bar whose DescriptionText equals one already on the canvas shares
        /// that bar's top. Otherwise it goes below the lowest bar scanned before a match. For
        /// example, bars at 0 and 20, each 20 high, put a new unmatched bar at 40. Margins are not
        /// counted here, as in the removal step in LoadActions.
        /// </summary>
        private double GetActionBarTop(TimelineActionBar action)
        {
            double actionTop = 0;
            foreach (var bar in _actionCanvas.Children.OfType<TimelineActionBar>())
            {
                var childTop = Canvas.GetTop(bar);
                if (bar.DescriptionText == action.DescriptionText)
                {
                    if (action == bar)
                    {
                        continue;
                    }
                    actionTop = childTop;
                    break;
                }
                actionTop = Math.Max(childTop + bar.Height, actionTop);
            }
            return actionTop;
        }

        /// <summary>
        /// The canvas height only grows here. Shrinking happens in LoadActions when a lane is
        /// emptied.
        /// </summary>
        private void AddActionBar(TimelineActionBar bar)
        {
            _actionCanvas.Children.Add(bar);
            var bottom = Canvas.GetTop(bar) + bar.Height;
            if (bottom > _actionCanvas.Height)
            {
                _actionCanvas.Height = bottom;
            }
        }

        /// <summary>
        /// Runs once per bar, as it unsubscribes itself. The new bar is selected when its whole
        /// control is already selected on the timeline.
        /// </summary>
        private void BarLoaded(object sender, RoutedEventArgs e)
        {
            var bar = (TimelineActionBar)sender;
            if (Timeline.ControlBars.Count > 0)
            {
                Timeline.ScrollIntoView(bar);
            }
            if (Timeline.SelectedControls.Contains(this))
            {
                Timeline.SelectAction(bar);
            }
            bar.Loaded -= BarLoaded;
        }

        /// <summary>
        /// Old and new ends use the same left, so only the width changed. For example, LeftPosition
        /// 100 and a width going from 50 to 80 give ends 150 and 180.
        /// </summary>
        private void BarSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var bar = (TimelineActionBar)sender;
            UpdateBarScrollableWidth(bar.LeftPosition + e.PreviousSize.Width, bar.LeftPosition + e.NewSize.Width);
            MaxAnimationMillisecondsEnd = !ActionBars.Any() ? 0 : ActionBars.Max(ab => ab.InitialTimeMilliseconds + ab.DurationMilliseconds);
            UpdateActionUsedPixels(bar, false);
        }

        /// <summary>
        /// This is the reverse of BarSizeChanged: the width stays and the left moves, so text
        /// overlap in the lane is checked again here and not there.
        /// </summary>
        private void BarLeftChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            var bar = (TimelineActionBar)sender;
            SetLeft(bar, bar.LeftPosition + Timeline.BarsLeftShift);
            UpdateBarScrollableWidth(e.OldValue + bar.ActualWidth, e.NewValue + bar.ActualWidth);
            MaxAnimationMillisecondsEnd = !ActionBars.Any() ? 0 : ActionBars.Max(ab => ab.InitialTimeMilliseconds + ab.DurationMilliseconds);
            UpdateActionUsedPixels(bar, true);
        }

        /// <summary>
        /// A bar that moves right past the extent raises it at once. Any smaller right edge forces
        /// a full recompute, since this bar may have been the rightmost.
        /// </summary>
        private void UpdateActionUsedPixels(TimelineActionBar action, bool updateTextVisibility)
        {
            var right = action.RightPosition;
            if (updateTextVisibility)
            {
                FixActionTextVisiblity(action);
            }
            if (right > ActionsUsedPixels)
            {
                ActionsUsedPixels = right;
            }
            else if (right < ActionsUsedPixels)
            {
                UpdateActionsUsedPixels();
            }
        }

        /// <summary>
        /// The flag drops calls made while a pass is pending, so several changes in a burst give a
        /// single pass. It is cleared only when that pass runs.
        /// </summary>
        private void FixActionTextVisiblity(TimelineActionBar action)
        {
            if (_fixingActionTextVisibility)
            {
                return;
            }
            _fixingActionTextVisibility = true;
            UIElementExtensions.RunOnUi(() =>
            {
                // The changed bar is shown first, so that as the lane's last bar it stays visible
                // unless the loop below hides it.
                action.IsDescriptionVisible = true;
                var actionTop = Canvas.GetTop(action);
                var children =
                    _actionCanvas.Children.OfType<TimelineActionBar>()
                                 .Where(c => Canvas.GetTop(c) == actionTop)
                                 .OrderBy(c => c.LeftPosition)
                                 .ThenBy(Canvas.GetZIndex)
                                 .ToArray();
                var hasAtLeastOne = false;
                // Each bar shows its text only when it does not overlap the next bar in left
                // order. The last bar is not compared to anything.
                for (var i = 0; i < children.Length - 1; i++)
                {
                    children[i].IsDescriptionVisible = !children[i].DescriptionBounds.OverlapsWith(children[i + 1].DescriptionBounds);
                    hasAtLeastOne = hasAtLeastOne || children[i].IsDescriptionVisible;
                }
                // For example, with A overlapping B and B overlapping C, A and B are hidden, and C
                // is shown so that the lane keeps one label.
                if (!hasAtLeastOne && children.Length > 0)
                {
                    children[children.Length - 1].IsDescriptionVisible = true;
                }
                _fixingActionTextVisibility = false;
            }, true);
        }

        /// <summary>
        /// The forwarded mouse events below pass the clicked bar as sender, not this control.
        /// </summary>
        public event EventHandler<RoutedPropertyChangedEventArgs<int>> MaxAnimationMillisecondsEndChanged;
        public event EventHandler<MouseButtonEventArgs> BarMouseLeftButtonDown;
        public event EventHandler<MouseButtonEventArgs> BarMouseLeftButtonUp;
        public event EventHandler<MouseButtonEventArgs> BarMouseRightButtonDown;
        public event EventHandler<MouseButtonEventArgs> BarMouseRightButtonUp;
        public event DependencyPropertyChangedEventHandler  ActionsSizeChanged;
        public event EventHandler<RoutedPropertyChangedEventArgs<double>> BarScrollableWidthChanged;
        private bool _fixingActionTextVisibility;

        private void OnActionBarMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var handler = BarMouseLeftButtonDown;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private void OnActionBarMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var handler = BarMouseRightButtonDown;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private void OnActionBarMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var handler = BarMouseLeftButtonUp;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private void OnActionBarMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            var handler = BarMouseRightButtonUp;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// A new start replaces any earlier bar. An end clears the field only when it comes from
        /// that same bar.
        /// </summary>
        private void BarMoveOrResizeStarted(object sender, EventArgs e)
        {
            _resizingOrMovingBar = (TimelineActionBar)sender;
        }

        private void BarMoveOrResizeEnded(object sender, EventArgs e)
        {
            if (_resizingOrMovingBar == sender)
            {
                _resizingOrMovingBar = null;
            }
        }

        /// <summary>
        /// Grows at once when the bar's new end passes the width. A full recompute runs only when
        /// the old end equaled the width, meaning this bar defined it. For example, with width 300
        /// and an end moving from 300 to 250, the width becomes the furthest end of all bars.
        /// </summary>
        private void UpdateBarScrollableWidth(double endOldValue, double endNewValue)
        {
            if (endNewValue > BarScrollableWidth)
            {
                BarScrollableWidth = endNewValue;
            }
            else if (BarScrollableWidth == endOldValue)
            {
                if (ActionBars.Any())
                {
                    BarScrollableWidth = ActionBars.Select(b => b.LeftPosition + b.ActualWidth).Max();
                }
                else
                {
                    BarScrollableWidth = 0;
                }
            }
        }

        /// <summary>
        /// Unlike ActionBars, this expects the template to be applied, since it reads the canvas
        /// directly.
        /// </summary>
        private void UpdateActionsUsedPixels()
        {
            ActionsUsedPixels = _actionCanvas.Children.Count == 0
                                  ? 0
                                  : _actionCanvas.Children.Cast<TimelineActionBar>().Max(action => action.RightPosition);
        }

        private void NotifyActionsSizeChanged(DependencyPropertyChangedEventArgs e)
        {
            var handler = ActionsSizeChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
