/*
 * Templated control that shows one row per item of Controls, each row a TimelineControlBar whose
 * action bars are placed along a time axis, and lets the user select, move and resize those bars.
 * Changes to the Controls collection are mirrored into the rows of the ControlsListBox template
 * part, and row selection and action selection are kept in step through _currentSelected,
 * SelectedActions and the list box's selected items. PixelsPerSecond is derived from the time
 * ruler width and the visible span in Milliseconds, and horizontal scrolling is expressed as a
 * negative pixel offset in BarsLeftShift. Drags reach MoveUpTo or ResizeUpTo through
 * MoveResizeUpToAndScroll, which can start a timer that keeps stepping while the selection sits at
 * a visible edge. ChangeStarted and ChangeEnded bracket each drag, and OnApplyTemplate must run
 * before the members that use template parts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Infragistics.Prototypes;
using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline
{
    /// <summary>
    /// OnApplyTemplate also looks up further named parts (vertical scroll viewer, contextual popup
    /// and its content, resolution slider, scrubber, empty text); each lookup is an "as" cast, so a
    /// missing part leaves its field null.
    /// </summary>
    [TemplatePart(Name = "HorizontalScrollBar", Type = typeof(ScrollBar))]
    [TemplatePart(Name = "ControlsListBox", Type = typeof(ListBox))]
    [TemplatePart(Name = "ActionsListBox", Type = typeof(ListBox))]
    [TemplatePart(Name = "TimeRuler", Type = typeof(TimeRuler))]
    [TemplatePart(Name = "VerticalScrollBar", Type = typeof(ScrollBar))]
    [TemplatePart(Name = "TimeIndicator", Type = typeof(Canvas))]
    public class Timeline : Control
    {
        /// <summary>
        /// Upper bound of the whole timeline; every move and resize clamps against MaxTimeInSeconds
        /// * 1000 = 100000 ms, and the ruler's MaxTime is set to the same value.
        /// </summary>
        public const int MaxTimeInSeconds = 100;
        /// <summary>
        /// Pixels added to the pointer X position when the contextual popup is opened, so the menu
        /// appears just to the right of the click.
        /// </summary>
        public const int PopupHorizontalOffset = 10;

        private const int ScrollTimerInterval = 500;

        /// <summary>
        /// Pixel step of one auto-scroll tick; GetScrollMoveResizeDelta converts it to snapped
        /// milliseconds at the current PixelsPerSecond.
        /// </summary>
        private const int ScrollPixels = 3;
        
        /// <summary>
        /// Grid in milliseconds used when pixel deltas are turned into time deltas; default 50 ms.
        /// </summary>
        public static readonly DependencyProperty SnapMillisecondsProperty =
            DependencyProperty.Register("SnapMilliseconds", typeof(int), typeof(Timeline), new PropertyMetadata(50)); 
        
        public static readonly DependencyProperty SelectedTimeProperty =
            DependencyProperty.Register("SelectedTime", typeof(TimeSpan), typeof(Timeline), null);

        public static readonly DependencyProperty TimelineBarStyleProperty = 
            DependencyProperty.Register("TimelineBarStyle", typeof(Style), typeof(Timeline), null);   

        public static readonly DependencyProperty TimeRulerProperty =
            DependencyProperty.Register("TimeRuler", typeof(TimeRuler), typeof(Timeline), null);

        /// <summary>
        /// Visible time span in milliseconds across the ruler width; changing it recalculates
        /// PixelsPerSecond through UpdateMilliseconds.
        /// </summary>
        public static readonly DependencyProperty MillisecondsProperty = 
            DependencyProperty.Register("Milliseconds", typeof(int), typeof(Timeline),
                                        new PropertyMetadata(4250, MillisecondsChanged));
        
        public static readonly DependencyProperty TimelineControlBarStyleProperty = 
            DependencyProperty.Register("TimelineControlBarStyle", typeof(Style), typeof(Timeline), null);
        
        public static readonly DependencyProperty ControlTemplateProperty = 
            DependencyProperty.Register("ControlTemplate", typeof(DataTemplate), typeof(Timeline), null);
        
        /// <summary>
        /// Data items, one per row; ControlsChanged moves the CollectionChanged subscription to the
        /// new collection and rebuilds every row.
        /// </summary>
        public static readonly DependencyProperty ControlsProperty = 
            DependencyProperty.Register("Controls", typeof(ObservableCollection<object>), typeof(Timeline),
                                        new PropertyMetadata(ControlsChanged));

        public static readonly DependencyProperty SelectedActionsProperty = 
            DependencyProperty.Register("SelectedActions", typeof(ObservableCollection<TimelineActionBar>),
                                        typeof(Timeline), new PropertyMetadata(new ObservableCollection<TimelineActionBar>()));

        public static readonly DependencyProperty SelectedControlsProperty = 
            DependencyProperty.Register("SelectedControls", typeof(ObservableCollection<TimelineControlBar>),
                                        typeof(Timeline), new PropertyMetadata(new ObservableCollection<TimelineControlBar>()));

        /// <summary>
        /// Horizontal offset of all bars in pixels, zero or negative when scrolled right; it is the
        /// negated value of the horizontal scroll bar, and each change repositions the bars and
        /// refreshes UsedPixels.
        /// </summary>
        public static readonly DependencyProperty BarsLeftShiftProperty = DependencyProperty.Register(
            "BarsLeftShift", typeof(int), typeof(Timeline), new PropertyMetadata(BarsLeftShiftChanged));
        
        public static readonly DependencyProperty ShowTimeRulerProperty = DependencyProperty.Register(
            "ShowTimeRuler", typeof(bool), typeof(Timeline), new PropertyMetadata(true, OnShowTimeRuleChanged));

        public static readonly DependencyProperty EnableAnimationEditingProperty = DependencyProperty.Register(
            "EnableAnimationEditing", typeof(bool), typeof(Timeline), new PropertyMetadata(true, OnEnableAnimationEditingChanged));

        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(
            "Watermark", typeof(UIElement), typeof(Timeline), new PropertyMetadata(null));
        
        public static readonly DependencyProperty ContextMenuProperty = DependencyProperty.Register(
            "ContextMenu", typeof(FrameworkElement), typeof(Timeline), new PropertyMetadata(null, OnContextMenuChanged));

        public static readonly DependencyProperty MaximumMillisecondsProperty = DependencyProperty.Register(
            "MaximumMilliseconds", typeof(int), typeof(Timeline), new PropertyMetadata(60000));

        public static readonly DependencyProperty MinimumMillisecondsProperty = DependencyProperty.Register(
            "MinimumMilliseconds", typeof(int), typeof(Timeline), new PropertyMetadata(1000));

        /// <summary>
        /// Derived scale, written only by UpdatePixelsPerSecond; it stays 0 until a size or span
        /// update runs, and the pixel and time conversions in this class divide by it.
        /// </summary>
        public static readonly DependencyProperty PixelsPerSecondProperty = DependencyProperty.Register(
            "PixelsPerSecond", typeof(int), typeof(Timeline), new PropertyMetadata(0, OnDurationPropertiesChanged));

        /// <summary>
        /// Latest animation end over all rows, in milliseconds; together with PixelsPerSecond it
        /// yields UsedPixels.
        /// </summary>
        public static readonly DependencyProperty MaxAnimationMillisecondsEndProperty = DependencyProperty.Register(
            "MaxAnimationMillisecondsEnd", typeof(int), typeof(Timeline), new PropertyMetadata(OnDurationPropertiesChanged));

        public static readonly DependencyProperty HasAnimationsDefinedProperty = DependencyProperty.Register(
            "HasAnimationsDefined", typeof(bool), typeof(Timeline), null);

        public static readonly DependencyProperty UsedPixelsProperty = DependencyProperty.Register(
            "UsedPixels", typeof(int), typeof(Timeline), null);

        public static readonly DependencyProperty ScrollShiftProperty = DependencyProperty.Register(
            "ScrollShift", typeof(double), typeof(Timeline), new PropertyMetadata(0.0));

        public static readonly DependencyProperty ActionsUsedPixelsProperty = DependencyProperty.Register(
            "ActionsUsedPixels", typeof(int), typeof(Timeline), new PropertyMetadata(0));

        public static readonly DependencyProperty EditedIntervalStartProperty = DependencyProperty.Register(
            "EditedIntervalStart", typeof(int), typeof(Timeline), new PropertyMetadata(0));

        /// <summary>
        /// Int32.MaxValue is the default and means no interval has been set;
        /// ResizeSelectionToInterval does nothing while it holds that value.
        /// </summary>
        public static readonly DependencyProperty EditedIntervalEndProperty = DependencyProperty.Register(
            "EditedIntervalEnd", typeof(int), typeof(Timeline), new PropertyMetadata(Int32.MaxValue));

        /// <summary>
        /// Working list of selected action bars; SelectedActions mirrors it for bindings, and the
        /// two are added to and removed from together.
        /// </summary>
        private readonly List<TimelineActionBar> _currentSelected = new List<TimelineActionBar>();

        private ListBox _controlsListBox;

        private ScrollViewer _verticalScrollViewer;
        private ScrollBar _horizontalScrollBar;

        /// <summary>
        /// True from the first MoveUpTo or ResizeUpTo of a drag until RaiseEndChange, so
        /// ChangeStarted fires once per drag and ChangeEnded once on release.
        /// </summary>
        private bool _performingResizeOrMoveBar;

        private Popup _contextualMenu;
        private DismissibleContent _contextualMenuDismissibleContent;

        private Slider _resolutionSlider;

        /// <summary>
        /// Widest BarScrollableWidth among the rows, with the row that has it cached so a mouse up
        /// on that row triggers a rescan.
        /// </summary>
        private double _barsMaxWidth;
        private TimelineControlBar _maxScrollWidthControlBar;

        /// <summary>
        /// Set to false just before the code changes the list box selection itself; the selection
        /// handler reports it and then sets it back to true.
        /// </summary>
        private bool _selectionChangedByTheUser = true;

        /// <summary>
        /// Non-null only while auto-scroll is running; _scrollMoveLeft holds its direction and
        /// _moveResizeOperation is the move or resize it repeats on each tick.
        /// </summary>
        private DispatcherTimer _moveResizeScrollTimer;
        private bool _scrollMoveLeft;
        private Func<int, bool> _moveResizeOperation;

        private TimelineScrubber _scrubber;
        private TextBlock _emptyTimelineText;

        /// <summary>
        /// Anchor for Shift+click range selection; cleared whenever a bar is pressed without Shift.
        /// </summary>
        private TimelineActionBar _lastSelectedForShift;

        /// <summary>
        /// Fraction of a snap step carried between auto-scroll ticks so small pixel steps still add
        /// up to whole snapped moves.
        /// </summary>
        private double _unmovedMilliseconds;

        /// <summary>
        /// When true, selecting a row in the list box selects only the clicked action instead of
        /// every action in that row; the selection handler resets it.
        /// </summary>
        private bool _actionBarSelectedByUser;

        public double ScrollShift
        {
            get { return (double)GetValue(ScrollShiftProperty); }
            set { SetValue(ScrollShiftProperty, value); }
        }

        public int EditedIntervalStart
        {
            get { return (int)GetValue(EditedIntervalStartProperty); }
            set { SetValue(EditedIntervalStartProperty, value); }
        }

        public int EditedIntervalEnd
        {
            get { return (int)GetValue(EditedIntervalEndProperty); }
            set { SetValue(EditedIntervalEndProperty, value); }
        }

        public int ActionsUsedPixels
        {
            get { return (int)GetValue(ActionsUsedPixelsProperty); }
            set { SetValue(ActionsUsedPixelsProperty, value); }
        }

        public int UsedPixels
        {
            get { return (int)GetValue(UsedPixelsProperty); }
            set { SetValue(UsedPixelsProperty, value); }
        }

        public bool HasAnimationsDefined
        {
            get { return (bool)GetValue(HasAnimationsDefinedProperty); }
            set { SetValue(HasAnimationsDefinedProperty, value); }
        }

        public int MaxAnimationMillisecondsEnd
        {
            get { return (int)GetValue(MaxAnimationMillisecondsEndProperty); }
            set { SetValue(MaxAnimationMillisecondsEndProperty, value); }
        }

        public UIElement Watermark
        {
            get { return (UIElement)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        public bool EnableAnimationEditing
        {
            get { return (bool)GetValue(EnableAnimationEditingProperty); }
            set { SetValue(EnableAnimationEditingProperty, value); }
        }

        public bool ShowTimeRuler
        {
            get { return (bool)GetValue(ShowTimeRulerProperty); }
            set { SetValue(ShowTimeRulerProperty, value); }
        }

        public int SnapMilliseconds
        {
            get { return (int)GetValue(SnapMillisecondsProperty); }
            set { SetValue(SnapMillisecondsProperty, value); }
        }

        public TimeSpan SelectedTime
        {
            get { return (TimeSpan)GetValue(SelectedTimeProperty); }
            set { SetValue(SelectedTimeProperty, value); }
        }

        public ObservableCollection<object> Controls
        {
            get { return (ObservableCollection<object>)GetValue(ControlsProperty); }
            set { SetValue(ControlsProperty, value); }
        }

        public ObservableCollection<TimelineActionBar> SelectedActions
        {
            get { return (ObservableCollection<TimelineActionBar>)GetValue(SelectedActionsProperty); }
            set { SetValue(SelectedActionsProperty, value); }
        }

        public ObservableCollection<TimelineControlBar> SelectedControls
        {
            get { return (ObservableCollection<TimelineControlBar>)GetValue(SelectedControlsProperty); }
            set { SetValue(SelectedControlsProperty, value); }
        }

        public TimeRuler TimeRuler
        {
            get { return (TimeRuler)GetValue(TimeRulerProperty); }
            set { SetValue(TimeRulerProperty, value); }
        }

        public Style TimelineBarStyle
        {
            get { return (Style)GetValue(TimelineBarStyleProperty); }
            set { SetValue(TimelineBarStyleProperty, value); }
        }

        public Style TimelineControlBarStyle
        {
            get { return (Style)GetValue(TimelineControlBarStyleProperty); }
            set { SetValue(TimelineControlBarStyleProperty, value); }
        }

        public DataTemplate ControlTemplate
        {
            get { return (DataTemplate) GetValue(ControlTemplateProperty); }
            set { SetValue(ControlTemplateProperty, value); }
        }
        
        public int Milliseconds
        {
            get { return (int)GetValue(MillisecondsProperty); }
            set { SetValue(MillisecondsProperty, value); }
        }

        public int MaximumMilliseconds
        {
            get { return (int)GetValue(MaximumMillisecondsProperty); }
            set { SetValue(MaximumMillisecondsProperty, value); }
        }

        public int MinimumMilliseconds
        {
            get { return (int)GetValue(MinimumMillisecondsProperty); }
            set { SetValue(MinimumMillisecondsProperty, value); }
        }

        /// <summary>
        /// Returns a fresh list of the rows each time, or an empty array before the template
        /// supplies the list box.
        /// </summary>
        public IList<TimelineControlBar> ControlBars
        {
            get
            {
                return _controlsListBox != null ? _controlsListBox.Items.OfType<TimelineControlBar>().ToList() : new TimelineControlBar[0];
            }
        }

        /// <summary>
        /// Flattened, lazily evaluated sequence of every action bar in every row, in row order.
        /// </summary>
        public IEnumerable<TimelineActionBar> Actions
        {
            get
            {
                return _controlsListBox != null ? _controlsListBox.Items.OfType<TimelineControlBar>().SelectMany(bar => bar.ActionBars) : new TimelineActionBar[0];
            }
        }

        /// <summary>
        /// Set by NotifyStartChange and cleared by NotifyEndChange.
        /// </summary>
        internal bool IsPerformingChange { get; set; }

        internal bool IsPerformingMoveOrResize
        {
            get { return _performingResizeOrMoveBar; }
        }

        internal TimelineScrubber Scrubber
        {
            get { return _scrubber; }
        }

        /// <summary>
        /// Set when a click on a row's canvas selects the row, so the selection handler does not
        /// select all of that row's actions; it is reset after each added row.
        /// </summary>
        internal bool ControlBarCanvasSelectedByUser { get; set; }

        public Timeline()
        {
            DefaultStyleKey = typeof(Timeline);
        }

        #region Public

        /// <summary>
        /// Resolves template parts and wires their events; TimeRuler falls back to a new instance
        /// so it is non-null afterwards. A left click on the ruler or on the control itself clears
        /// the selection. The pixel scale and ruler visibility are refreshed last, once all parts
        /// are known.
        /// </summary>
        public override void OnApplyTemplate()
        {
            TimeRuler = (GetTemplateChild("TimeRuler") as TimeRuler) ?? new TimeRuler();
            TimeRuler.MaxTime = MaxTimeInSeconds * 1000;
            TimeRuler.MouseLeftButtonDown += TimelineMouseLeftButtonDown;
            TimeRuler.MarkerSelected += OnTimeRulerMarkerSelected;

            _controlsListBox = GetTemplateChild("ControlsListBox") as ListBox; 
            if (_controlsListBox != null)
            {
                // Rows are built before the multiple selection mode and the selection handler are
                // set, so filling the list box raises no selection handling.
                InitControls();
                _controlsListBox.SelectionMode = SelectionMode.Multiple;
                _controlsListBox.SelectionChanged += OnControlsListBoxSelectionChanged;
            }

            _verticalScrollViewer = GetTemplateChild("TimelineVerticalScrollViewer") as ScrollViewer;

            _contextualMenu = GetTemplateChild("ContextualMenu") as Popup;
            _contextualMenuDismissibleContent = GetTemplateChild("ContextualMenuDismissibleContent") as DismissibleContent;
            if (_contextualMenuDismissibleContent != null)
            {
                _contextualMenuDismissibleContent.Dismiss += OnContextMenuDismissed;
            }

            _resolutionSlider = GetTemplateChild("RulerResolution") as Slider;
            if (_resolutionSlider != null)
            {
                _resolutionSlider.ValueChanged += ResolutionSliderValueChanged;
            }
            MouseLeftButtonDown += TimelineMouseLeftButtonDown;

            _horizontalScrollBar = GetTemplateChild("HorizontalScrollBar") as ScrollBar;
            if (_horizontalScrollBar != null)
            {
                _horizontalScrollBar.ValueChanged += HorizontalScrollBarValueChanged;
            }
            SizeChanged += OnSizeChanged;
            _scrubber = GetTemplateChild("Scrubber") as TimelineScrubber;
            _emptyTimelineText = GetTemplateChild("EmptyTimelineText") as TextBlock;
            UpdateMilliseconds();
            UpdateTimeRulerVisibility();
        }

        /// <summary>
        /// Does nothing until the template has supplied the list box; otherwise each reference is
        /// passed to AddControlToSelection.
        /// </summary>
        public void SelectControls(IEnumerable<string> controls)
        {
            if (_controlsListBox == null)
            {
                return;
            }

            foreach (var c in controls)
            {
                AddControlToSelection(c);
            }
        }

        /// <summary>
        /// Needs the list box from the template. Matches the row whose ControlReference equals the
        /// given string; a row that is already selected or not found is left alone. The selection
        /// change is marked as not made by the user, so the handler neither reports it as a user
        /// change nor takes focus.
        /// </summary>
        public void AddControlToSelection(string newItem)
        {
            TimelineControlBar selected = _controlsListBox.SelectedItems.OfType<TimelineControlBar>().FirstOrDefault(it => it.ControlReference == newItem); 
            if (selected == null)
            {
                TimelineControlBar controlBar = _controlsListBox.Items.OfType<TimelineControlBar>().FirstOrDefault(it => it.ControlReference == newItem);
                if (controlBar != null)
                {
                    _selectionChangedByTheUser = false;
                    _controlsListBox.SelectedItems.Add(controlBar);
                }
            }
        }

        /// <summary>
        /// Needs the list box from the template; removing the row from the selection makes the
        /// selection handler unselect that row's actions.
        /// </summary>
        public void UnselectControl(TimelineControlBar controlBar)
        {
            _controlsListBox.SelectedItems.Remove(controlBar);
        }

        /// <summary>
        /// For each reference whose row is currently selected, removes it from the list box
        /// selection as a non-user change; references that are not selected are skipped.
        /// </summary>
        public void UnselectControls(IEnumerable<string> controls)
        {
            if (_controlsListBox == null)
            {
                return;
            }
            foreach (var oldItem in controls)
            {
                var selected = _controlsListBox.SelectedItems.OfType<TimelineControlBar>().FirstOrDefault(it => it.ControlReference == oldItem);
                if (selected != null)
                {
                    _selectionChangedByTheUser = false;
                    _controlsListBox.SelectedItems.Remove(selected);
                }
            }
        }

        /// <summary>
        /// Works on a copy because UnselectAction removes items from _currentSelected. Clearing the
        /// list box selection raises the selection handler, which updates SelectedControls and name
        /// editing; passing false keeps the rows selected while all actions are dropped.
        /// </summary>
        public void ClearSelection(bool unselectControlsIfNoActionsAreSelected = true)
        {
            if (_currentSelected == null)
            {
                return;
            }

            var selectedActions = _currentSelected.ToList();
            foreach (var action in selectedActions)
            {
                UnselectAction(action);
            }
            SelectedActions.Clear();
            SelectedControls.Clear();

            if (_controlsListBox != null)
            {
                if (unselectControlsIfNoActionsAreSelected)
                {
                    _controlsListBox.SelectedItems.Clear();
                }
            }
        }

        /// <summary>
        /// Grows (positive) or shrinks (negative) every selected bar by the same duration and
        /// returns whether anything changed. Fails when nothing is selected or any selected bar
        /// cannot be resized, so a selection always resizes as a whole.
        /// </summary>
        public bool ResizeUpTo(int snappedDurationIncreaseInMilliseconds)
        {
            if (_currentSelected.Count == 0)
            {
                return false;
            }

            var cannotBeResized = _currentSelected.Any(bar => !bar.CanBeResized);
            if (cannotBeResized)
            {
                return false;
            }

            if (!_performingResizeOrMoveBar)
            {
                NotifyStartChange();
            }
            _performingResizeOrMoveBar = true;

            // Converts the request to pixels. The shrink limit is the least negative
            // -TimeIndicatorWidth among the bars, so no bar goes below zero width: with
            // PixelsPerSecond 200, a request of -300 ms is -60 px, and bars 40 px and 80 px wide
            // give a limit of -40 px, which becomes -200 ms.
            double durationDelta = snappedDurationIncreaseInMilliseconds / 1000.0 * PixelsPerSecond;
            double lowerLimitInPixels = double.MinValue;
            foreach (var bar in _currentSelected)
            {
                var topOffsetInPixels = -bar.TimeIndicatorWidth;
                if (lowerLimitInPixels < topOffsetInPixels)
                    lowerLimitInPixels = topOffsetInPixels;
            }

            durationDelta = durationDelta < lowerLimitInPixels ? lowerLimitInPixels : durationDelta;

            snappedDurationIncreaseInMilliseconds = (int)((durationDelta/ PixelsPerSecond * 1000));
            // Growth is then capped so the latest selected end stays within 100000 ms: with an end
            // at 99900 and a request of 500, the increase becomes 100.
            if (Math.Abs(durationDelta - 0) > 0.001)
            {
                var maxTime = _currentSelected.Max(bar => bar.InitialTimeMilliseconds + bar.DurationMilliseconds);
                if (maxTime + snappedDurationIncreaseInMilliseconds > MaxTimeInSeconds * 1000)
                {
                    snappedDurationIncreaseInMilliseconds = MaxTimeInSeconds * 1000 - maxTime;
                }

                TimelineActionBar lastAction = null;
                // When growing, the bar whose right edge ends furthest right is kept and scrolled
                // into view; when shrinking, no bar is scrolled.
                double maxLeftPosition = snappedDurationIncreaseInMilliseconds < 0 ? double.MaxValue : double.MinValue;
                foreach (var bar in _currentSelected)
                {
                    bar.Resize(snappedDurationIncreaseInMilliseconds);
                    if (snappedDurationIncreaseInMilliseconds > 0)
                    {
                        var csLeft = bar.LeftPosition + bar.ActualWidth;
                        if (csLeft > maxLeftPosition)
                        {
                            maxLeftPosition = csLeft;
                            lastAction = bar;
                        }
                    }
                }

                if (lastAction != null)
                {
                    ScrollIntoView(lastAction);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Entry point for drags: applies the move (move true) or resize to the selection, either
        /// at once or by starting auto-scroll. Returns false for an empty selection or a zero
        /// delta. The given bar is not read; the whole selection is affected.
        /// </summary>
        public bool MoveResizeUpToAndScroll(TimelineActionBar timelineActionBar, int snappedDeltaTimeInMilliseconds, bool move)
        {
            if (_currentSelected.Count == 0)
            {
                return false;
            }

            if (snappedDeltaTimeInMilliseconds == 0)
            {
                return false;
            }

            // While auto-scroll runs, a delta in the same direction is ignored because the timer
            // keeps stepping; a delta in the opposite direction stops it and is handled as a new
            // request.
            if (_moveResizeScrollTimer != null)
            {
                if (_scrollMoveLeft && snappedDeltaTimeInMilliseconds > 0 || !_scrollMoveLeft && snappedDeltaTimeInMilliseconds < 0)
                {
                    StopTimer();
                }
                else
                {
                    return false;
                }
            }
            _scrollMoveLeft = snappedDeltaTimeInMilliseconds < 0;
            _moveResizeOperation = move ? new Func<int, bool>(MoveUpTo) : new Func<int, bool>(ResizeUpTo);

            // Also advances the carried fraction in _unmovedMilliseconds, even when the direct
            // path below replaces the result.
            var scrollMoveResizeDelta = GetScrollMoveResizeDelta(_scrollMoveLeft);

            var minLeftPosition = _currentSelected.Min(action => Canvas.GetLeft(action));
            var startEqualsZero = _currentSelected.Any(action => action.LeftPosition == 0);
            var endEqualsMax = _currentSelected.Any(action => action.LeftPosition + action.DurationMilliseconds == MaxTimeInSeconds * 1000);

            var barCanvasWidth = GetBarCanvasWidth();
            var maxRight = _currentSelected.Max(action => Canvas.GetLeft(action) + action.ActualWidth);
            
            // The requested delta is applied directly when the selection is not at the edge it
            // moves toward: its right edge is still inside the canvas when going right, or when
            // going left it starts right of the canvas origin or is being resized, or a time limit
            // has been reached. Otherwise a timer keeps applying ScrollPixels steps, and this call
            // applies the first step.
            if (!_scrollMoveLeft && maxRight < barCanvasWidth || _scrollMoveLeft && (minLeftPosition > 0 || !move) || startEqualsZero && _scrollMoveLeft || endEqualsMax && !_scrollMoveLeft)
            {
                scrollMoveResizeDelta = snappedDeltaTimeInMilliseconds;
            }
            else
            {
                _moveResizeScrollTimer = new DispatcherTimer { Interval = new TimeSpan(ScrollTimerInterval) };
                _moveResizeScrollTimer.Tick += MoveResizeScrollTimerTick;
                _moveResizeScrollTimer.Start();
            }

            return _moveResizeOperation(scrollMoveResizeDelta);
        }

        /// <summary>
        /// Shifts every selected bar by the same time, clamped so the earliest start stays at or
        /// above 0 and the latest end at or below 100000 ms; returns false when the clamped shift
        /// is zero. ChangeStarted is raised before clamping, even if nothing then moves.
        /// </summary>
        public bool MoveUpTo(int snappedDeltaTimeMilliseconds)
        {
            if (!_performingResizeOrMoveBar)
            {
                NotifyStartChange();
            }
            _performingResizeOrMoveBar = true;

            if (snappedDeltaTimeMilliseconds < 0)
            {
                // Example: starts at 300 and 1200 with a request of -500 give a limit of -300, so
                // both bars move by -300 ms.
                var minTime = -_currentSelected.Min(cs => cs.InitialTimeMilliseconds);
                snappedDeltaTimeMilliseconds = snappedDeltaTimeMilliseconds < minTime ? minTime : snappedDeltaTimeMilliseconds;
            }
            else
            {
                var maxTime = MaxTimeInSeconds * 1000 - _currentSelected.Max(cs => cs.InitialTimeMilliseconds + cs.DurationMilliseconds);
                snappedDeltaTimeMilliseconds = snappedDeltaTimeMilliseconds > maxTime ? maxTime : snappedDeltaTimeMilliseconds;
            }

            var move = snappedDeltaTimeMilliseconds != 0;
            if (!move)
                return false;

            // Tracks the leading bar in the direction of travel (smallest left when moving left,
            // largest right edge when moving right) so the moved group stays visible.
            double maxTimeMs = snappedDeltaTimeMilliseconds < 0 ? double.MaxValue : double.MinValue;
            TimelineActionBar firstTimelineActionBar = null;

            foreach (var bar in _currentSelected)
            {
                bar.Move(snappedDeltaTimeMilliseconds);
                if (snappedDeltaTimeMilliseconds < 0)
                {
                    var csLeft = bar.LeftPosition;
                    if (csLeft < maxTimeMs)
                    {
                        maxTimeMs = csLeft;
                        firstTimelineActionBar = bar;
                    }
                }
                else
                {
                    var csLeft = bar.LeftPosition + bar.ActualWidth;
                    if (csLeft > maxTimeMs)
                    {
                        maxTimeMs = csLeft;
                        firstTimelineActionBar = bar;
                    }
                }
            }

            ScrollIntoView(firstTimelineActionBar);
            return true;
        }

        public void CloseContextMenu()
        {
            if (_contextualMenu != null)
            {
                _contextualMenu.IsOpen = false;
            }
        }

        public void UnselectAction(TimelineActionBar timelineActionBar)
        {
            RemoveFromSelectionAndUpdateVisualState(timelineActionBar);
        }

        /// <summary>
        /// Flags the selection as made by the user first, so the row selection that follows does
        /// not add every other action in that row.
        /// </summary>
        public void SimulateSelectAction(TimelineActionBar actionBar)
        {
            _actionBarSelectedByUser = true;
            SelectAction(actionBar);
        }

        /// <summary>
        /// Disabled bars are ignored. Duplicates are not added. If any selected bar cannot be
        /// resized, all are marked not resizable so the group resizes together or not at all.
        /// Finally the bar's row is added to the list box selection as a non-user change, which
        /// needs the template to be applied.
        /// </summary>
        public void SelectAction(TimelineActionBar actionBar)
        {
            if (!actionBar.IsEnabled)
            {
                return;
            }

            actionBar.IsSelected = true;
            if (!_currentSelected.Contains(actionBar))
            {
                _currentSelected.Add(actionBar);
            }
            if (!SelectedActions.Contains(actionBar))
            {
                SelectedActions.Add(actionBar);
            }

            var allCanBeResized = _currentSelected.All(bar => bar.CanBeResized);
            if (!allCanBeResized)
            {
                foreach (var selectedBar in _currentSelected)
                {
                    selectedBar.MarkAsNotResizable();
                }
            }

            if (!_controlsListBox.SelectedItems.Contains(actionBar.TimelineControlBar))
            {
                _selectionChangedByTheUser = false;
                _controlsListBox.SelectedItems.Add(actionBar.TimelineControlBar);
            }
        }

        #endregion

        #region Internal

        /// <summary>
        /// Converts a pixel delta to milliseconds and rounds to the snap grid. With 100 px/s and a
        /// 50 ms grid, 37 px gives 370 ms, remainder 20, result 350; 38 px gives 380, remainder 30,
        /// and 60 &gt; 50 raises it to 400. For negative deltas the remainder is negative, so the
        /// result is only truncated toward zero: -130 ms gives -100.
        /// </summary>
        internal static int Snap(int deltaPixels, int pixelsPerSecond, int snapMilliseconds)
        {
            int milliseconds = deltaPixels * 1000 / pixelsPerSecond;
            int remainder = milliseconds % snapMilliseconds;
            milliseconds -= remainder;
            if (remainder * 2 > snapMilliseconds)
            {
                milliseconds += snapMilliseconds;
            }
            return milliseconds;
        }

        /// <summary>
        /// Recomputes the latest animation end over all rows from scratch, 0 when there are none.
        /// </summary>
        internal void UpdateEndTime()
        {
            MaxAnimationMillisecondsEnd = ControlBars.Count == 0 ?
                0 : ControlBars.Max(b => b.MaxAnimationMillisecondsEnd);
            HasAnimationsDefined = MaxAnimationMillisecondsEnd > 0;
        }

        /// <summary>
        /// Removes the data of every selected action from its row's Actions, drops rows that become
        /// empty, raises SelectedActionsRemoved with the removed data and then clears the
        /// selection. The copy keeps the removed set stable for the event.
        /// </summary>
        internal void RemoveSelectedTimelineActions()
        {
            if (_currentSelected.Count == 0)
            {
                return;
            }
            var bars = _currentSelected.ToList();
            foreach (var bar in bars)
            {
                bar.TimelineControlBar.Actions.Remove(bar.DataContext);
            }

            RemoveEmptyControls();
            if (SelectedActionsRemoved != null)
            {
                SelectedActionsRemoved(this, new SelectedActionsRemovedEventArgs { RemovedActions = bars.Select(s => s.DataContext) });
            }
            ClearSelection();
        }

        /// <summary>
        /// Removing the data item raises the collection handler at once; the list box cleanup runs
        /// later on the dispatcher with the selection handler detached, so dropping the row from
        /// the items does not run selection logic.
        /// </summary>
        internal void RemoveControl(TimelineControlBar timelineControlBar)
        {
            Controls.Remove(timelineControlBar.DataContext);
            Dispatcher.BeginInvoke(new Action(() =>
            {
                _controlsListBox.SelectionChanged -= OnControlsListBoxSelectionChanged;
                _controlsListBox.Items.Remove(timelineControlBar);
                UnbindControlBar(timelineControlBar);
                _controlsListBox.SelectionChanged += OnControlsListBoxSelectionChanged;
            }));
        }

        internal void NotifyActionsChanged(IList<TimelineActionBar> added, IList<TimelineActionBar> removed)
        {
            if (ActionsChanged != null)
            {
                ActionsChanged(this, new ActionsChangedEventArgs(added, removed));
            }
        }
        
        /// <summary>
        /// Paired with NotifyStartChange; together they bracket a user edit for ChangeStarted and
        /// ChangeEnded subscribers.
        /// </summary>
        internal void NotifyEndChange()
        {
            IsPerformingChange = false;
            if (ChangeEnded != null)
            {
                ChangeEnded(this, EventArgs.Empty);
            }
        }

        internal void NotifyStartChange()
        {
            IsPerformingChange = true;
            if (ChangeStarted != null)
            {
                ChangeStarted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Ends a drag started by MoveUpTo or ResizeUpTo; does nothing when no drag is in progress,
        /// so repeated calls raise ChangeEnded once.
        /// </summary>
        internal void RaiseEndChange()
        {
            if (_performingResizeOrMoveBar)
            {
                NotifyEndChange();
                _performingResizeOrMoveBar = false;
            }
        }

        internal void ScrollIntoView(TimelineControlBar controlBar)
        {
            _verticalScrollViewer.ScrollIntoView(controlBar);
        }

        /// <summary>
        /// Scrolls the row vertically, then adjusts the horizontal shift. A bar at or left of the
        /// canvas origin is aligned to the left edge; a bar past the right edge is aligned to the
        /// right edge. Example: canvas 600, bar width 100, LeftPosition 900 gives left 500 and
        /// shift 500 - 900 = -400, and the scroll bar value becomes 400.
        /// </summary>
        internal void ScrollIntoView(TimelineActionBar bar)
        {
            _verticalScrollViewer.ScrollIntoView(bar);

            if (Canvas.GetLeft(bar) <= 0)
            {
                BarsLeftShift = -bar.LeftPosition;
                if (_horizontalScrollBar != null)
                {
                    _horizontalScrollBar.Value = -BarsLeftShift;
                }
            }
            else
            {
                var barCanvasWidth = GetBarCanvasWidth();
                if (Canvas.GetLeft(bar) + bar.ActualWidth > barCanvasWidth)
                {
                    var left = (int)(barCanvasWidth - bar.ActualWidth); 
                    BarsLeftShift = left - bar.LeftPosition;
                    if (_horizontalScrollBar != null)
                    {
                        _horizontalScrollBar.Value = -BarsLeftShift;
                    }
                }
            }
        }

        /// <summary>
        /// Safe to call when no timer runs; clearing the field lets MoveResizeUpToAndScroll start a
        /// new timer.
        /// </summary>
        internal void StopTimer()
        {
            if (_moveResizeScrollTimer == null)
                return;
            _moveResizeScrollTimer.Stop();
            _moveResizeScrollTimer = null;
        }

        /// <summary>
        /// Fits every selected action exactly to the edited interval: it moves the start to
        /// EditedIntervalStart, then resizes so duration = End - Start. Example: interval 1000 to
        /// 3000 and an action at 500 lasting 800 gives Move(500) and Resize(1200).
        /// </summary>
        internal void ResizeSelectionToInterval()
        {
            if (EditedIntervalStart == EditedIntervalEnd || EditedIntervalEnd == int.MaxValue)
            {
                return;
            }

            NotifyStartChange();
            foreach (var action in _currentSelected)
            {
                action.Move(EditedIntervalStart - action.InitialTimeMilliseconds);
                action.Resize(EditedIntervalEnd - EditedIntervalStart - action.DurationMilliseconds);
            }
            NotifyEndChange();
        }

        #endregion

        #region Events

        public event EventHandler<ActionsChangedEventArgs> ActionsChanged;

        public event EventHandler<SelectedControlsChangedEventArgs> SelectedControlsChanged;

        public event EventHandler<SelectedActionsRemovedEventArgs> SelectedActionsRemoved;

        public event EventHandler<EventArgs> ChangeStarted;

        public event EventHandler<EventArgs> ChangeEnded;

        public event EventHandler<EventArgs> OpeningContextMenu;

        public event EventHandler<MarkerSelectedEventArgs> MarkerSelected;
        #endregion

        #region Properties

        public int PixelsPerSecond
        {
            get { return (int)GetValue(PixelsPerSecondProperty); } 
            private set { SetValue(PixelsPerSecondProperty, value); }  
        }

        public int BarsLeftShift
        {
            get { return (int)GetValue(BarsLeftShiftProperty); }
            set { SetValue(BarsLeftShiftProperty, value); }
        }

        public FrameworkElement ContextMenu
        {
            get { return (FrameworkElement)GetValue(ContextMenuProperty); }
            set { SetValue(ContextMenuProperty, value); }
        }

        #endregion

        #region PrivateStatic

        /// <summary>
        /// Shared callback for PixelsPerSecond, MaxAnimationMillisecondsEnd and, through
        /// BarsLeftShiftChanged, BarsLeftShift.
        /// </summary>
        private static void OnDurationPropertiesChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var timeline = (Timeline)obj;
            timeline.UpdateUsedPixels();
        }

        private static void MillisecondsChanged(DependencyObject t, DependencyPropertyChangedEventArgs e)
        {
            var timeline = (Timeline)t;
            timeline.UpdateMilliseconds();
        }

        /// <summary>
        /// Unhooks the old collection; InitControls hooks the new one and rebuilds all rows from
        /// it.
        /// </summary>
        private static void ControlsChanged(DependencyObject timeline, DependencyPropertyChangedEventArgs e)
        {
            var castTimeline = (Timeline)timeline;
            var oldCollection = (ObservableCollection<object>)e.OldValue;
            if (oldCollection != null)
            {
                oldCollection.CollectionChanged -= castTimeline.OnControlsCollectionChanged;
            }
            castTimeline.InitControls();
        }

        private static void BarsLeftShiftChanged(DependencyObject timeline, DependencyPropertyChangedEventArgs e)
        {
            var castTimeline = (Timeline)timeline;
            castTimeline.UpdateScrollShift();
            OnDurationPropertiesChanged(timeline, e);
        }

        private static void OnShowTimeRuleChanged(DependencyObject timeline, DependencyPropertyChangedEventArgs e)
        {
            var castTimeline = (Timeline)timeline;
            castTimeline.UpdateTimeRulerVisibility();
        }

        private static void OnEnableAnimationEditingChanged(DependencyObject timeline, DependencyPropertyChangedEventArgs e)
        {
            var castTimeline = (Timeline)timeline;
            castTimeline.UpdateEnableAnimationEditing();
        }

        /// <summary>
        /// Moves the SizeChanged subscription from the old menu content to the new one so the popup
        /// is clamped again whenever the menu is resized.
        /// </summary>
        private static void OnContextMenuChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var castTimeline = (Timeline)sender;

            var oldValue = e.OldValue as FrameworkElement;
            if (oldValue != null)
            {
                oldValue.SizeChanged -= castTimeline.ContextualMenuSizeChanged;
            }

            var newValue = e.NewValue as FrameworkElement;
            if (newValue != null)
            {
                newValue.SizeChanged += castTimeline.ContextualMenuSizeChanged;
            }
        }
        #endregion

        #region PrivateMethods

        /// <summary>
        /// Either Control or the Windows key counts as the toggle-selection modifier.
        /// </summary>
        private static bool ControlPressed()
        {
            return (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control ||
                   (Keyboard.Modifiers & ModifierKeys.Windows) == ModifierKeys.Windows;
        }

        private static bool ShiftPressed()
        {
            return (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
        }

        /// <summary>
        /// Example: 200 px/s and an end of 4250 ms give 200 * 4250 / 1000 = 850 pixels.
        /// </summary>
        private void UpdateUsedPixels()
        {
            UsedPixels = PixelsPerSecond * MaxAnimationMillisecondsEnd / 1000;
            HasAnimationsDefined = MaxAnimationMillisecondsEnd > 0;
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            UpdatePixelsPerSecond();
        }

        /// <summary>
        /// Does nothing while there are no rows. It reloads the cached widest width, rescales
        /// pixels per second for the new span, and refreshes the scroll state.
        /// </summary>
        private void UpdateMilliseconds()
        {
            if (!ControlBars.Any()) return;
            _barsMaxWidth = _maxScrollWidthControlBar != null ?
                _maxScrollWidthControlBar.BarScrollableWidth : 0;
            UpdatePixelsPerSecond();
            UpdateHorizontalScrollbarProperties();
        }

        /// <summary>
        /// Uses the ruler width if there is a ruler, else the control width. Example: an 850 px
        /// ruler and the default 4250 ms span give (850 / 4250) * 1000 = 200 px/s.
        /// </summary>
        private void UpdatePixelsPerSecond()
        {
            var renderedTimeRulerWidth = TimeRuler != null ? TimeRuler.ActualWidth : ActualWidth;
            PixelsPerSecond = (int)((renderedTimeRulerWidth / Milliseconds) * 1000);
        }

        /// <summary>
        /// Iterates a snapshot because each Controls.Remove raises the collection handler, which
        /// removes the row from the list box.
        /// </summary>
        private void RemoveEmptyControls()
        {
            var controlBars = ControlBars.ToList();
            foreach (var controlBar in controlBars)
            {
                if (controlBar.Actions.Count == 0)
                {
                    Controls.Remove(controlBar.DataContext);
                }
            }
        }

        #endregion

        #region TimelineActionBar ScrollTimer

        /// <summary>
        /// Turns one ScrollPixels step into a snapped millisecond delta and carries the remainder.
        /// At 200 px/s with a 50 ms grid, each step is 15 ms: ticks yield 0, 0, 0 (carry 15, 30,
        /// 45), then 60 snaps to 50 with 10 carried. Casting to int truncates toward zero, so
        /// leftward steps carry negative fractions the same way.
        /// </summary>
        private int GetScrollMoveResizeDelta(bool moveLeft)
        {
            var delta = moveLeft ? -ScrollPixels : ScrollPixels;
            var ms = (double)delta / PixelsPerSecond * 1000 + _unmovedMilliseconds;
            var snappedMilliseconds = (int)(ms / SnapMilliseconds) * SnapMilliseconds;
            _unmovedMilliseconds = ms - snappedMilliseconds;

            return snappedMilliseconds;
        }

        /// <summary>
        /// Repeats the stored move or resize on every tick until StopTimer is called.
        /// </summary>
        private void MoveResizeScrollTimerTick(object sender, EventArgs e)
        {
            _moveResizeOperation(GetScrollMoveResizeDelta(_scrollMoveLeft));
        }

        #endregion
        
        #region ControlsList

        /// <summary>
        /// Unbinds every row before clearing so no handlers stay attached. It resets the caches
        /// tied to the old rows, then rebuilds the rows from Controls when both the list box and
        /// the collection exist.
        /// </summary>
        private void ResetControls()
        {
            if (_controlsListBox != null)
            {
                foreach (var child in _controlsListBox.Items.OfType<TimelineControlBar>())
                {
                    UnbindControlBar(child);
                }

                _controlsListBox.Items.Clear();
            }
            
            _maxScrollWidthControlBar = null;
            _lastSelectedForShift = null;
            ActionsUsedPixels = 0;
            UpdateEmptyTimelineText();
            if (_controlsListBox != null && Controls != null)
                AddControls(Controls);
        }

        /// <summary>
        /// Each data item gets a new row that shares the timeline's bar styles and uses the item as
        /// DataContext; RemoveControls later finds rows by that reference. ActionsUsedPixels only
        /// grows here.
        /// </summary>
        private void AddControls(IList controlsToAdd)
        {
            foreach (var control in controlsToAdd)
            {
                var controlBar = new TimelineControlBar
                                     {
                                         Timeline = this,
                                         TimelineBarStyle = TimelineBarStyle,
                                         Style = TimelineControlBarStyle,
                                         DataContext = control
                                     };
                _controlsListBox.Items.Add(controlBar);
                BindControlBar(controlBar);

                if (controlBar.ActionsUsedPixels > ActionsUsedPixels)
                {
                    ActionsUsedPixels = controlBar.ActionsUsedPixels;
                }
            }
        }

        /// <summary>
        /// Rows are matched by reference equality on DataContext. The maximum is recomputed only
        /// when a removed row held the current maximum, since other removals cannot lower it.
        /// </summary>
        private void RemoveControls(IList controlsToRemove)
        {
            var updateActionsUsedPixels = false;
            foreach (var item in controlsToRemove)
            {
                var controlBar = _controlsListBox.Items.OfType<TimelineControlBar>().FirstOrDefault(b => b.DataContext == item);
                if (controlBar != null)
                {
                    _controlsListBox.Items.Remove(controlBar);
                    UnbindControlBar(controlBar);
                    if (controlBar.ActionsUsedPixels == ActionsUsedPixels)
                    {
                        updateActionsUsedPixels = true;
                    }
                }
            }

            //only update it if that control has the max actions pixels length.
            if (updateActionsUsedPixels)
            {
                UpdateActionsUsedPixels();
            }
        }

        private void BindControlBar(TimelineControlBar controlBar)
        {
            controlBar.BarMouseLeftButtonDown += BarMouseLeftButtonDown;
            controlBar.BarMouseLeftButtonUp += BarMouseLeftButtonUp;
            controlBar.BarMouseRightButtonDown += BarMouseRightButtonDown;
            controlBar.BarMouseRightButtonUp += BarMouseRightButtonUp;
            controlBar.BarScrollableWidthChanged += ControlBarBarScrollableWidthChanged;
            controlBar.MaxAnimationMillisecondsEndChanged += OnControlBarMaxAnimationMillisecondsEndChanged;
            controlBar.ActionsSizeChanged += OnControlBarActionsSizeChanged;
        }

        /// <summary>
        /// Mirror of BindControlBar; clearing the Actions value also detaches the row from its
        /// action data.
        /// </summary>
        private void UnbindControlBar(TimelineControlBar controlBar)
        {
            controlBar.BarMouseLeftButtonDown -= BarMouseLeftButtonDown;
            controlBar.BarMouseLeftButtonUp -= BarMouseLeftButtonUp;
            controlBar.BarMouseRightButtonDown -= BarMouseRightButtonDown;
            controlBar.BarMouseRightButtonUp -= BarMouseRightButtonUp;
            controlBar.BarScrollableWidthChanged -= ControlBarBarScrollableWidthChanged;
            controlBar.MaxAnimationMillisecondsEndChanged -= OnControlBarMaxAnimationMillisecondsEndChanged;
            controlBar.ActionsSizeChanged -= OnControlBarActionsSizeChanged;
            controlBar.ClearValue(TimelineControlBar.ActionsProperty);
        }

        /// <summary>
        /// Only Reset, Remove and Add change the rows; every action then refreshes the
        /// empty-timeline text and the end time.
        /// </summary>
        private void LoadControls(NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                ResetControls();
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                RemoveControls(e.OldItems);
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                AddControls(e.NewItems);
            }

            UpdateEmptyTimelineText();
            UpdateEndTime();
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Maintainability, ok for view layer.")]
        private void UpdateEmptyTimelineText()
        {
            if (_emptyTimelineText != null)
            {
                // The empty text shows when there is no list box or it has no rows.
                _emptyTimelineText.Visibility = _controlsListBox == null || _controlsListBox.Items.Count == 0 ?
                    Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void UpdateActionsUsedPixels()
        {
            ActionsUsedPixels = ControlBars.Count == 0 ?
                0 : ControlBars.Max(b => b.ActionsUsedPixels);
        }

        /// <summary>
        /// Growth is taken directly; a shrink needs a full rescan because the shrinking row may
        /// have held the maximum. Example: max 500 and a row shrinking to 300 rescans, while a row
        /// growing to 600 sets 600.
        /// </summary>
        private void OnControlBarActionsSizeChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var newValue = (int)e.NewValue;
            if (newValue > ActionsUsedPixels)
            {
                ActionsUsedPixels = newValue;
            }
            else if (newValue < ActionsUsedPixels)
            {
                UpdateActionsUsedPixels();
            }
        }

        /// <summary>
        /// A larger new end is taken directly; otherwise the maximum is rescanned over all rows.
        /// With no rows, both values are reset.
        /// </summary>
        private void OnControlBarMaxAnimationMillisecondsEndChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            if (ControlBars == null || ControlBars.Count == 0)
            {
                HasAnimationsDefined = false;
                MaxAnimationMillisecondsEnd = 0;
                return;
            }

            HasAnimationsDefined = e.NewValue > 0 ||
                ControlBars.Any(b => b.HasAnimationsDefined);
            MaxAnimationMillisecondsEnd = e.NewValue > MaxAnimationMillisecondsEnd ?
                e.NewValue : ControlBars.Max(b => b.MaxAnimationMillisecondsEnd);
        }

        #endregion

        #region ControlsListBox

        private void ResolutionSliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (ControlBars.Any())
            {
                UpdateHorizontalScrollbarProperties();
            }
        }

        /// <summary>
        /// The scroll bar value is a positive offset; the shift is its negation truncated to int,
        /// so 250.7 becomes -250.
        /// </summary>
        private void HorizontalScrollBarValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            BarsLeftShift = (int)(-e.NewValue);
        }

        /// <summary>
        /// Updates the cached widest row when this row outgrows it;
        /// UpdateHorizontalScrollbarProperties then rescans all rows anyway.
        /// </summary>
        private void ControlBarBarScrollableWidthChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (_barsMaxWidth < e.NewValue)
            {
                var controlBar = (TimelineControlBar)sender;
                _barsMaxWidth = controlBar.BarScrollableWidth;
                _maxScrollWidthControlBar = controlBar;
            }
            UpdateHorizontalScrollbarProperties();
        }

        /// <summary>
        /// When the horizontal scroll bar is collapsed, the scroll position and bar shift return to
        /// zero so no bars stay shifted out of view.
        /// </summary>
        private void UpdateHorizontalScrollbarProperties()
        {
            UpdateBarsMaxWidth();
            if (_horizontalScrollBar != null && _horizontalScrollBar.Visibility == Visibility.Collapsed)
            {
                _horizontalScrollBar.Value = _horizontalScrollBar.Minimum;
                BarsLeftShift = 0;
            }
        }

        /// <summary>
        /// Uses the first row's canvas width for all rows, and 0 when there are none.
        /// </summary>
        private double GetBarCanvasWidth()
        {
            if (ControlBars.Count == 0)
            {
                return 0;
            }

            return ControlBars.First().BarCanvasWidth;
        }

        /// <summary>
        /// Needs the list box from the template; each row applies the current setting itself.
        /// </summary>
        private void UpdateEnableAnimationEditing()
        {
            foreach (var controlBar in _controlsListBox.Items.OfType<TimelineControlBar>())
            {
                controlBar.UpdateEnableAnimationEditing();
            }
        }

        /// <summary>
        /// The resolution slider is shown and hidden together with the ruler.
        /// </summary>
        private void UpdateTimeRulerVisibility()
        {
            if (TimeRuler != null)
            {
                TimeRuler.Visibility = ShowTimeRuler ? Visibility.Visible : Visibility.Collapsed;
            }
            if (_resolutionSlider != null)
            {
                _resolutionSlider.Visibility = ShowTimeRuler ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void UpdateScrollShift()
        {
            foreach (var bar in ControlBars)
            {
                bar.UpdateBarLeft();
            }
        }

        #endregion

        #region Selection

        private void TimelineMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ClearSelection();
        }

        /// <summary>
        /// Always clears IsSelected, but only a bar that was in the selection leaves
        /// SelectedActions and has its resizability recomputed. If every remaining bar reports
        /// CanBeResized, each remaining bar recomputes its own flag as well. Returns whether the
        /// bar was selected.
        /// </summary>
        private bool RemoveFromSelectionAndUpdateVisualState(TimelineActionBar timelineActionBar)
        {
            timelineActionBar.IsSelected = false;

            if (_currentSelected.Remove(timelineActionBar))
            {
                SelectedActions.Remove(timelineActionBar);
                timelineActionBar.UpdateCanBeResized();
                var rest = _currentSelected.All(bar => bar.CanBeResized);
                if (rest)
                {
                    foreach (var selectedBar in _currentSelected)
                    {
                        selectedBar.UpdateCanBeResized();
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Requires both the popup and menu content. A popup that is already open is closed and
        /// reopened at the pointer, offset by PopupHorizontalOffset, then clamped vertically.
        /// OpeningContextMenu is raised just before it opens.
        /// </summary>
        private void OpenContextualMenu(MouseEventArgs args)
        {
            if (_contextualMenu == null)
                return;

            var frameworkElement = ContextMenu;
            if (frameworkElement == null)
                return;

            if (_contextualMenu.IsOpen)
            {
                _contextualMenu.IsOpen = false;
            }
            Point pos = args.GetPosition(this);
            _contextualMenu.HorizontalOffset = pos.X + PopupHorizontalOffset;
            _contextualMenu.VerticalOffset = pos.Y;
            _contextualMenuDismissibleContent.Content = frameworkElement;

            AdjustPosition();

            if (OpeningContextMenu != null)
            {
                OpeningContextMenu(this, EventArgs.Empty);
            }

            _contextualMenu.IsOpen = true;
        }

        /// <summary>
        /// A left click inside the timeline's bounds (edges excluded) leaves the menu open so bar
        /// clicks can proceed; any other dismissal closes it.
        /// </summary>
        private void OnContextMenuDismissed(object sender, DismissEventArgs e)
        {
            if (e.DismissAction == DismissAction.DocumentMouseLeftDown)
            {
                var innerArgs = (MouseEventArgs)e.InnerEventArgs;
                Point pos = innerArgs.GetPosition(this);
                if (pos.X > 0 && pos.Y > 0 && pos.X < ActualWidth && pos.Y < ActualHeight)
                {
                    return;
                }
            }

            _contextualMenu.IsOpen = false;
        }

        private void ContextualMenuSizeChanged(object sender, SizeChangedEventArgs e)
        {
            AdjustPosition();
        }

        /// <summary>
        /// Moves the popup up when the menu would extend past the bottom. Example: height 300,
        /// offset 250 and menu height 120 give 50 &lt; 120, so the offset becomes 180.
        /// </summary>
        private void AdjustPosition()
        {
            var contextMenu = ContextMenu;
            if (contextMenu == null) return;

            if (ActualHeight - _contextualMenu.VerticalOffset < contextMenu.ActualHeight)
            {
                _contextualMenu.VerticalOffset = ActualHeight - contextMenu.ActualHeight;
            }
        }
        #endregion

        #region Interaction with controls container

        /// <summary>
        /// Removing the handler before adding it keeps a single subscription when InitControls runs
        /// more than once for the same collection.
        /// </summary>
        private void InitControls()
        {
            if (Controls != null)
            {
                Controls.CollectionChanged -= OnControlsCollectionChanged;
                Controls.CollectionChanged += OnControlsCollectionChanged;
            }
            
            ResetControls();
            HasAnimationsDefined = ControlBars.Any(b => b.HasAnimationsDefined);
            UpdateHorizontalScrollbarProperties();
        }

        private void OnControlsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            LoadControls(e);
            UpdateBarsMaxWidth();
        }

        /// <summary>
        /// Added rows get name editing and join SelectedControls. Unless the row was chosen through
        /// an action or canvas click, all of its actions are selected too. Removed rows lose name
        /// editing. Actions whose row is no longer selected are dropped. Focus is taken only for
        /// user-made changes, and the flag is then reset for the next change.
        /// </summary>
        private void OnControlsListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (TimelineControlBar controlBlock in e.AddedItems)
            {
                controlBlock.ControlNameViewModel.EditEnabled = true;
                SelectedControls.Add(controlBlock);
                if (!_actionBarSelectedByUser &&
                    !ControlBarCanvasSelectedByUser && 
                    controlBlock.ActionBars != null)
                {
                    foreach (var actionBar in controlBlock.ActionBars)
                    {
                        SelectAction(actionBar);
                    }
                }
                _actionBarSelectedByUser = false;
                ControlBarCanvasSelectedByUser = false;
            }
            
            foreach (TimelineControlBar controlBlock in e.RemovedItems)
            {
                SelectedControls.Remove(controlBlock);
                controlBlock.ControlNameViewModel.EditEnabled = false;
            }

            if (SelectedControlsChanged != null)
            {
                SelectedControlsChanged(this, new SelectedControlsChangedEventArgs(e.RemovedItems, e.AddedItems) { SelectionChangedByUser = _selectionChangedByTheUser });
            }

            var actionsWithoutControl = SelectedActions.Where(ac => !_controlsListBox.SelectedItems.Contains(ac.TimelineControlBar)).ToList();
            foreach (var timelineActionBar in actionsWithoutControl)
            {
                UnselectAction(timelineActionBar);
            }

            if (_selectionChangedByTheUser)
            {
                Focus();
            }
            _selectionChangedByTheUser = true;
        }

        #endregion

        #region Interaction with control bars

        /// <summary>
        /// Applies the same selection rules as a left press, except Ctrl does not toggle and Shift
        /// does not extend a range, then opens the contextual menu; the event is marked handled.
        /// </summary>
        private void BarMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var actionBarSender = (TimelineActionBar)sender;
            BarMouseButtonDown(actionBarSender, false);
            e.Handled = true;
            OpenContextualMenu(e);
        }

        private void BarMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void BarMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TimelineActionBar actionBarSender = (TimelineActionBar)sender;
            BarMouseButtonDown(actionBarSender, true);
        }

        /// <summary>
        /// A plain press on an unselected bar clears the selection, while a plain press on a
        /// selected bar keeps it so the whole group can be dragged. Ctrl+left on a selected bar
        /// toggles it off. Shift+left with an enabled anchor selects a range. Otherwise the bar is
        /// selected and becomes the new anchor.
        /// </summary>
        private void BarMouseButtonDown(TimelineActionBar bar, bool leftButton)
        {
            bool controlPressed = ControlPressed();
            bool shiftPressed = ShiftPressed();
            if (!shiftPressed)
            {
                _lastSelectedForShift = null;
            }

            if (!(controlPressed || shiftPressed || bar.IsSelected))
            {
                ClearSelection();
            }

            if (controlPressed && bar.IsSelected && leftButton)
            {
                UnselectAction(bar);
                _actionBarSelectedByUser = false;
            }
            else if (shiftPressed && _lastSelectedForShift != null && leftButton && _lastSelectedForShift.IsEnabled)
            {
                // Range selection uses each bar's flattened index across rows and keeps the
                // anchor, so further Shift clicks extend from the same bar. Example: rows of 2 and
                // 3 actions, with the anchor at index 1 and the click at index 4, select indices 1
                // to 4.
                ClearSelection();
                var index1 = GetActionBarIndex(_lastSelectedForShift);
                var index2 = GetActionBarIndex(bar);
                for (int i = Math.Min(index1, index2); i <= Math.Max(index1, index2); i++)
                {
                    TimelineActionBar timelineActionBar = GetActionBarAt(i);
                    if (timelineActionBar != null)
                    {
                        SelectAction(timelineActionBar);
                    }
                }
            }
            else
            {
                _actionBarSelectedByUser = true;
                SelectAction(bar);
                _lastSelectedForShift = bar;
            }

            Focus();
        }

        /// <summary>
        /// Counts action bars row by row in list order; returns -1 when the bar is not found.
        /// </summary>
        private int GetActionBarIndex(TimelineActionBar actionBar)
        {
            int index = 0;
            foreach (var controlBlock in ControlBars) 
            {
                foreach (var actionBlock in controlBlock.ActionBars)
                {
                    if (actionBlock == actionBar)
                    {
                        return index;
                    }
                    index++;
                }
            }
            return -1;
        }

        /// <summary>
        /// Inverse of GetActionBarIndex; returns null for an index outside the range, including -1.
        /// </summary>
        private TimelineActionBar GetActionBarAt(int index)
        {
            int count = 0;
            foreach (var controlBlock in ControlBars)
            {
                foreach (var actionBlock in controlBlock.ActionBars)
                {
                    if (count == index)
                    {
                        return actionBlock;
                    }
                    count++;
                }
            }
            return null;
        }

        /// <summary>
        /// A plain release without a drag narrows the selection to the released bar, because a
        /// press on a selected bar kept the group. The release then ends any drag. If the edited
        /// row was the widest, the scroll width is recomputed.
        /// </summary>
        private void BarMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            bool controlPressed = ControlPressed();
            bool shiftPressed = ShiftPressed();
            if (_currentSelected != null && !controlPressed && !shiftPressed && !_performingResizeOrMoveBar)
            {
                var couldUnselect = _currentSelected.Where(it => it != sender).ToList();
                foreach (var timelineActionBar in couldUnselect)
                {
                    timelineActionBar.IsSelected = false;
                    UnselectAction(timelineActionBar);
                }
            }

            RaiseEndChange();
            Focus();
            e.Handled = true;

            var editedActionBar = (TimelineActionBar)sender;
            if (_maxScrollWidthControlBar == editedActionBar.TimelineControlBar)
            {
                UpdateBarsMaxWidth();
                UpdateHorizontalScrollbarProperties();
            }
        }

        /// <summary>
        /// Full rescan of the rows; on equal widths the first row found stays cached.
        /// </summary>
        private void UpdateBarsMaxWidth()
        {
            _barsMaxWidth = 0;
            _maxScrollWidthControlBar = null;
            foreach (var controlBar in ControlBars)
            {
                if (controlBar.BarScrollableWidth > _barsMaxWidth)
                {
                    _barsMaxWidth = controlBar.BarScrollableWidth;
                    _maxScrollWidthControlBar = controlBar;
                }
            }
        }

        #endregion

        #region TimeRuler

        private void OnTimeRulerMarkerSelected(object sender, MarkerSelectedEventArgs e)
        {
            NotifyMarkerSelected(e);
        }
        
        /// <summary>
        /// Re-raises the ruler's marker selection with the timeline as sender.
        /// </summary>
        private void NotifyMarkerSelected(MarkerSelectedEventArgs e)
        {
            if (MarkerSelected != null)
            {
                MarkerSelected(this, e);
            }
        }
        #endregion
    }
}
