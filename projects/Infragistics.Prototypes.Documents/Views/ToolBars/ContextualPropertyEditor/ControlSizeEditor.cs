/*
 * Shows the bounds of one edited design element as four integer text boxes (width, height, left,
 * top) and two auto-size radio buttons, and writes edits back as a resize or a move.
 * OnApplyTemplate finds the template parts, wires their events and fills them from Value.
 * ValueChanged and ReloadValues refill them later through ReadValues. A key press begins an edit.
 * Enter, Up/Down, losing focus or checking an auto-size button ends it and runs
 * ProcessChangeAndInvokeChanged, which parses the boxes, applies the auto-size and proportion
 * rules and calls Resize inside a transaction. For groups and grouped elements, left/top show a
 * position relative to the nearest non-group container, and edits are shifted back to model
 * coordinates before resizing.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using Infragistics.Models.Data;
	using Infragistics.Models.PropertyEditor.EditControls;
	using Infragistics.Prototypes.Controls.Design;
	using Infragistics.Prototypes.Documents.Views.Services;
	using Infragistics.Prototypes.Model.Primitives;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Views.Controls;
	using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
	using System.Globalization;
	using System;
	using Infragistics.Prototypes.Controls;
	using DataObject = Infragistics.Models.Data.DataObject;
	using TextBox = System.Windows.Controls.TextBox;
	using KeyEventArgs = System.Windows.Input.KeyEventArgs;
	using ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections;
	using SR = Infragistics.Prototypes.Documents.Views.SR;

	/// <summary>
	/// Property editor whose Value is a Bounds; the element being changed is resolved separately
	/// through ValueSource.
	/// </summary>
	public class ControlSizeEditor : PropertyEditorControl
	{
		#region Fields

		/// <summary>
		/// Default false: edits are applied only when an edit ends, not on every TextChanged.
		/// </summary>
		public static readonly DependencyProperty UpdateOnTextChangeProperty =
			DependencyProperty.Register(
				"UpdateOnTextChange",
				typeof(bool),
				typeof(ControlSizeEditor),
				new PropertyMetadata(false));

		/// <summary>
		/// Default true: a focused box selects its whole text.
		/// </summary>
		public static readonly DependencyProperty SelectAllOnFocusProperty =
			DependencyProperty.Register(
				"SelectAllOnFocus",
				typeof(bool),
				typeof(ControlSizeEditor),
				new PropertyMetadata(true));

		/// <summary>
		/// Keys that TextBoxKeyDown always marks handled; Up and Down also step the focused value
		/// by one.
		/// </summary>
		private readonly List<Key> _handledKeys = new List<Key>() { Key.Delete, Key.Up, Key.Left, Key.Right, Key.Down };

		private TextBox _widthEditor;
		private TextBox _heightEditor;
		private TextBox _topEditor;
		private TextBox _leftEditor;
		private RadioButton _verticalAutoSizeEditor;
		private RadioButton _horizontalAutoSizeEditor;

		/// <summary>
		/// True between RaiseBeginEdit and RaiseEndEdit; a lost focus commits only while it is set.
		/// </summary>
		private bool _editing;
		/// <summary>
		/// Set by ConfigureEditEvents; ReadValues then detaches and re-attaches the Checked
		/// handlers around its own IsChecked writes.
		/// </summary>
		private bool _editEventsConfigured;
		/// <summary>
		/// Cache filled on the first read of ValueSource; nothing in this class clears it.
		/// </summary>
		private DataObject _valueSource;
		/// <summary>
		/// When false, EndTextEditorEdit skips the commit; every end of an edit resets it to true.
		/// </summary>
		private bool _throwValueChanged = true;
		#endregion Fields

		#region Constructors

		/// <summary>
		/// Passes null services; ViewServices has a private setter, so it stays null for this
		/// instance.
		/// </summary>
		public ControlSizeEditor()
			: this(null)
		{
		}

		public ControlSizeEditor(ViewDesignerServices services)
		{
			this.ViewServices = services;
			this.DefaultStyleKey = typeof(ControlSizeEditor);
			this.ConfirmOperationOnHeightChanged = true;
			// Escape clears this flag briefly while values are reloaded.
			this.ShouldKeepFocus = true;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets or sets a bool value indicating whether the editor should perform changes each time a key is pressed.
		/// </summary>
		public bool UpdateOnTextChange
		{
			get { return (bool)this.GetValue(UpdateOnTextChangeProperty); }
			set { this.SetValue(UpdateOnTextChangeProperty, value); }
		}

		/// <summary>
		/// Gets or sets a bool value indicating whether the editor should select all text when it gets focus using mouse.
		/// </summary>
		public bool SelectAllOnFocus
		{
			get { return (bool)this.GetValue(SelectAllOnFocusProperty); }
			set { this.SetValue(SelectAllOnFocusProperty, value); }
		}

		/// <summary>
		/// Gets or sets a bool value indicating whether the editor should show confirm dialogs about the height changed value.
		/// </summary>
		public bool ConfirmOperationOnHeightChanged { get; set; }

		/// <summary>
		/// Gets the ValueSource from the ValueSources list.
		/// </summary>
		public DataObject ValueSource
		{
			// Resolves in order: the cached object, then null when there are no sources, then the
			// owner returned by BoundsProperty, otherwise the first source itself. Only
			// ValueSources[0] is ever used.
			get
			{
				if (_valueSource != null)
				{
					return _valueSource;
				}

				if (this.ValueSources == null || this.ValueSources.Count == 0)
				{
					return null;
				}

				if (this.BoundsProperty != null)
				{
					return _valueSource = (DataObject)this.BoundsProperty.GetSource(this.ValueSources[0]);
				}

				return _valueSource = (DataObject)this.ValueSources[0];
			}
		}

		protected ViewDesignerServices ViewServices { get; private set; }

		#region Editors

		protected TextBox WidthEditor
		{
			get { return _widthEditor; }
		}

		protected TextBox HeightEditor
		{
			get { return _heightEditor; }
		}

		protected TextBox TopEditor
		{
			get { return _topEditor; }
		}

		protected TextBox LeftEditor
		{
			get { return _leftEditor; }
		}

		protected RadioButton HorizontalAutoSizeEditor
		{
			get { return _horizontalAutoSizeEditor; }
		}

		protected RadioButton VerticalAutoSizeEditor
		{
			get { return _verticalAutoSizeEditor; }
		}
		#endregion Editors

		/// <summary>
		/// Null unless Property is a delegate property mapping a DataObject to its Bounds.
		/// </summary>
		private Infragistics.Models.PropertyEditor.DelegateEditableProperty<DataObject, Bounds> BoundsProperty
		{
			get
			{
				return this.Property as Infragistics.Models.PropertyEditor.DelegateEditableProperty<DataObject, Bounds>;
			}
		}

		/// <summary>
		/// True when the source is a Group or its direct parent is one; the cast to ViewElement
		/// throws for a source of another type.
		/// </summary>
		private bool IsValueSourceGroupOrGrouped
		{
			get { return ValueSource != null && (ValueSource is Group || ((ViewElement)ValueSource).ParentElement is Group); }
		}

		#endregion Properties

		#region Public methods

		#region PropertyEditorControl

		/// <summary>
		/// Editor parts are fetched by template name. All four text boxes must exist or nothing is
		/// wired; the radio buttons are optional at this point.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			_widthEditor = this.GetTemplateChild("WidthEditor") as TextBox;
			_heightEditor = this.GetTemplateChild("HeightEditor") as TextBox;
			_topEditor = this.GetTemplateChild("TopEditor") as TextBox;
			_leftEditor = this.GetTemplateChild("LeftEditor") as TextBox;
			_horizontalAutoSizeEditor = this.GetTemplateChild("HorizontalAutoSizeEditor") as RadioButton;
			_verticalAutoSizeEditor = this.GetTemplateChild("VerticalAutoSizeEditor") as RadioButton;

			if (_widthEditor == null || _heightEditor == null || _topEditor == null || _leftEditor == null)
			{
				return;
			}

			_widthEditor.TextChanged += TextBoxTextChanged;
			_widthEditor.AddHandler(KeyDownEvent, new KeyEventHandler(TextBoxKeyDown), true);

			_heightEditor.TextChanged += TextBoxTextChanged;
			_heightEditor.AddHandler(KeyDownEvent, new KeyEventHandler(TextBoxKeyDown), true);

			_topEditor.TextChanged += TextBoxTextChanged;
			_topEditor.AddHandler(KeyDownEvent, new KeyEventHandler(TextBoxKeyDown), true);

			_leftEditor.TextChanged += TextBoxTextChanged;
			_leftEditor.AddHandler(KeyDownEvent, new KeyEventHandler(TextBoxKeyDown), true);

			// A result of 0 can mean an auto-sized element with no visual yet. In that case, or
			// for any zero size, the model bounds from tree services are shown instead.
			int width = GetWidthFromValue();
			int height = GetHeightFromValue();

			if ((width == 0 || height == 0) && ValueSource != null)
			{
				var bounds = ViewServices.TreeServices.GetModelBounds(ValueSource);
				_widthEditor.Text = bounds.Width.ToString(CultureInfo.InvariantCulture);
				_heightEditor.Text = bounds.Height.ToString(CultureInfo.InvariantCulture);
			}
			else
			{
				_widthEditor.Text = width.ToString(CultureInfo.InvariantCulture);
				_heightEditor.Text = height.ToString(CultureInfo.InvariantCulture);
			}

			if (_horizontalAutoSizeEditor != null)
			{
				_horizontalAutoSizeEditor.IsChecked = GetAutoWidthFromValue();
			}

			if (_verticalAutoSizeEditor != null)
			{
				_verticalAutoSizeEditor.IsChecked = GetAutoHeightFromValue();
			}

			_topEditor.Text = GetTopFromValue().ToString(CultureInfo.InvariantCulture);
			_leftEditor.Text = GetLeftFromValue().ToString(CultureInfo.InvariantCulture);

			// Checked handlers are attached only after the radios' initial IsChecked is set, so
			// filling them does not start a resize; SetEditorsBehavior may then replace left/top
			// with "--".
			this.ConfigureEditEvents();
			this.SetEditorsBehavior();
		}

		public override System.Type GetControlExpectedType()
		{
			return typeof(Bounds);
		}

		/// <summary>
		/// Forces the template when it has not been applied; returns false when there is no width
		/// box or it refuses focus.
		/// </summary>
		public override bool FocusInnerEditor()
		{
			// The style isn't yet applied
			if (_widthEditor == null)
			{
				this.ApplyTemplate();
				_widthEditor = this.GetTemplateChild("WidthEditor") as TextBox;
			}

			return _widthEditor != null && _widthEditor.Focus();
		}

		#endregion PropertyEditorControl

		/// <summary>
		/// Recalculate the editor values.
		/// </summary>
		public void ReloadValues()
		{
			this.ReadValues();
			this.SetEditorsBehavior();
		}

		#endregion Public methods

		#region Protected methods

		/// <summary>
		/// Resizes the edited element or, when its size is unchanged, moves it.
		/// </summary>
		protected internal virtual void Resize(int newWidth, int newHeight, bool autoWidth, bool autoHeight, int newLeft = 0, int newTop = 0)
		{
			// ResizeTo is tried first, and MoveTo only when the size is unchanged. A call that
			// changes both size and position applies only the size. With the defaults, an
			// unchanged size moves the element to 0,0.
			var bounds = (Bounds)this.Value;

			if (bounds == null)
			{
				return;
			}

			var newBounds = bounds.ResizeTo(newWidth, newHeight, autoWidth, autoHeight);

			if (newBounds == bounds)
			{
				newBounds = bounds.MoveTo(newLeft, newTop);
			}

			if (newBounds == bounds)
			{
				return;
			}

			// Value is updated before the model is touched, so the editor already holds the new
			// bounds.
			this.Value = newBounds;

			// The resize peer is reset and then asked to go from the old to the new bounds as one
			// explicit-resize transaction, with no interactive operation.
			ViewServices.ExecuteInsideTransaction(SR.TransactionResizeExplicit, () =>
			{
				var resizeService = ViewServices.AdapterService.Require<IResizePeer>(ValueSource);

				resizeService.Reset();
				resizeService.Resize(bounds, newBounds, InteractiveOperation.None);
			});
		}

		/// <summary>
		/// Each call adds the focus and Checked handlers again, so repeated calls attach them more
		/// than once.
		/// </summary>
		protected override void ConfigureEditEvents()
		{
			if (_widthEditor != null)
			{
				_widthEditor.GotFocus += TextBoxGotFocus;
				_widthEditor.LostFocus += TextBoxLostFocus;
			}

			if (_heightEditor != null)
			{
				_heightEditor.GotFocus += TextBoxGotFocus;
				_heightEditor.LostFocus += TextBoxLostFocus;
			}

			if (_topEditor != null)
			{
				_topEditor.GotFocus += TextBoxGotFocus;
				_topEditor.LostFocus += TextBoxLostFocus;
			}

			if (_leftEditor != null)
			{
				_leftEditor.GotFocus += TextBoxGotFocus;
				_leftEditor.LostFocus += TextBoxLostFocus;
			}

			if (this._horizontalAutoSizeEditor != null)
			{
				this._horizontalAutoSizeEditor.Checked += RadioAutoSizeChecked;
			}

			if (this._verticalAutoSizeEditor != null)
			{
				this._verticalAutoSizeEditor.Checked += RadioAutoSizeChecked;
			}

			this._editEventsConfigured = true;
		}

		protected override void ValueChanged()
		{
			this.ReadValues();
			this.SetEditorsBehavior();

			// A second read is queued through RunOnUi so the boxes pick up visual sizes
			// (ActualWidth/ActualHeight) that may change after the value does.
			Infragistics.Prototypes.UIElementExtensions.RunOnUi(() =>
			{
				this.ReadValues();
			}, true);
		}

		#region Get values

		protected virtual int GetWidthFromValue()
		{
			#region Workaround for Levels to obtain width 'auto' from visual tree

			// A null Value reads as Bounds.Zero. When width is auto, stretched in a bootstrap
			// column, or the source is a Column, the rendered width is truncated instead:
			// ActualWidth 120.7 shows 120. A missing visual gives 0.
			var boundsVal = this.Value != null ? (Bounds)this.Value : Bounds.Zero;

			if (ValueSource != null && (boundsVal.AutoWidth || BootstrapContainer.StretchedInsideColumn(ValueSource as Infragistics.Prototypes.Model.Views.Control) || ValueSource is Column))
			{
				var visual = (FrameworkElement)ViewServices.ToVisual(ValueSource);

				if (visual == null)
				{
					return 0;
				}

				return (int)visual.ActualWidth;
			}

			#endregion //Workaround for Levels to obtain width 'auto' from visual tree

			return boundsVal.Width;
		}

		protected virtual int GetHeightFromValue()
		{
			var boundsVal = this.Value != null ? (Bounds)this.Value : Bounds.Zero;

			// Only AutoHeight switches to the rendered ActualHeight; otherwise the model height is
			// used.
			if (boundsVal.AutoHeight)
			{
				var visual = (FrameworkElement)ViewServices.ToVisual(ValueSource);

				if (visual == null)
				{
					return 0;
				}

				return (int)visual.ActualHeight;
			}

			return boundsVal.Height;
		}

		/// <summary>
		/// With returnDisplayValue, a grouped source reports its transformed Y, rounded by
		/// Convert.ToInt32 (12.5 becomes 12). Passing false, or having no transform, gives the
		/// model Top.
		/// </summary>
		protected virtual int GetTopFromValue(bool returnDisplayValue = true)
		{
			if (returnDisplayValue && ValueSource != null && IsValueSourceGroupOrGrouped)
			{
				var positionForGroupsAndGroupedSource = this.GetTransformedPositionForGroupsAndGroupedSource();

				if (positionForGroupsAndGroupedSource.HasValue)
				{
					return System.Convert.ToInt32(positionForGroupsAndGroupedSource.Value.Y);
				}
			}

			var boundsVal = this.Value != null ? (Bounds)this.Value : Bounds.Zero;
			return boundsVal.Top;
		}

		/// <summary>
		/// Same rule as GetTopFromValue, using the transformed X and the model Left.
		/// </summary>
		protected virtual int GetLeftFromValue(bool returnDisplayValue = true)
		{
			if (returnDisplayValue && ValueSource != null && IsValueSourceGroupOrGrouped)
			{
				var positionForGroupsAndGroupedSource = this.GetTransformedPositionForGroupsAndGroupedSource();

				if (positionForGroupsAndGroupedSource.HasValue)
				{
					return System.Convert.ToInt32(positionForGroupsAndGroupedSource.Value.X);
				}
			}

			var boundsVal = this.Value != null ? (Bounds)this.Value : Bounds.Zero;
			return boundsVal.Left;
		}

		protected virtual bool GetAutoWidthFromValue()
		{
			var boundsVal = this.Value != null ? (Bounds)this.Value : Bounds.Zero;

			return boundsVal.AutoWidth;
		}

		protected virtual bool GetAutoHeightFromValue()
		{
			var boundsVal = this.Value != null ? (Bounds)this.Value : Bounds.Zero;

			return boundsVal.AutoHeight;
		}
		#endregion //Get values

		protected virtual void ProcessChangeAndInvokeChanged(object senderEditor)
		{
			// Text that does not parse (empty, "--") falls back to the current value; top and left
			// fall back to model coordinates.
			int width;
			if (!Int32.TryParse(_widthEditor.Text, out width)) width = GetWidthFromValue();

			int height;
			if (!Int32.TryParse(_heightEditor.Text, out height)) height = GetHeightFromValue();

			int top;
			if (!Int32.TryParse(_topEditor.Text, out top)) top = GetTopFromValue(false);

			int left;
			if (!Int32.TryParse(_leftEditor.Text, out left)) left = GetLeftFromValue(false);

			// Converts the typed display position to model space. Display top 40, model top 10,
			// typed 55: 55 - 40 + 10 = 25.
			if (IsValueSourceGroupOrGrouped)
			{
				int topInputValue = GetTopFromValue(true);
				int topOutputValue = GetTopFromValue(false);
				top = top - topInputValue + topOutputValue;

				int leftInputValue = GetLeftFromValue();
				int leftOutputValue = GetLeftFromValue(false);
				left = left - leftInputValue + leftOutputValue;
			}

			int widthValue = GetWidthFromValue();
			int heightValue = GetHeightFromValue();

			// Auto stays on only while the box still shows the current width. With auto checked
			// and 120 shown, typing 150 turns auto off and sends 150. Auto sends size 0.
			bool autoWidthVal = (_horizontalAutoSizeEditor.IsChecked ?? false) && width == widthValue;
			int newWidth = autoWidthVal ? 0 : width;

			bool autoHeightVal = (_verticalAutoSizeEditor.IsChecked ?? false) && height == GetHeightFromValue();
			int newHeight = autoHeightVal ? 0 : height;

			// For proportional elements, auto on one axis forces auto on the other. Otherwise a
			// width change scales height: 100x50 typed to width 150 gives (int)(50 * 1.5) = 75.
			// Height is scaled from only when width is unchanged. A zero old size copies the new
			// value.
			var resizeKeepsProportions = this.ViewServices.ControlDesignServices.GetMetadata(ValueSource).ResizeKeepsProportions;

			if (resizeKeepsProportions)
			{
				if (autoWidthVal)
				{
					autoHeightVal = true;
					newHeight = 0;
				}
				else if (autoHeightVal)
				{
					autoWidthVal = true;
					newWidth = 0;
				}
				else if (widthValue != newWidth)
				{
					newHeight = widthValue == 0 ? newWidth : (int)(heightValue * (newWidth / (double)widthValue));
				}
				else if (heightValue != newHeight)
				{
					newWidth = heightValue == 0 ? newHeight : (int)(widthValue * (newHeight / (double)heightValue));
				}
			}

			Resize(newWidth, newHeight, autoWidthVal, autoHeightVal, left, top);

			// The re-read is queued twice through RunOnUi so it runs after the resize has been
			// applied.
			UIElementExtensions.RunOnUi(() => UIElementExtensions.RunOnUi(() => ReadValues(), true), true);
		}

		/// <summary>
		/// Does nothing without a source or while any of the six parts is missing.
		/// </summary>
		protected virtual void SetEditorsBehavior()
		{
			if (ValueSource == null)
			{
				return;
			}

			if (_widthEditor == null || _heightEditor == null || _horizontalAutoSizeEditor == null || _verticalAutoSizeEditor == null || _leftEditor == null || _topEditor == null)
			{
				return;
			}

			var metadata = ViewServices.ControlDesignServices.GetMetadata(ValueSource);

			// Height is typeable when metadata allows vertical or diagonal resizing and
			// CanTypeHeight. It is not typeable when the element is stretched in a bootstrap
			// column and AutoHeightOnStretch is set.
			_heightEditor.IsEnabled = (metadata.ResizeDirection & (ResizeDirection.Vertical | ResizeDirection.Diagonal)) != 0
				&& metadata.CanTypeHeight
				&& (!BootstrapContainer.StretchedInsideColumn(ValueSource) || !metadata.AutoHeightOnStretch);

			// Width is locked whenever the element is stretched inside a bootstrap column.
			_widthEditor.IsEnabled = (metadata.ResizeDirection & (ResizeDirection.Horizontal | ResizeDirection.Diagonal)) != 0
				&& metadata.CanTypeWidth
				&& !BootstrapContainer.StretchedInsideColumn(ValueSource);

			_horizontalAutoSizeEditor.Visibility = metadata.HasHorizontalAutoSize ? Visibility.Visible : Visibility.Collapsed;
			_verticalAutoSizeEditor.Visibility = metadata.HasVerticalAutoSize ? Visibility.Visible : Visibility.Collapsed;

			// Left/top are disabled and shown as "--" for bootstrap boxes, fluid-layout parents,
			// IItem sources, and elements whose parent is not an IContainer. Nothing here
			// re-enables them, and ReadValues leaves disabled boxes unchanged.
			if (ValueSource is BootstrapBox || BootstrapContainer.ParentHasFluidLayout(ValueSource) || ValueSource is IItem || !(((ViewElement)ValueSource).ParentElement is IContainer))
			{
				_leftEditor.IsEnabled = false;
				_topEditor.IsEnabled = false;

				_leftEditor.Text = "--";
				_topEditor.Text = "--";
			}
		}

		#endregion Protected methods

		#region Private methods
		/// <summary>
		/// Maps the element's local origin (0,0) into the container visual's coordinates. Returns
		/// null when no non-group ancestor exists or the tree bounds are empty.
		/// </summary>
		private Point? GetTransformedPositionForGroupsAndGroupedSource()
		{
			const int x = 0;
			const int y = 0;

			var containerParentVisual = GetContainerParentVisualRelativeTo(ValueSource as ViewElement);
			if (containerParentVisual == null)
			{
				return null;
			}

			var boundsTemp = ViewServices.Tree.GetBounds(ValueSource);
			if (!boundsTemp.IsEmpty)
			{
				var pointToTransform = new Point(x, y);
				return ViewServices.ToVisual(ValueSource).TransformToVisual(containerParentVisual).Transform(pointToTransform);
			}

			return null;
		}

		/// <summary>
		/// Climbs past every Group ancestor; a ScrollableContainer is measured through its
		/// BackgroundPanel instead of itself.
		/// </summary>
		private UIElement GetContainerParentVisualRelativeTo(ViewElement viewElement)
		{
			var parentElement = viewElement.ParentElement;

			while (parentElement is Group)
			{
				parentElement = parentElement.ParentElement;
			}

			if (parentElement == null)
			{
				return null;
			}

			var parentVisual = ViewServices.ToVisual(parentElement);
			var scrollableContainer = parentVisual as ScrollableContainer;

			if (scrollableContainer != null)
			{
				parentVisual = scrollableContainer.BackgroundPanel;
			}

			return parentVisual;
		}

		private void ReadValues()
		{
			if (_widthEditor == null || _heightEditor == null || _leftEditor == null || _topEditor == null)
			{
				return;
			}

			// Without unhooking, setting IsChecked below would fire RadioAutoSizeChecked and
			// commit a resize.
			if (this._editEventsConfigured)
			{
				this._horizontalAutoSizeEditor.Checked -= RadioAutoSizeChecked;
				this._verticalAutoSizeEditor.Checked -= RadioAutoSizeChecked;
			}
			this._horizontalAutoSizeEditor.IsChecked = GetAutoWidthFromValue();
			this._verticalAutoSizeEditor.IsChecked = GetAutoHeightFromValue();
			if (this._editEventsConfigured)
			{
				this._horizontalAutoSizeEditor.Checked += RadioAutoSizeChecked;
				this._verticalAutoSizeEditor.Checked += RadioAutoSizeChecked;
			}
			_widthEditor.Text = GetWidthFromValue().ToString(CultureInfo.InvariantCulture);
			_heightEditor.Text = GetHeightFromValue().ToString(CultureInfo.InvariantCulture);

			// Disabled position boxes keep their "--" text.
			if (_topEditor.IsEnabled)
			{
				_topEditor.Text = GetTopFromValue().ToString(CultureInfo.InvariantCulture);
			}

			if (_leftEditor.IsEnabled)
			{
				_leftEditor.Text = GetLeftFromValue().ToString(CultureInfo.InvariantCulture);
			}
		}

		private void TextBoxGotFocus(object sender, RoutedEventArgs e)
		{
			if (SelectAllOnFocus)
			{
				// Deferred through the dispatcher so the selection is made after the focus change
				// completes.
				System.Windows.Deployment.Current.Dispatcher.BeginInvoke(((TextBox)sender).SelectAll);
			}
		}

		private void TextBoxLostFocus(object sender, RoutedEventArgs e)
		{
			// Focus lost without a prior key press or check does not commit anything.
			if (_editing)
			{
				EndTextEditorEdit(sender);
			}
		}

		private void EndTextEditorEdit(object sender)
		{
			// With UpdateOnTextChange the change was already applied per keystroke, so only the
			// end-edit notification remains.
			if (!this.UpdateOnTextChange && this._throwValueChanged)
			{
				ProcessChangeAndInvokeChanged(sender);
			}

			_throwValueChanged = true;
			_editing = false;
			this.RaiseEndEdit();
		}

		private void TextBoxTextChanged(object sender, TextChangedEventArgs e)
		{
			if (this.UpdateOnTextChange)
			{
				this.ProcessChangeAndInvokeChanged(sender);
			}
		}

		/// <summary>
		/// Registered with handledEventsToo, so it also sees keys the TextBox has handled. Any key,
		/// including navigation keys, begins an edit.
		/// </summary>
		private void TextBoxKeyDown(object sender, KeyEventArgs e)
		{
			if (!_editing)
			{
				this.RaiseBeginEdit();
				_editing = true;
			}

			if (e.Key == Key.Enter)
			{
				EndTextEditorEdit(sender);

				System.Windows.Deployment.Current.Dispatcher.BeginInvoke(((TextBox)sender).SelectAll);
			}

			// Escape reloads the stored values over the typed text before ending the edit, so the
			// commit sees unchanged numbers.
			if (e.Key == Key.Escape)
			{
				this.ShouldKeepFocus = false;

				this.ReloadValues();
				EndTextEditorEdit(sender);
				this.ShouldKeepFocus = true;
				return;
			}
			else if (e.Key == Key.Tab)
			{
				SetFocusOnNextEnabledField(sender);
				e.Handled = true;
				return;
			}
			else if (sender == _topEditor || sender == _leftEditor)
			{
				if (e.Key == Key.Subtract)
				{
					return;
				}
			}

			if (!e.Handled)
			{
				// Every key other than a top-row digit, a keypad digit or Backspace is marked
				// handled.
				if ((e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) && e.Key != Key.Back)
				{
					e.Handled = true;
				}
			}

			// Delete, the horizontal arrows and any Ctrl shortcut are marked handled; the box has
			// already acted on those it handles (moving the caret, deleting, pasting).
			if (_handledKeys.Contains(e.Key) || Keyboard.Modifiers == ModifierKeys.Control)
			{
				e.Handled = true;
			}

			// Up/Down steps the value by one and commits at once. Width and height stop at 0 (0
			// then Down stays 0); left/top may go negative. Text that does not parse is left as it
			// is.
			if (e.Key == Key.Up || e.Key == Key.Down)
			{
				var textBox = (TextBox)sender;

				int value;
				if (Int32.TryParse(textBox.Text, out value))
				{
					if (sender == _leftEditor || sender == _topEditor)
					{
						textBox.Text = (e.Key == Key.Up ? value + 1 : value - 1).ToString(CultureInfo.InvariantCulture);
					}
					else
					{
						value = e.Key == Key.Up ? value + 1 : value - 1;
						textBox.Text = (value < 0 ? 0 : value).ToString(CultureInfo.InvariantCulture);
					}
				}

				EndTextEditorEdit(sender);

				System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() => textBox.SelectAll());
			}
		}

		/// <summary>
		/// Cycle through this ControlSizeEditor items.
		/// The new focus will be in the next enabled field
		/// </summary>
		/// <param name="sender">The instance that sends the KeyDown event.</param>
		private void SetFocusOnNextEnabledField(object sender)
		{
			// Forward order is Width, Height, Left, Top and back to Width; Shift reverses it.
			// Disabled boxes are skipped, and focus stays put when the other three are all
			// disabled.
			bool shift = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;

			if (sender == _widthEditor)
			{
				if (shift)
				{
					if (_topEditor.IsEnabled)
					{
						_topEditor.Focus();
					}
					else if (_leftEditor.IsEnabled)
					{
						_leftEditor.Focus();
					}
					else if (_heightEditor.IsEnabled)
					{
						_heightEditor.Focus();
					}
				}
				else
				{
					if (_heightEditor.IsEnabled)
					{
						_heightEditor.Focus();
					}
					else if (_leftEditor.IsEnabled)
					{
						_leftEditor.Focus();
					}
					else if (_topEditor.IsEnabled)
					{
						_topEditor.Focus();
					}
				}
			}
			else if (sender == _heightEditor)
			{
				if (shift)
				{
					if (_widthEditor.IsEnabled)
					{
						_widthEditor.Focus();
					}
					else if (_topEditor.IsEnabled)
					{
						_topEditor.Focus();
					}
					else if (_leftEditor.IsEnabled)
					{
						_leftEditor.Focus();
					}
				}
				else
				{
					if (_leftEditor.IsEnabled)
					{
						_leftEditor.Focus();
					}
					else if (_topEditor.IsEnabled)
					{
						_topEditor.Focus();
					}
					else if (_widthEditor.IsEnabled)
					{
						_widthEditor.Focus();
					}
				}
			}
			else if (sender == _leftEditor)
			{
				if (shift)
				{
					if (_heightEditor.IsEnabled)
					{
						_heightEditor.Focus();
					}
					else if (_widthEditor.IsEnabled)
					{
						_widthEditor.Focus();
					}
					else if (_topEditor.IsEnabled)
					{
						_topEditor.Focus();
					}
				}
				else
				{
					if (_topEditor.IsEnabled)
					{
						_topEditor.Focus();
					}
					else if (_widthEditor.IsEnabled)
					{
						_widthEditor.Focus();
					}
					else if (_heightEditor.IsEnabled)
					{
						_heightEditor.Focus();
					}
				}
			}
			else if (sender == _topEditor)
			{
				if (shift)
				{
					if (_leftEditor.IsEnabled)
					{
						_leftEditor.Focus();
					}
					else if (_heightEditor.IsEnabled)
					{
						_heightEditor.Focus();
					}
					else if (_widthEditor.IsEnabled)
					{
						_widthEditor.Focus();
					}
				}
				else
				{
					if (_widthEditor.IsEnabled)
					{
						_widthEditor.Focus();
					}
					else if (_heightEditor.IsEnabled)
					{
						_heightEditor.Focus();
					}
					else if (_leftEditor.IsEnabled)
					{
						_leftEditor.Focus();
					}
				}
			}
		}

		/// <summary>
		/// Only Checked is handled; the change is committed at once regardless of
		/// UpdateOnTextChange, then the edit ends.
		/// </summary>
		private void RadioAutoSizeChecked(object sender, RoutedEventArgs e)
		{
			if (!_editing)
			{
				this.RaiseBeginEdit();
				_editing = true;
			}

			ProcessChangeAndInvokeChanged(sender);
			this._throwValueChanged = true;
			_editing = false;
			this.RaiseEndEdit();
		}

		#endregion Private methods
	}
}
