/*
 * Extends the XamGrid so that grid-level appearance values (cell border thickness, body and header
 * colors and fonts) are pushed onto every header and body cell control, both when a cell is first
 * created and whenever a value later changes. A static table maps each grid property to a cell
 * property and says whether it applies to header cells, body cells or both. Setting the attached
 * CellCreated flag on a cell does the first copy and records the cell in a weak-reference list,
 * and one hidden Listener per table entry binds to the grid property and replays each change
 * across the recorded cells. Load and unload handlers toggle visibility, refresh render bindings
 * after a reload and complete or cancel a task that callers can await for the next load. A small
 * extension runs an action on the visual built for a rendered model once asynchronous rendering
 * finishes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes;

namespace Infragistics.Prototypes.Controls.Views.Bindings
{
	public static class RenderToViewModelExtensions
	{
		/// <summary>
		/// Asks the render context to build the element for the model and returns at once without
		/// waiting; when the task finishes, the continuation runs the action on the result.
		/// ExecuteSynchronously lets the continuation run, where possible, on the thread that
		/// completes the render task.
		/// </summary>
		public static void OnUi<TModel, TVisual>(this IRenderToViewModel<TModel, TVisual> rendered, Action<TVisual> action)
			where TModel : DataObject
			where TVisual : UIElement
		{
			var renderContext = rendered.RenderContext;
			var model = rendered.Model;

			renderContext
				.ToUIElementAsync(model)
				.ContinueWith(
					task =>
					{
						// A result of a different element type makes this cast throw, while a null
						// result only skips the action.
						var visual = (TVisual) task.Result;
						if (visual != null)
						{
							action(visual);
						}
					},
					TaskContinuationOptions.ExecuteSynchronously);
		}

	}

    public class CustomXamGrid : XamGrid, IDeferredRenderingElement, IRenderAware
    {
        public CustomXamGrid()
        {
            // Items is assigned to ItemsSource only here, so assigning a new collection to Items
            // later does not rebind the grid; callers should change the contents of the existing
            // collection instead.
            this.Items = new ObservableCollection<object>();
            this.ItemsSource = this.Items;

            this.Loaded += this.OnLoaded;
            this.Unloaded += this.OnUnloaded;

            // hide until its loaded
            this.Visibility = Visibility.Collapsed;

            // This header style lasts only until FillerColumnStyles is set, because
            // OnFillerColumnStylesChanged then replaces HeaderStyle with a copy.
            this.FillerColumnSettings.HeaderStyle = new Style
                                                    {
                                                        TargetType = typeof (HeaderCellControl),
                                                        Setters =
                                                        {
                                                            new Setter(BackgroundProperty, Colors.Transparent),
                                                            new Setter(BackgroundProperty, Colors.Transparent),
                                                        }
                                                    };

            // Both cell lists must exist before the listeners are built below, since a listener's
            // binding can report a value and reach UpdateCells, which walks these lists.
            this._bodyCells = new LinkedList<WeakReference>();
            this._headerCells = new LinkedList<WeakReference>();
            this._wasUnloaded = false;

            // Paired with MarkAsAvailable in OnLoaded and another MarkAsWaitForRender in
            // OnUnloaded, so the grid counts as waiting for render whenever it is not loaded.
            ImageSourceExtensions.MarkAsWaitForRender(this);

            // Builds one Listener per table entry, thirteen in all, each bound by name to the
            // matching grid property; AlternateRowColor has no entry and so is never copied to
            // cells.
            _listeners=_CellBindings
                   .Values
                   .Select(e => new Listener(this,e.SourcePropertyName, e.SourceProperty))
                   .ToArray();

            // Every cell control the grid attaches is flagged as dirty by the handler below.
            this.CellControlAttached += OnCellControlAttachedHandler;
        }

        #region Public properties

        /// <summary>
        /// Attached to cell controls rather than to the grid; its change callback finds the owning
        /// grid and applies the current appearance values to the cell.
        /// </summary>
        public static readonly DependencyProperty CellCreatedProperty =
            DependencyProperty.RegisterAttached("CellCreated", typeof(bool), typeof(CustomXamGrid),
                                                new PropertyMetadata(false, OnCellCreatedChanged));

        public static readonly DependencyProperty CustomHeaderRowProperty =
            DependencyProperty.Register("CustomHeaderRow", typeof(RowData), typeof(CustomXamGrid),
                new PropertyMetadata(null));

        public static readonly DependencyProperty AlternateRowColorProperty =
            DependencyProperty.Register("AlternateRowColor", typeof(Brush), typeof(CustomXamGrid),
                                        new PropertyMetadata(null));

        public static readonly DependencyProperty CellBorderThicknessProperty =
            DependencyProperty.Register("CellBorderThickness", typeof (Thickness), typeof (CustomXamGrid),
                                        new PropertyMetadata(new Thickness()));

        public static readonly DependencyProperty HeaderForegroundProperty =
            DependencyProperty.Register("HeaderForeground", typeof (Brush), typeof (CustomXamGrid),
                                        new PropertyMetadata(null));

        public static readonly DependencyProperty HeaderFontSizeProperty =
            DependencyProperty.Register("HeaderFontSize", typeof (double), typeof (CustomXamGrid),
                                        new PropertyMetadata(0.0));

        public static readonly DependencyProperty HeaderFontFamilyProperty =
            DependencyProperty.Register("HeaderFontFamily", typeof (FontFamily), typeof (CustomXamGrid),
                                        new PropertyMetadata(null));

        public static readonly DependencyProperty HeaderFontStyleProperty =
            DependencyProperty.Register("HeaderFontStyle", typeof (FontStyle), typeof (CustomXamGrid),
                                        new PropertyMetadata(new FontStyle()));

        public static readonly DependencyProperty HeaderFontWeightProperty =
            DependencyProperty.Register("HeaderFontWeight", typeof (FontWeight), typeof (CustomXamGrid),
                                        new PropertyMetadata(new FontWeight()));

        public static readonly DependencyProperty HeaderBackgroundProperty =
            DependencyProperty.Register("HeaderBackground", typeof (Brush), typeof (CustomXamGrid),
                                        new PropertyMetadata(null));

        public static readonly DependencyProperty FillerColumnStylesProperty =
            DependencyProperty.Register("FillerColumnStyles", typeof(FillerColumnSettings), typeof(CustomXamGrid),
                                        new PropertyMetadata(null, OnFillerColumnStylesChanged));

        /// <summary>
        /// C# runs static field initializers in textual order, so this table must stay below the
        /// DependencyProperty fields it reads; moved above them it would see null properties, and
        /// ToDictionary throws on a null key. Keyed by the grid property, so each source property
        /// can appear only once.
        /// </summary>
        private static readonly Dictionary<DependencyProperty, CellBindingEntry> _CellBindings
            = new[]
            {
                new CellBindingEntry("CellBorderThickness", CellBorderThicknessProperty, Control.BorderThicknessProperty, applyOnHeader: true, applyOnBody: true),
                new CellBindingEntry("Background", BackgroundProperty, Control.BackgroundProperty, applyOnHeader: false, applyOnBody: true),
                new CellBindingEntry("Foreground", ForegroundProperty, Control.ForegroundProperty, applyOnHeader: false, applyOnBody: true),
                new CellBindingEntry("FontSize", FontSizeProperty, Control.FontSizeProperty, applyOnHeader: false, applyOnBody: true),
                new CellBindingEntry("FontStyle", FontStyleProperty, Control.FontStyleProperty, applyOnHeader: false, applyOnBody: true),
                new CellBindingEntry("FontWeight", FontWeightProperty, Control.FontWeightProperty, applyOnHeader: false, applyOnBody: true),
                new CellBindingEntry("FontFamily", FontFamilyProperty, Control.FontFamilyProperty, applyOnHeader: false, applyOnBody: true),

                new CellBindingEntry("HeaderBackground", HeaderBackgroundProperty, Control.BackgroundProperty, applyOnHeader: true, applyOnBody: false),
                new CellBindingEntry("HeaderForeground", HeaderForegroundProperty, Control.ForegroundProperty, applyOnHeader: true, applyOnBody: false),
                new CellBindingEntry("HeaderFontSize", HeaderFontSizeProperty, Control.FontSizeProperty, applyOnHeader: true, applyOnBody: false),
                new CellBindingEntry("HeaderFontStyle", HeaderFontStyleProperty, Control.FontStyleProperty, applyOnHeader: true, applyOnBody: false),
                new CellBindingEntry("HeaderFontWeight", HeaderFontWeightProperty, Control.FontWeightProperty, applyOnHeader: true, applyOnBody: false),
                new CellBindingEntry("HeaderFontFamily", HeaderFontFamilyProperty, Control.FontFamilyProperty, applyOnHeader: true, applyOnBody: false),
            }.ToDictionary(e => e.SourceProperty);

        /// <summary>
        /// Weak references let cell controls be collected while still listed here; dead entries are
        /// pruned in UpdateCells.
        /// </summary>
        readonly LinkedList<WeakReference> _bodyCells;

        readonly LinkedList<WeakReference> _headerCells;

        /// <summary>
        /// Holding the listeners in a field keeps them referenced for as long as the grid lives, so
        /// their bindings keep reporting changes.
        /// </summary>
        readonly Listener[] _listeners; 

        DependencyObject IDeferredRenderingElement.Element
        {
            get { return this; }
        }

        public FillerColumnSettings FillerColumnStyles
        {
            get { return (FillerColumnSettings)GetValue(FillerColumnStylesProperty); }
            set { SetValue(FillerColumnStylesProperty, value); }
        }

        public Brush HeaderBackground
        {
            get { return (Brush) GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        public FontWeight HeaderFontWeight
        {
            get { return (FontWeight)GetValue(HeaderFontWeightProperty); }
            set { SetValue(HeaderFontWeightProperty, value); }
        }

        public FontStyle HeaderFontStyle
        {
            get { return (FontStyle)GetValue(HeaderFontStyleProperty); }
            set { SetValue(HeaderFontStyleProperty, value); }
        }

        public FontFamily HeaderFontFamily
        {
            get { return (FontFamily) GetValue(HeaderFontFamilyProperty); }
            set { SetValue(HeaderFontFamilyProperty, value); }
        }

        public double HeaderFontSize
        {
            get { return (double) GetValue(HeaderFontSizeProperty); }
            set { SetValue(HeaderFontSizeProperty, value); }
        }

        public Brush HeaderForeground
        {
            get { return (Brush) GetValue(HeaderForegroundProperty); }
            set { SetValue(HeaderForegroundProperty, value); }
        }

        public Thickness CellBorderThickness
        {
            get { return (Thickness) GetValue(CellBorderThicknessProperty); }
            set { SetValue(CellBorderThicknessProperty, value); }
        }

        public Brush AlternateRowColor
        {
            get { return (Brush) GetValue(AlternateRowColorProperty); }
            set { SetValue(AlternateRowColorProperty, value); }
        }

        public RowData CustomHeaderRow
        {
            get { return (RowData) GetValue(CustomHeaderRowProperty); }
            set { SetValue(CustomHeaderRowProperty, value); }
        }

        public static void SetCellCreated(UIElement element, bool value)
        {
            element.SetValue(CellCreatedProperty, value);
        }

        public static bool GetCellCreated(UIElement element)
        {
            return (bool)element.GetValue(CellCreatedProperty);
        }

        public HeaderRow HeaderRow
        {
            // Casts the base RowsManager to the concrete RowsManager type to reach its header row.
            get { return ((RowsManager)this.RowsManager).HeaderRow; }
        }

        public ScrollBar HorizontalScrollBar { get { return base.HorizontalScrollBar; } }

        public ScrollBar VerticalScrollBar { get { return base.VerticalScrollBar; } }

        public bool IsLoaded
        {
            get { return _isLoaded; }
        }

        TaskCompletionSource<CustomXamGrid> _onLoadTask;

        /// <summary>
        /// Created lazily: if the grid is already loaded the task completes at once, otherwise
        /// OnLoaded completes it. After an unload the task is cancelled and dropped, so the next
        /// call returns a fresh task that waits for the next load.
        /// </summary>
        public Task<CustomXamGrid> GetOnLoadTask()
        {
            if (_onLoadTask == null)
            {
                _onLoadTask = new TaskCompletionSource<CustomXamGrid>();
                if (_isLoaded)
                {
                    _onLoadTask.SetResult(this);
                }
            }
            return _onLoadTask.Task;
        }

        #endregion 

        #region Public overrides

        /// <summary>
        /// Scrolling either bar makes the scroll panel invalidate; a template with no such bars
        /// just skips the subscriptions.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (VerticalScrollBar != null)
            {
                VerticalScrollBar.ValueChanged += OnValueChanged;
            }
            if (HorizontalScrollBar != null)
            {
                HorizontalScrollBar.ValueChanged += OnValueChanged;
            }

            // Null when the template has no part named ScrollViewer, in which case GetScrollHost
            // also returns null.
            this.ScrollViewer = GetTemplateChild("ScrollViewer") as ScrollViewer;
        }

        #endregion

        public Infragistics.Prototypes.Model.Views.Controls.Grid Grid { get; set; }

        public IRenderContext RenderContext { get; set; }

        public ScrollViewer GetScrollHost()
        {
            return this.ScrollViewer;
        }

        public ObservableCollection<object> Items { get; set; }

        private ScrollViewer ScrollViewer { get; set; }

        /// <summary>
        /// Force the grid to update all its layout passes.
        /// </summary>
        public void ForceGridUpdate()
        {
            // Before the first load, or after an unload, this does nothing.
            if (IsLoaded)
            {
                UpdateLayout();
            }
        }

        #region Private methods

        /// <summary>
        /// Builds a separate Style with the same TargetType, BasedOn and setters. Each Setter
        /// becomes a new Setter with the same property and value, while any other setter kind is
        /// added as the same object; triggers and resources are not carried over.
        /// </summary>
        private static Style CopyStyle(Style style)
        {
            if (style == null)
            {
                return null;
            }

            var result = new Style();
            if (style.TargetType != null)
            {
                result.TargetType = style.TargetType;
            }
            result.BasedOn = style.BasedOn;

            for (int i = 0; i < style.Setters.Count; i++)
            {
                var setter = style.Setters[i] as Setter;
                if (setter != null)
                {
                    var newSetter = new Setter(setter.Property, setter.Value);
                    result.Setters.Add(newSetter);
                }
                else
                {
                    result.Setters.Add(style.Setters[i]);
                }
            }

            return result;
        }

        private static void OnCellCreatedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast throws if the flag is set on anything that is not a cell control. A
            // HeaderCellControl is sent to the header list and any other cell to the body list.
            var cell = (CellControlBase) d; 
            var grid = cell.FindVisualAncestorByType<CustomXamGrid>();
            grid.InitializeCellControl(cell is HeaderCellControl, cell);
        }

        private static void OnFillerColumnStylesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Copies each of the three styles into the grid's own FillerColumnSettings, so the
            // styles assigned to FillerColumnStyles are never used directly by the grid.
            var styles = (FillerColumnSettings) e.NewValue;
            var columns = ((CustomXamGrid) d).FillerColumnSettings;
            columns.FooterStyle = CopyStyle(styles.FooterStyle);
            columns.HeaderStyle = CopyStyle(styles.HeaderStyle);
            columns.Style = CopyStyle(styles.Style);
        }

        private void OnCellControlAttachedHandler(object sender, CellControlAttachedEventArgs e)
        {
            // Flags every cell control that the grid attaches as dirty.
            e.IsDirty = true;
        }

        // apply the current cell property values of the grid to the cell control
        private void InitializeCellControl(bool isHeader, CellControlBase control)
        {
            // Copies each grid value whose entry matches the cell kind. A header cell gets
            // CellBorderThickness plus the six Header values, and a body cell gets
            // CellBorderThickness plus Background, Foreground and the four Font values: seven
            // each.
            foreach (var binding in _CellBindings.Values)
            {
                if ((isHeader && binding.ApplyOnHeader) || (!isHeader && binding.ApplyOnBody))
                {
                    control.SetValue(binding.TargetProperty, this.GetValue(binding.SourceProperty));
                }
            }
            
            {
                // Recording the cell lets later changes in OnDependencyPropertyChanged reach it
                // without holding it alive.
                var cells = isHeader ? _headerCells : _bodyCells;
                cells.AddLast(new WeakReference(control));
            }
        }

        void OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Any change in either scroll bar value invalidates the scroll panel.
            this.InvalidateScrollPanel(false);
        }
        
        bool _isLoaded;

        bool _wasUnloaded;

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Undoes the Collapsed set in the constructor.
            this.Visibility = Visibility.Visible;

            // Only after a previous unload are the Columns, HeaderRow and Rows bindings refreshed
            // through the render context, and only when both a render context and a Grid model are
            // set.
            if (this._wasUnloaded && this.RenderContext != null && this.Grid != null)
            {
                this.RenderContext.UpdateBindings(this.Grid, "Columns");
                this.RenderContext.UpdateBindings(this.Grid, "HeaderRow");
                this.RenderContext.UpdateBindings(this.Grid, "Rows");
            }

            this.UpdateLayout();

            // Completes a pending load task only on the transition to loaded, so repeated Loaded
            // events without an unload do not call SetResult twice.
            if (!this._isLoaded)
            {
                this._isLoaded = true;
                if (this._onLoadTask != null)
                {
                    this._onLoadTask.SetResult(this);
                }
            }

            ImageSourceExtensions.MarkAsAvailable(this);
            this._wasUnloaded = false;
        }

        void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Resets the flags so the next Loaded event refreshes bindings and completes a new
            // load task.
            this._wasUnloaded = true;
            this._isLoaded = false;
            if (this._onLoadTask != null)
            {
                // TrySetCanceled does nothing if the task already completed; either way the task
                // is dropped, so the next GetOnLoadTask call starts a new one.
                this._onLoadTask.TrySetCanceled();
                this._onLoadTask = null;
            }

            ImageSourceExtensions.MarkAsWaitForRender(this);
        }

        internal bool IsDesignMode { get; set; }

        #endregion

        #region Private methods
        
        /// <summary>
        /// One row of the cell table: the grid property to read, its binding path name, the cell
        /// property to write, and whether header cells, body cells or both receive it.
        /// </summary>
        struct CellBindingEntry
        {
            private readonly string _sourcePropertyName;
            readonly DependencyProperty _sourceProperty;
            readonly DependencyProperty _targetProperty;
            readonly bool _applyOnHeader;
            readonly bool _applyOnBody;

            public CellBindingEntry(string sourcePropertyName, DependencyProperty sourceProperty, DependencyProperty targetProperty, bool applyOnHeader, bool applyOnBody)
            {
                _sourcePropertyName = sourcePropertyName;
                _sourceProperty = sourceProperty;
                _targetProperty = targetProperty;
                _applyOnHeader = applyOnHeader;
                _applyOnBody = applyOnBody;
            }

            public DependencyProperty SourceProperty
            {
                get { return _sourceProperty; }
            }

            public DependencyProperty TargetProperty
            {
                get { return _targetProperty; }
            }

            public bool ApplyOnHeader
            {
                get { return _applyOnHeader; }
            }

            public bool ApplyOnBody
            {
                get { return _applyOnBody; }
            }

            public string SourcePropertyName
            {
                get { return _sourcePropertyName; }
            }
        }

        /// <summary>
        /// Called by a Listener when its bound grid value changes. It reads the current value from
        /// the grid rather than from the event and pushes it to each cell kind the entry names;
        /// CellBorderThickness goes to both lists.
        /// </summary>
        void OnDependencyPropertyChanged(DependencyProperty sourceProperty)
        {
            CellBindingEntry binding;
            if (_CellBindings.TryGetValue(sourceProperty, out binding))
            {
                if (binding.ApplyOnHeader)
                {
                    UpdateCells(_headerCells, binding.TargetProperty, GetValue(binding.SourceProperty));
                }
                if (binding.ApplyOnBody)
                {
                    UpdateCells(_bodyCells, binding.TargetProperty, GetValue(binding.SourceProperty));
                }
            }
        }

        void UpdateCells(LinkedList<WeakReference> cells, DependencyProperty property, object value)
        {
            // Advances cur before any removal, because a removed LinkedListNode loses its Next
            // link. For a list of A, a collected cell and C, A is updated, the dead node is
            // removed and C is updated.
            for (var cur = cells.First; cur != null; )
            {
                var next = cur;
                cur = cur.Next;

                var element = next.Value.Target as DependencyObject;

                if (element == null)
                {
                    cells.Remove(next);
                }
                else
                {
                    element.SetValue(property, value);
                }
            }
        }

        #endregion

        /// <summary>
        /// A hidden FrameworkElement whose Value is bound to one grid property, turning that
        /// property's changes into calls back into the grid.
        /// </summary>
        class Listener : FrameworkElement
        {
            private readonly CustomXamGrid _grid;
            readonly DependencyProperty _sourceProperty;

            public Listener(CustomXamGrid grid, string sourcePropertyName, DependencyProperty sourceProperty)
            {
                _grid = grid;
                _sourceProperty = sourceProperty;
                // The binding uses the grid itself as source with the entry's name as path, so the
                // name must match a public property of the grid.
                this.SetBinding(ValueProperty, new Binding(sourcePropertyName){Source = grid});
            }


            public object Value
            {
                get { return GetValue(ValueProperty); }
                set { SetValue(ValueProperty, value); }
            }

            // Using a DependencyProperty as the backing store for Value.  This enables animation, styling, binding, etc...
            public static readonly DependencyProperty ValueProperty =
                DependencyProperty.Register("Value", typeof(object), typeof(Listener), new PropertyMetadata(null, OnValueChanged));

            private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                ((Listener)d).OnValueChanged();
            }

            /// <summary>
            /// Passes the grid property, not the new value, so the grid re-reads the value from
            /// itself before applying it to the cells.
            /// </summary>
            private void OnValueChanged()
            {
                _grid.OnDependencyPropertyChanged(_sourceProperty);
            }
        }
    }
}
